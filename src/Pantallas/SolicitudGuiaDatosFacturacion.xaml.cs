/*
 * Collects the invoicing data (business name and RFC) for a pre-guide on a modal page, prefilled
 * from the App-level Factura_ fields. Focus handlers show each field's container while it is
 * edited and hide it again when the field is left empty. A tappable image switches between the
 * public-general pair and blank fields. Saving requires both fields to be non-blank and checks the
 * RFC remotely through the object passed to the constructor; it then copies the values into that
 * object and into App before closing. Going back stores the public-general pair instead.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuiaDatosFacturacion : ContentPage
    {
        /// <summary>
        /// Set from the constructor argument; the save handler both validates the RFC through it
        /// and stores the accepted values in it.
        /// </summary>
        Clases.PreGuiaFacturacion oFacturacion;

        /// <summary>
        /// Toggle state behind the CheckPublicoGeneral image: true while it shows checkin.png.
        /// </summary>
        bool cbxRequiereFactura;

        public SolicitudGuiaDatosFacturacion(Object objFacturacion)
        {
            InitializeComponent();

            EntryRazonSocial.Focused += EntryRazonSocial_Focused;
            EntryRazonSocial.Unfocused += EntryRazonSocial_UnFocused;

            EntryRFC.Focused += EntryRFC_Focused;
            EntryRFC.Unfocused += EntryRFC_UnFocused;
            
            btnGuardar.Clicked += btnGuardar_Clicked;
            btnRegresar.Clicked += btnRegresar_Clicked;

            // Reuses what an earlier save or back press left in App, so reopening the page shows
            // the last capture.
            EntryRazonSocial.Text = App.Factura_RazonSocial;
            EntryRFC.Text = App.Factura_RFC;

            // Prefilled fields get their containers shown here, because the focus handlers reveal
            // them only on focus.
            if (EntryRazonSocial.Text != null && EntryRazonSocial.Text != "")
            {
                stFacturacionRazonSocial.IsVisible = true;
            }

            if (EntryRFC.Text != null && EntryRFC.Text != "")
            {
                stFacturacionRFC.IsVisible = true;
            }

            // Starting with the toggle on when the stored RFC is the public-general one means the
            // first tap clears the fields rather than writing the same values again.
            if (EntryRFC.Text == "XAXX010101000")
            {
                cbxRequiereFactura = true;
                CheckPublicoGeneral.Source = "checkin.png";
            }

            CheckPublicoGeneral.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    CheckRequiereFactura_Clicked();
                })
            });

            // The cast throws InvalidCastException if the caller passes any other type.
            oFacturacion = (Clases.PreGuiaFacturacion)objFacturacion;
        }

        private void EntryRazonSocial_Focused(object sender, FocusEventArgs e)
        {
            stFacturacionRazonSocial.IsVisible = true;
        }

        /// <summary>
        /// The container is hidden only when the field is empty; a field with text keeps it visible
        /// after losing focus.
        /// </summary>
        private void EntryRazonSocial_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryRazonSocial.Text == null || EntryRazonSocial.Text == "")
            {
                stFacturacionRazonSocial.IsVisible = false;
            }
        }

        private void EntryRFC_Focused(object sender, FocusEventArgs e)
        {
            stFacturacionRFC.IsVisible = true;
        }

        private void EntryRFC_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryRFC.Text == null || EntryRFC.Text == "")
            {
                stFacturacionRFC.IsVisible = false;
            }
        }

        private async void btnGuardar_Clicked(object sender, EventArgs e)
        {
            Boolean CuentaConDatosCompletos = false;
            string msg = "";

            // Null and whitespace-only text fail with the same alert and return early, so the
            // remote RFC check is reached only when both fields hold text.
            if (EntryRazonSocial.Text == null)
            {
                msg = "Favor de Capturar la Razón Social.";
                CuentaConDatosCompletos = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                EntryRazonSocial.Focus();
                return;
            } else if (EntryRazonSocial.Text.Trim() == "") {
                msg = "Favor de Capturar la Razón Social.";
                CuentaConDatosCompletos = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                EntryRazonSocial.Focus();
                return;
            } else {
                CuentaConDatosCompletos = true;
            }

            if (EntryRFC.Text == null)
            {
                msg = "Favor de Capturar el RFC.";
                CuentaConDatosCompletos = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                EntryRFC.Focus();
                return;
            }
            else if(EntryRFC.Text.Trim() == "")
            {
                msg = "Favor de Capturar el RFC.";
                CuentaConDatosCompletos = false;
                await DisplayAlert("Validación", msg, "Aceptar");
                EntryRFC.Focus();
                return;
            }
            else {
                CuentaConDatosCompletos = true;
            }

            string rfc = EntryRFC.Text;

            Clases.ValidaRFC oValidaFacturacion = new Clases.ValidaRFC();

            // The remote check runs on a worker thread. Its result replaces the empty ValidaRFC;
            // ValidarRFC_Ws catches its own failures and then answers valido false.
            await Task.Run( async () => { oValidaFacturacion = await oFacturacion.ValidarRFC_Ws(rfc); });

            // The public-general RFC passes even when the remote check answers valido false. A
            // rejected RFC is shown inline in stMensajeErrorRFC rather than as an alert, and the
            // page stays open for correction.
            if (oValidaFacturacion.valido == false & rfc != "XAXX010101000") {

                msg = "Clave de RFC inválida";
                lblErrorRFC.Text = msg;
                stMensajeErrorRFC.IsVisible = true;
                EntryRFC.Focus();
                CuentaConDatosCompletos = false;
                return;
            }

            if (CuentaConDatosCompletos)
            {
                // For example, business name "X" with an accepted RFC gives EstatusCaptura
                // "Completo", FacturarA "P" and the same two texts in the object. The values are
                // also mirrored into App so the constructor prefills them next time.
                oFacturacion.EstatusCaptura = "Completo";
                oFacturacion.FacturarA = "P";
                oFacturacion.RazonSocial = EntryRazonSocial.Text;
                oFacturacion.RFC = EntryRFC.Text;

                App.Factura_EstadoCaptura = "Completo";
                App.Factura_RazonSocial = EntryRazonSocial.Text;
                App.Factura_RFC = EntryRFC.Text;

                await Navigation.PopModalAsync();
            }
            else
            {
                App.Factura_EstadoCaptura = "Completo";
                App.Factura_RazonSocial = "PUBLICO EN GENERAL";
                App.Factura_RFC = "XAXX010101000";

                await Navigation.PopModalAsync();
            }



        }


        private async void btnRegresar_Clicked(object sender, EventArgs e)
        {
            // Going back marks the capture complete with the public-general pair, overwriting any
            // business name and RFC saved earlier.
            App.Factura_EstadoCaptura = "Completo";
            App.Factura_RazonSocial = "PUBLICO EN GENERAL";
            App.Factura_RFC = "XAXX010101000";

            await Navigation.PopModalAsync();
        }


        /// <summary>
        /// Each tap alternates the toggle. Turning it off clears both entries; turning it on fills
        /// "PUBLICO EN GENERAL" and "XAXX010101000", which the save handler then accepts without a
        /// valid remote answer.
        /// </summary>
        private void CheckRequiereFactura_Clicked()
        {
            if (cbxRequiereFactura)
            {
                cbxRequiereFactura = false;
                CheckPublicoGeneral.Source = "checkout.png";

                EntryRazonSocial.Text = "";
                EntryRFC.Text = "";
            }
            else
            {
                cbxRequiereFactura = true;
                CheckPublicoGeneral.Source = "checkin.png";

                EntryRazonSocial.Text = "PUBLICO EN GENERAL";
                EntryRFC.Text = "XAXX010101000";
            }
        }






    }
}
