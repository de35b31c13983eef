/*
 * Lets the user pick a pickup date for a collection request on a calendar, then saves it to the
 * request object and to app-wide fields. The constructor restores any date saved earlier and
 * starts diasDisponibles without awaiting it. That method asks a web service, for the origin in
 * App.Recoleccion_Origen, which weekdays and holidays have service. It then limits the calendar to
 * the next two months, greys out days that cannot be chosen and shows a suggested date. Picking a
 * day updates selectDay and the date label, and saving needs that label filled before it writes
 * the date in two formats and closes the modal page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XamForms.Controls;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuiaDatosFechaRecoleccion : ContentPage
    {
        /// <summary>
        /// Request passed in by the caller. diasDisponibles uses it to call the web service, and
        /// saving writes the completion status and chosen date into it.
        /// </summary>
        Clases.PreGuiaRecoleccionPaq oRecoleccion;
        /// <summary>
        /// Taken once when the page is built and keeps the time of day. It is where the loop in
        /// diasDisponibles starts and the base for its two-month limit.
        /// </summary>
        private DateTime MinimumDate = System.DateTime.Now;
        /// <summary>
        /// Date that saving stores. It starts as today and is replaced by a restored date in the
        /// constructor, then by each calendar selection.
        /// </summary>
        private DateTime selectDay = System.DateTime.Now.Date;
        /// <summary>
        /// Replaced by the web service result in diasDisponibles. Its weekday flags, label text and
        /// holidays drive the calendar.
        /// </summary>
        private Clases.ValidaFechasRecoleccion vFecha = new Clases.ValidaFechasRecoleccion();
        /// <summary>
        /// Collects every greyed, non-selectable day before the whole set is assigned to the
        /// calendar at the end of diasDisponibles.
        /// </summary>
        private ObservableCollection<SpecialDate> SpecDate = new ObservableCollection<SpecialDate>();
        public SolicitudGuiaDatosFechaRecoleccion(object objRecoleccion)
        {
            InitializeComponent();
            // The caller must pass a PreGuiaRecoleccionPaq; any other type makes this cast throw.
            oRecoleccion = (Clases.PreGuiaRecoleccionPaq)objRecoleccion;
            btnGuardar.Clicked += btnGuardar_Clicked;
            btnRegresar.Clicked += btnRegresar_Clicked;
            // A date saved earlier on this screen is shown and preselected when the page is opened
            // again, and saving again keeps it. It was written as dd/MM/yyyy and is read back with
            // that same format.
            if(App.Recoleccion_Fecha != null && App.Recoleccion_Fecha != "")
            {
                // ParseExact throws if the stored text is not exactly in this form, so it must
                // stay in step with the format written in btnGuardar_Clicked.
                DateTime dtm = DateTime.ParseExact(App.Recoleccion_Fecha, "dd/MM/yyyy", null);
                lblFechaRecoleccion.Text = dtm.ToString("dddd dd-MM-yyyy");
                CalendarioRecoleccion.SelectedDate = dtm;
                selectDay = dtm;
            }
            // This method is async void and not awaited. The constructor returns, and the page can
            // show, before the service answers and before the calendar limits and grey days are
            // set.
            diasDisponibles();
        }
        private async void diasDisponibles()
        {
            // The last allowed day is two months after construction, moved back to Friday if it
            // lands on a weekend. Example: a start of 10 March gives 10 May; a Saturday becomes 9
            // May and a Sunday becomes 8 May. After the Saturday step the day is a Friday, so the
            // Sunday test cannot also fire.
            DateTime maximunDate = MinimumDate.AddMonths(2);
            DateTime nextDay = System.DateTime.Now.Date;
            if (maximunDate.DayOfWeek == DayOfWeek.Saturday)
            {
                maximunDate = maximunDate.AddDays(-1);
            }
            if (maximunDate.DayOfWeek == DayOfWeek.Sunday)
            {
                maximunDate = maximunDate.AddDays(-2);
            }
            bool bNextDay = false;
            // The service call runs on a worker task, and everything below needs its result in
            // vFecha.
            await Task.Run(async () =>
            {
                vFecha = await oRecoleccion.ValidaFechasRecoleccion_Ws(App.Recoleccion_Origen);
            });

            CalendarioRecoleccion.CalendarStartDate(System.DateTime.Now);
            CalendarioRecoleccion.MinDate = DateTime.Now;
            CalendarioRecoleccion.MaxDate = maximunDate;

            // Only this prefix text is removed, and the rest is shown as the pickup note.
            string drescription = vFecha.recolecciones.Replace("Recolecciones: ", "");
            // The first seven characters are weekday flags, Monday at index 0 through Sunday at
            // index 6, and only 'S' enables a day. The string needs at least seven characters or
            // the indexing below throws. Example: SSSSSNN allows Monday to Friday and greys every
            // Saturday and Sunday.
            char[] sDiasRecoleccion = vFecha.dias_reco_bd.ToCharArray();
            lblRecolecciones.Text = drescription;
            bool bDiaLunes;
            if (sDiasRecoleccion[0] == 'S')
                bDiaLunes = true;
            else
                bDiaLunes = false;
            bool bDiaMartes;
            if (sDiasRecoleccion[1] == 'S')
                bDiaMartes = true;
            else
                bDiaMartes = false;
            bool bDiaMiercoles;
            if (sDiasRecoleccion[2] == 'S')
                bDiaMiercoles = true;
            else
                bDiaMiercoles = false;
            bool bDiaJueves;
            if (sDiasRecoleccion[3] == 'S')
                bDiaJueves = true;
            else
                bDiaJueves = false;
            bool bDiaViernes;
            if (sDiasRecoleccion[4] == 'S')
                bDiaViernes = true;
            else
                bDiaViernes = false;
            bool bDiaSabado;
            if (sDiasRecoleccion[5] == 'S')
                bDiaSabado = true;
            else
                bDiaSabado = false;
            bool bDiaDomingo;
            if (sDiasRecoleccion[6] == 'S')
                bDiaDomingo = true;
            else
                bDiaDomingo = false;
            // Walks each day from the construction moment up to, but not including, two months
            // later. If a day's weekday is disabled, its block adds a grey, non-selectable special
            // date; if it is enabled, the day may become the suggested date. Example with SSSSSNN
            // on a Friday: Friday is today and skipped, Saturday and Sunday are greyed, and the
            // next Monday is suggested.
            for (var day = MinimumDate; day < MinimumDate.AddMonths(2); day = day.AddDays(1))
            {
                if (!bDiaLunes)
                {
                    if (day.DayOfWeek == DayOfWeek.Monday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    // bNextDay lets the suggested date be set once. Each block records the first
                    // day in the loop that is not today and falls on its own service weekday, and a
                    // later branch cannot overwrite it. If all seven flags are not 'S', nextDay
                    // stays today.
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Monday)
                        { 
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }

                if (!bDiaMartes)
                {
                    if (day.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Tuesday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
                if (!bDiaMiercoles)
                {
                    if (day.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Wednesday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
                if (!bDiaJueves)
                {
                    if (day.DayOfWeek == DayOfWeek.Thursday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Thursday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
                if (!bDiaViernes)
                {
                    if (day.DayOfWeek == DayOfWeek.Friday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        { 
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Friday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
                if (!bDiaSabado)
                {
                    if (day.DayOfWeek == DayOfWeek.Saturday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Saturday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
                if (!bDiaDomingo)
                {
                    if (day.DayOfWeek == DayOfWeek.Sunday)
                    {
                        SpecDate.Add(new XamForms.Controls.SpecialDate(day)
                        {
                            BackgroundColor = Color.DarkGray,
                            TextColor = Color.WhiteSmoke,
                            BorderColor = Color.Black,
                            Selectable = false,
                            FontSize = 18
                        });
                    }
                }
                else
                {
                    if (!bNextDay)
                    {
                        if (day.Date != System.DateTime.Now.Date && day.DayOfWeek == DayOfWeek.Sunday)
                        {
                            nextDay = day;
                            bNextDay = true;
                        }
                    }
                }
            }
            // Holidays from the service are greyed the same way whatever their weekday.
            // DateTime.Parse reads them with the device's current culture and throws on text it
            // cannot read. A holiday on a disabled weekday is added to the list a second time.
            foreach (string day in vFecha.dias_asueto)
            {
                DateTime dtmDia = DateTime.Parse(day);
                SpecDate.Add(new XamForms.Controls.SpecialDate(dtmDia)
                {
                    BackgroundColor = Color.DarkGray,
                    TextColor = Color.WhiteSmoke,
                    BorderColor = Color.Black,
                    Selectable = false,
                    FontSize = 18
                });
            }
            // Assigned once the list is complete, so the calendar receives all greyed days
            // together.
            CalendarioRecoleccion.SpecialDates = SpecDate;
            // Only the date part is shown, in the same day-name form the constructor uses for a
            // restored date.
            lblFechaSugerida.Text = nextDay.Date.ToString("dddd dd-MM-yyyy");
        }
        /// <summary>
        /// Date-change handler that keeps the label and selectDay in step with the calendar's
        /// selection; .Value throws if the selection is null. The label uses slashes where the
        /// constructor uses dashes, and either form passes the save check, which only tests that
        /// the label is filled.
        /// </summary>
        private void diaSeleccionado(Object sender, DateChangedEventArgs args)
        {
            lblFechaRecoleccion.Text = CalendarioRecoleccion.SelectedDate.Value.ToString("dddd dd/MM/yyyy");
            this.selectDay = CalendarioRecoleccion.SelectedDate.Value;
        }
        private async void btnGuardar_Clicked(object sender, EventArgs e)
        {
            bool val = false;
            string msg = "";
            // A filled label is the sign that a date was chosen. In this code only a restored date
            // or diaSeleccionado fills it, so an untouched page fails here and focus returns to
            // the calendar.
            if (lblFechaRecoleccion.Text == null)
            {
                msg = "Favor de Seleccionar la Fecha de Recolección.";
                val = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                CalendarioRecoleccion.Focus();
                return;
            }
            // Blank or whitespace-only text counts as no date and gets the same message.
            if (lblFechaRecoleccion.Text.Trim() == "")
            {
                msg = "Favor de Seleccionar la Fecha de Recolección.";
                val = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                CalendarioRecoleccion.Focus();
                return;
            }
            val = true;
            if (val)
            {
                oRecoleccion.EstatusCaptura = "Completo";
                // The request keeps the day-first form. The app-wide fields keep that same form,
                // which the constructor parses on the next opening, plus a year-month-day copy.
                oRecoleccion.FechaRecoleccion = selectDay.Date.ToString("dd/MM/yyyy");
                App.Recoleccion_EstadoCaptura = "Completo";
                App.Recoleccion_Fecha = selectDay.Date.ToString("dd/MM/yyyy");
                App.Recoleccion_Fecha2 = selectDay.Date.ToString("yyyy-MM-dd");
                // Closes this modal page only after all values are stored.
                await Navigation.PopModalAsync();
            }
        }
        private async void btnRegresar_Clicked(object sender, EventArgs e)
        {
            // Closes without saving and leaves the request and the app-wide fields as they were.
            await Navigation.PopModalAsync();
        }
    }
}
