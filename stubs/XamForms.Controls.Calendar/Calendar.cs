// Stand-in for XamForms.Controls.Calendar (not served here): a calendar that keeps its range and
// special dates and lets a date be picked only inside them. Drawing it is the phone's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class SpecialDate
    {
        public SpecialDate(DateTime date) { Date = date; }
        public DateTime Date { get; set; }
        public Color BackgroundColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public bool Selectable { get; set; }
        public double FontSize { get; set; }
    }

    public class Calendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay);
        public static readonly BindableProperty DateCommandProperty = BindableProperty.Create(nameof(DateCommand), typeof(ICommand), typeof(Calendar));

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public ICommand DateCommand { get => (ICommand)GetValue(DateCommandProperty); set => SetValue(DateCommandProperty, value); }
        public event EventHandler<DateChangedEventArgs> DateClicked;

        public DateTime StartDate { get; private set; } = DateTime.Today;
        public DateTime MinDate { get; set; } = DateTime.MinValue;
        public DateTime MaxDate { get; set; } = DateTime.MaxValue;
        public ICollection<SpecialDate> SpecialDates { get; set; } = new List<SpecialDate>();
        public bool DisableDatesLimitToMaxMinRange { get; set; }

        public double SelectedBorderWidth { get; set; }
        public Color DisabledBorderColor { get; set; }
        public bool ShowNumberOfWeek { get; set; }
        public DayOfWeek StartDay { get; set; }
        public Color TitleLabelTextColor { get; set; }
        public Color TitleLeftArrowTextColor { get; set; }
        public Color TitleRightArrowTextColor { get; set; }
        public double TitleLabelFontSize { get; set; }
        public double DatesFontSize { get; set; }

        public void CalendarStartDate(DateTime date) { StartDate = date; }

        /// <summary>Whether a day can be tapped: inside MinDate..MaxDate and not a special date marked not selectable.</summary>
        public bool IsSelectable(DateTime date)
        {
            if (date.Date < MinDate.Date || date.Date > MaxDate.Date) return false;
            return !(SpecialDates ?? new List<SpecialDate>()).Any(d => d.Date.Date == date.Date && !d.Selectable);
        }

        /// <summary>A tap on a day: selects it and raises DateClicked when the day can be chosen.</summary>
        public bool Select(DateTime date)
        {
            if (!IsSelectable(date)) return false;
            var old = SelectedDate ?? date;
            SelectedDate = date;
            DateClicked?.Invoke(this, new DateChangedEventArgs(old, date));
            if (DateCommand?.CanExecute(date) == true) DateCommand.Execute(date);
            return true;
        }
    }
}
