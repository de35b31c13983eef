/*
 * A modal Xamarin.Forms page where the user picks which of nine shipment statuses should trigger
 * notifications and enters the e-mail address to send them to. The constructor loads nine boolean
 * fields from static App values, wires the handlers, then draws the checked images. Each tap
 * handler flips one field and swaps its image between checkin.png and checkout.png. Saving
 * requires an address when any status is on, then copies the fields and address into both the
 * passed PreGuiaNotificaciones object and the App statics, marks the capture "Completo", and
 * closes the modal; returning closes it without writing anything.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuiaDatosNotificaciones : ContentPage
    {
        public SolicitudGuiaDatosNotificaciones(Object objNotificaciones)
        {
            InitializeComponent();

            // The fields start from the last values saved to App, not from objNotificaciones; the
            // passed object is only written to, on save.
            oRecolectada = App.Notificaciones_Recolectada;
            oDocumentada = App.Notificaciones_Documentada;
            oEnviada = App.Notificaciones_Enviada;
            oTransito = App.Notificaciones_Transito;
            oDestino = App.Notificaciones_Destino;
            oRuta = App.Notificaciones_Ruta;
            oEntregada = App.Notificaciones_Entregada;
            oDesviacion = App.Notificaciones_Desviacion;
            oProblema = App.Notificaciones_Problema;

            Entry_EmailNotificaciones.Focused += Entry_Email_Focused;
            Entry_EmailNotificaciones.Unfocused += Entry_Email_UnFocused;

            btnGuardar.Clicked += btnGuardar_Clicked;
            btnRegresar.Clicked += btnRegresar_Clicked;
                        
            // Images stand in for checkboxes: each tap runs a handler that toggles the matching
            // field. Note the pairing oRuta with CheckORutaEntrega.
            CheckORecolectada.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckORecolectada_Clicked(); }) });
            CheckODocumentada.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckODocumentada_Clicked(); }) });
            CheckOEnviada.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckOEnviada_Clicked(); }) });
            CheckOTransito.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckOTransito_Clicked(); }) });
            CheckODestino.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckODestino_Clicked(); }) });
            CheckORutaEntrega.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckORutaEntrega_Clicked(); }) });
            CheckOEntregada.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckOEntregada_Clicked(); }) });
            CheckODesviacion.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckODesviacion_Clicked(); }) });
            CheckOProblema.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { CheckOProblema_Clicked(); }) });

            // Throws InvalidCastException if the caller passes any other type.
            oNotificaciones = (Clases.PreGuiaNotificaciones)objNotificaciones;

            // Must run after the fields are loaded above; it only sets checkin.png for true
            // fields, so false ones keep the Source given in XAML.
            llenarChechks();

            // Setting Text does not raise Focused, so stNotificaciones_Email keeps its XAML
            // visibility even when an address is preloaded.
            Entry_EmailNotificaciones.Text = App.Notificaciones_Email;
        }


        /// <summary>
        /// The caller's object; save writes into it in place, so the caller sees the result through
        /// its own reference.
        /// </summary>
        Clases.PreGuiaNotificaciones oNotificaciones;

        /// <summary>
        /// Working copies of the nine choices, changed only by the tap handlers and published only
        /// by btnGuardar_Clicked.
        /// </summary>
        Boolean oRecolectada;
        Boolean oDocumentada;
        Boolean oEnviada;
        Boolean oTransito;
        Boolean oDestino;
        Boolean oRuta;
        Boolean oEntregada;
        Boolean oDesviacion;
        Boolean oProblema;

        /// <summary>
        /// Marks the images of the true fields as checked, using the values loaded in the
        /// constructor.
        /// </summary>
        void llenarChechks()
        {
            if (oRecolectada)
                CheckORecolectada.Source = "checkin.png";

            if (oDocumentada)
                CheckODocumentada.Source = "checkin.png";

            if (oEnviada)
                CheckOEnviada.Source = "checkin.png";

            if (oTransito)
                CheckOTransito.Source = "checkin.png";

            if (oDestino)
                CheckODestino.Source = "checkin.png";

            if (oRuta)
                CheckORutaEntrega.Source = "checkin.png";

            if (oEntregada)
                CheckOEntregada.Source = "checkin.png";

            if (oDesviacion)
                CheckODesviacion.Source = "checkin.png";

            if (oProblema)
                CheckOProblema.Source = "checkin.png";
        }

        private void Entry_Email_Focused(object sender, FocusEventArgs e)
        {
            // The address section is shown as soon as the entry gets focus.
            stNotificaciones_Email.IsVisible = true;
        }

        private void Entry_Email_UnFocused(object sender, FocusEventArgs e)
        {
            // It is hidden again only when the entry is left null or empty; whitespace-only text
            // counts as filled here, unlike the Trim check on save.
            if (Entry_EmailNotificaciones.Text == null || Entry_EmailNotificaciones.Text == "")
            {
                stNotificaciones_Email.IsVisible = false;
            }
        }

        private async void btnRegresar_Clicked(object sender, EventArgs e)
        {
            // Closes without touching oNotificaciones or App, so taps made on this page are
            // discarded.
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Validates, then publishes the nine choices and the address to the caller's object and to
        /// App, and closes the page.
        /// </summary>
        private async void btnGuardar_Clicked(object sender, EventArgs e)
        {
            Boolean oBandera = false;
            String oMensaje = "";

            // An address is required only if at least one status is on. Example: all nine off and
            // an empty entry skips validation and saves with Email null or "".
            if (oRecolectada || oDocumentada || oEnviada || oTransito || oDestino || oRuta || oEntregada || oDesviacion || oProblema)
            {
                // Null is tested first because calling Trim on null would throw; null and blank
                // give the same message and put focus back on the entry.
                if (Entry_EmailNotificaciones.Text == null)
                {
                    oMensaje = "Favor de Capturar el Email para las Notificaciones.";
                    oBandera = false;
                    await DisplayAlert("Validación", oMensaje, "Aceptar");
                    Entry_EmailNotificaciones.Focus();
                    return;
                }

                // Whitespace-only input such as "   " trims to "" and is rejected here.
                if (Entry_EmailNotificaciones.Text.Trim() == "")
                {
                    oMensaje = "Favor de Capturar el Email para las Notificaciones.";
                    oBandera = false;
                    await DisplayAlert("Validación", oMensaje, "Aceptar");
                    Entry_EmailNotificaciones.Focus();
                    return;
                }

                oBandera = true;
            }
            else
            {
                // No status picked: the cleared choices are saved as they are.
                oBandera = true;
            }

            // Reached with no status picked, or with at least one and a non-blank e-mail.
            if (oBandera)
            {
                oNotificaciones.Email = Entry_EmailNotificaciones.Text;
                oNotificaciones.EstatusCaptura = "Completo";

                // Each field maps to one property; the names differ for oRuta (OrdenRutaEntrega)
                // and oDesviacion (OrdenDesviacionServicio).
                oNotificaciones.OrdenRecolectada = oRecolectada;
                oNotificaciones.OrdenDocumentada = oDocumentada;
                oNotificaciones.OrdenEnviada = oEnviada;
                oNotificaciones.OrdenTransito = oTransito;
                oNotificaciones.OrdenDestino = oDestino;
                oNotificaciones.OrdenRutaEntrega = oRuta;
                oNotificaciones.OrdenEntregada = oEntregada;
                oNotificaciones.OrdenDesviacionServicio = oDesviacion;
                oNotificaciones.OrdenProblema = oProblema;

                // Updating the App statics is what makes the next instance of this page open with
                // these same choices and address.
                App.Notificaciones_Email = Entry_EmailNotificaciones.Text;
                App.Notificaciones_Recolectada = oRecolectada;
                App.Notificaciones_Documentada = oDocumentada;
                App.Notificaciones_Enviada = oEnviada;
                App.Notificaciones_Transito = oTransito;
                App.Notificaciones_Destino = oDestino;
                App.Notificaciones_Ruta = oRuta;
                App.Notificaciones_Entregada = oEntregada;
                App.Notificaciones_Desviacion = oDesviacion;
                App.Notificaciones_Problema = oProblema;
                App.Notificaciones_EstadoCaptura = "Completo";

                // The page closes only after a successful save; a failed validation returns
                // earlier and leaves it open.
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Toggles the field and its image together so they never disagree; the other eight
        /// handlers follow the same pattern.
        /// </summary>
        private void CheckORecolectada_Clicked()
        {
            if (oRecolectada)
            {
                oRecolectada = false;
                CheckORecolectada.Source = "checkout.png";
            }
            else
            {
                oRecolectada = true;
                CheckORecolectada.Source = "checkin.png";
            }
        }

        /// <summary>
        /// Same toggle as above, for oDocumentada.
        /// </summary>
        private void CheckODocumentada_Clicked()
        {
            if (oDocumentada)
            {
                oDocumentada = false;
                CheckODocumentada.Source = "checkout.png";
            }
            else
            {
                oDocumentada = true;
                CheckODocumentada.Source = "checkin.png";
            }
        }

        private void CheckOEnviada_Clicked()
        {
            if (oEnviada)
            {
                oEnviada = false;
                CheckOEnviada.Source = "checkout.png";
            }
            else
            {
                oEnviada = true;
                CheckOEnviada.Source = "checkin.png";
            }
        }

        private void CheckOTransito_Clicked()
        {
            if (oTransito)
            {
                oTransito = false;
                CheckOTransito.Source = "checkout.png";
            }
            else
            {
                oTransito = true;
                CheckOTransito.Source = "checkin.png";
            }
        }

        private void CheckODestino_Clicked()
        {
            if (oDestino)
            {
                oDestino = false;
                CheckODestino.Source = "checkout.png";
            }
            else
            {
                oDestino = true;
                CheckODestino.Source = "checkin.png";
            }
        }

        /// <summary>
        /// Toggles oRuta, whose image is CheckORutaEntrega.
        /// </summary>
        private void CheckORutaEntrega_Clicked()
        {
            if (oRuta)
            {
                oRuta = false;
                CheckORutaEntrega.Source = "checkout.png";
            }
            else
            {
                oRuta = true;
                CheckORutaEntrega.Source = "checkin.png";
            }
        }

        private void CheckOEntregada_Clicked()
        {
            if (oEntregada)
            {
                oEntregada = false;
                CheckOEntregada.Source = "checkout.png";
            }
            else
            {
                oEntregada = true;
                CheckOEntregada.Source = "checkin.png";
            }
        }

        private void CheckODesviacion_Clicked()
        {
            if (oDesviacion)
            {
                oDesviacion = false;
                CheckODesviacion.Source = "checkout.png";
            }
            else
            {
                oDesviacion = true;
                CheckODesviacion.Source = "checkin.png";
            }
        }

        /// <summary>
        /// Same toggle, for oProblema; taps change only the field and the image until save.
        /// </summary>
        private void CheckOProblema_Clicked()
        {
            if (oProblema)
            {
                oProblema = false;
                CheckOProblema.Source = "checkout.png";
            }
            else
            {
                oProblema = true;
                CheckOProblema.Source = "checkin.png";
            }
        }
    }
}
