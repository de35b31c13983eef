// Stand-in for Plugin.InputKit (not served here): radio buttons that check one of their group.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout { }

    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false,
            propertyChanged: (b, o, n) =>
            {
                var radio = (RadioButton)b;
                if ((bool)n && radio.Parent is RadioButtonGroupView group)
                    foreach (var other in group.Children.OfType<RadioButton>().Where(r => r != radio)) other.IsChecked = false;
            });

        public event EventHandler Clicked;
        /// <summary>
        /// These three are plain properties here, so they cannot be targets of bindings, while
        /// Plugin.InputKit defines them as bindable properties.
        /// </summary>
        public string Text { get; set; }
        public double TextFontSize { get; set; }
        public Color TextColor { get; set; }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }

        /// <summary>A tap: checks this button and raises Clicked.</summary>
        public void SendClicked()
        {
            IsChecked = true;
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
