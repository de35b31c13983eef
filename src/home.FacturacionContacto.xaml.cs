/*
 * Drives the invoice, re-invoicing and contact parts of the tabbed home page, along with its
 * social-network buttons and the hardware back button. Invoice lookups and re-invoicing queries
 * run their web-service call inside Task.Run, store the result in page fields (oValFactComp,
 * oFactura), and then update controls back on the calling context. The download handlers later
 * read the URL fields that DescargaFact filled. The contact form is validated in btnEnviarEmail
 * before EnviarCorreo builds a correo object and sends it. Field focus handlers grow and shrink
 * their panels by 15 units to make room for helper stacks.
 */
using System;
using System.Linq;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Threading;
using dorvira.Clases;

namespace dorvira
{
    public partial class home : TabbedPage
    {
        /// <summary>
        /// Fetches the documents for a folio and sets which download icons are visible. The three
        /// existence checks are independent and run in order, so later blocks can undo earlier
        /// ones. With both a bill of lading and an invoice, the bill-of-lading block hides the
        /// invoice icons and the invoice block shows them again. talonFolio must not be null,
        /// because ToUpper is called on it.
        /// </summary>
        private async Task DescargaFact(string talonFolio)
        {

            await Task.Run(async () =>
            {
                Refacturacion refact = new Refacturacion();

                this.oValFactComp = await refact.ValidarExisteFacura_Ws(talonFolio.ToUpper());

            });
            // Replaces whatever was typed or scanned with the folio returned by the service.
            EntryFolioFact.Text = oValFactComp.factura.talonFact;


            if (oValFactComp.bExisteCartaPorte)
            {
                lblErrorFacturas.IsVisible = false;
                lblCarta.IsVisible = true;
                ImgCartaPorte.IsVisible = true;
                urlCartaPorte = oValFactComp.cartaPorte.URL;

                // This block hides every invoice and complement item. The two blocks below show
                // them again if those documents exist.
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;
                lblFactura.IsVisible = false;
                ImgFactCdfi.IsVisible = false;
                ImgFactXml.IsVisible = false;
                lblComplemento.IsVisible = false;
                ImgCompFactCdfi.IsVisible = false;
                ImgCompFactXml.IsVisible = false;


            }

            // This block hides the complement row. The complement block that follows shows it
            // again, so the order of these blocks matters.
            if (oValFactComp.bExisteFactura)
            {
                lblErrorFacturas.IsVisible = false;
                lblFactura.IsVisible = true;
                ImgFactCdfi.IsVisible = true;
                ImgFactXml.IsVisible = true;
                urlPdfFact = oValFactComp.factura.url.PDF;
                urlXmlFact = oValFactComp.factura.url.XML;
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;
                lblErrorFacturas.IsVisible = false;
                lblComplemento.IsVisible = false;
                ImgCompFactCdfi.IsVisible = false;
                ImgCompFactXml.IsVisible = false;

            }

            // This block never sets panelDescargaFactura or panelNombreFactura visible. Only the
            // two blocks above change them.
            if (oValFactComp.bExisteComplemento)
            {
                lblErrorFacturas.IsVisible = false;
                lblComplemento.IsVisible = true;
                ImgCompFactCdfi.IsVisible = true;
                ImgCompFactXml.IsVisible = true;
                urlPdfComp = oValFactComp.complemento.url.PDF;
                urlXmlComp = oValFactComp.complemento.url.XML;

            }

            // Uses the non-short-circuit & on booleans, which gives the same result as &&. The
            // error label appears only when none of the three documents exists, and it shows the
            // service's bill-of-lading message.
            if (oValFactComp.bExisteComplemento == false & oValFactComp.bExisteCartaPorte == false & oValFactComp.bExisteFactura == false)
            {
                lblErrorFacturas.IsVisible = true;
                lblErrorFacturas.Text = oValFactComp.sMensajeErrorCarta;
            }

        }
        /// <summary>
        /// Opens the bill-of-lading URL that DescargaFact stored. The field is set only when
        /// bExisteCartaPorte was true on a lookup.
        /// </summary>
        private async void OnImageCartaPorte(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlCartaPorte);

            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Opens the invoice PDF URL that DescargaFact set from factura.url.PDF.
        /// </summary>
        private async void OnImageFactPdf(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlPdfFact);


            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Opens the invoice XML URL that DescargaFact set from factura.url.XML.
        /// </summary>
        private async void OnImageFactXml(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlXmlFact);


            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Opens the complement PDF URL. It is set only when bExisteComplemento was true.
        /// </summary>
        private async void OnImageCompPdf(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlPdfComp);


            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Opens the complement XML URL that DescargaFact set from complemento.url.XML.
        /// </summary>
        private async void OnImageCompXml(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlXmlComp);

            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// A shipment number is 11 letters or digits; it is returned in upper case, and any other
        /// text gives "error".
        /// </summary>
        private string ValidaTalon(string talon)
        {
            // Trimming happens before the length test, so " ab12345678c " becomes "AB12345678C"
            // and passes. A null argument throws here.
            talon = talon.Trim().ToUpper();
            // char.IsLetterOrDigit is Unicode-aware, so accented letters and non-Latin digits also
            // pass.
            if (talon.Length != 11 || !talon.All(char.IsLetterOrDigit))
            {
                return "error";
            }
            return talon;
        }
        /// <summary>
        /// Checks run in this order: empty shipment number, empty amount, amount that does not
        /// parse, and only then an invalid shipment number. A bad amount is therefore reported
        /// before a bad shipment number. Navigation happens only when every check passes and the
        /// device reports a connection.
        /// </summary>
        private async void btnRastrearFact_Clicked(object sender, EventArgs e)
        {
            string talonValido = "";
            string talon = "";
            double Importe = 0;
            if (string.IsNullOrEmpty(EntryTalonReFact.Text?.Trim()))
            {
                await DisplayAlert("Validacion", "Ingrese un numero de talon!!", "Aceptar");
                EntryTalonReFact.Focus();
                return;
            }
            if (string.IsNullOrEmpty(EntryImporteReFact.Text?.Trim()))
            {
                await DisplayAlert("Validacion", "Ingrese el importe total!!", "Aceptar");
                EntryImporteReFact.Focus();
                return;
            }
            // Removes inner spaces so that "AB123 45678C" reaches ValidaTalon as 11 characters.
            // Only the space character is removed here.
            talon = EntryTalonReFact.Text.Replace(" ", "");
            talonValido = ValidaTalon(talon);
            // Converts using the current culture. Text that is not a number is asked for again.
            if (!double.TryParse(EntryImporteReFact.Text, out Importe))
            {
                await DisplayAlert("Validacion", "Ingrese el importe total!!", "Aceptar");
                EntryImporteReFact.Focus();
                return;
            }
            if (talonValido == "error")
            {
                // The message shows the space-stripped text in upper case, not exactly what was
                // typed.
                await DisplayAlert("Error", "El Talón proporcionado: " + talon.ToUpper() + ", no es válido favor de revisarlo.", "Aceptar");
                return;
            }
            else
            {
                if (ExisteConexionAInternet())
                {
                    // Runs the page's OnAppearing logic directly before the inputs are cleared.
                    OnAppearing();
                    // The entries are cleared before navigation. The validated values stay in
                    // talonValido and Importe for the next screen.
                    EntryImporteReFact.Text = "";
                    EntryTalonReFact.Text = "";
                    await LoadRefacturacion(talonValido, Importe);
                }
                else
                {
                    await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar");
                    return;
                }
            }
        }
        /// <summary>
        /// Queries the invoice for a shipment number and amount on a background thread and stores
        /// it in oFactura. It then pushes the Refacturacion screen whether or not an invoice
        /// exists, passing along the existence flag and the error text. The message is filled only
        /// when bExisteFactura is false, with "&lt;br&gt;" removed, so "No existe&lt;br&gt;factura"
        /// becomes "No existefactura".
        /// </summary>
        private async Task LoadRefacturacion(string NumTalon, double Importe)
        {
            string sMensajeError = "";
            Refacturacion refact = new Refacturacion();
            await Task.Run(async () =>
            {
                oFactura = await refact.ObtenerInformacionFactura_Ws(NumTalon, Importe);
                sMensajeError = "";
                if (refact.bExisteFactura == false)
                {
                    sMensajeError = refact.sMensajeError.Replace("<br>", "");

                }

            });

            await Navigation.PushAsync(new Pantallas.Refacturacion(NumTalon, Importe, oFactura, refact.bExisteFactura, sMensajeError));
        }
        private async void btnConsultarTalonScannerFact_Clicked(object sender, EventArgs e)
        {
            // The scanner page is pushed first and the result handler attached afterward. Each
            // scan pops the page and hands the text to the folio field.
            var scanPage = new ZXingScannerPage();
            await Navigation.PushAsync(scanPage);
            scanPage.OnScanResult += (resultado) =>
            {
                // Stops the scanner so that no further results arrive while the page is being
                // popped.
                scanPage.IsScanning = false;
                // UI work and navigation from the scan callback are sent to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PopAsync();

                    EntryFolioFact.Text = resultado.Text;
                    // The length is taken before truncation. A 14-character code is cut to 11
                    // characters but still triggers the alert, because longitudTalon stays 14.
                    // Only a code of exactly 11 characters proceeds.
                    int longitudTalon = EntryFolioFact.Text.Length;
                    if (longitudTalon > 11)
                    {
                        EntryFolioFact.Text = EntryFolioFact.Text.Substring(0, 11);
                    }
                    if (longitudTalon > 11 || longitudTalon < 11)
                    {
                        await DisplayAlert("Validacion", "Formato de talon incorrecto!!", "Aceptar");
                        EntryFolioFact.Focus();
                        return;
                    }
                    // Reuses the download button handler, passing null for both sender and event
                    // args.
                    btnDescargarFact_Clicked(null, null);

                });
            };


        }
        /// <summary>
        /// Shows the helper stack and makes the panel 15 units taller on every focus.
        /// </summary>
        private void EntryFolioFact_Focused(object sender, FocusEventArgs e)
        {
            stTalonFolio.IsVisible = true;
            stPanelFacturacion.HeightRequest = stPanelFacturacion.HeightRequest + 15;
        }
        /// <summary>
        /// Shrinks the panel only when the field is empty on leaving. For example, focus, type,
        /// leave, then focus again leaves the panel 30 units taller.
        /// </summary>
        private void EntryFolioFact_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryFolioFact.Text == null || EntryFolioFact.Text == "")
            {
                stTalonFolio.IsVisible = false;
                stPanelFacturacion.HeightRequest = stPanelFacturacion.HeightRequest - 15;
            }
        }
        /// <summary>
        /// The shipment and amount fields share stRefacturacion and stPanelReFacturacion, so each
        /// focus of either field adds 15 to the same panel.
        /// </summary>
        private void EntryTalonReFact_Focused(object sender, FocusEventArgs e)
        {
            stRefacturacion.IsVisible = true;
            stPanelReFacturacion.HeightRequest = stPanelReFacturacion.HeightRequest + 15;
        }
        /// <summary>
        /// Leaving this field empty hides the shared stack even if the amount field still holds
        /// text.
        /// </summary>
        private void EntryTalonReFact_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryTalonReFact.Text == null || EntryTalonReFact.Text == "")
            {
                stRefacturacion.IsVisible = false;
                stPanelReFacturacion.HeightRequest = stPanelReFacturacion.HeightRequest - 15;
            }
        }
        /// <summary>
        /// Adds 15 to the same shared panel as the shipment field's focus handler.
        /// </summary>
        private void EntryImporteReFact_Focused(object sender, FocusEventArgs e)
        {
            stRefacturacion.IsVisible = true;
            stPanelReFacturacion.HeightRequest = stPanelReFacturacion.HeightRequest + 15;
        }
        /// <summary>
        /// Hides the shared stack when the amount is empty, regardless of the shipment field.
        /// </summary>
        private void EntryImporteReFact_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryImporteReFact.Text == null || EntryImporteReFact.Text == "")
            {
                stRefacturacion.IsVisible = false;
                stPanelReFacturacion.HeightRequest = stPanelReFacturacion.HeightRequest - 15;
            }
        }
        /// <summary>
        /// The order of the items sets the SelectedIndex values that EnviarCorreo maps to subject
        /// codes "01" to "06", so reordering them changes the codes sent.
        /// </summary>
        private void CargarListaAsuntos()
        {
            PickerContacto_Asunto.Items.Add("Bolsa de trabajo");
            PickerContacto_Asunto.Items.Add("Comentarios");
            PickerContacto_Asunto.Items.Add("Cotización");
            PickerContacto_Asunto.Items.Add("Facturación");
            PickerContacto_Asunto.Items.Add("Quejas");
            PickerContacto_Asunto.Items.Add("Sugerencias");
        }
        /// <summary>
        /// Each contact field follows the same pattern: focus shows its helper stack and adds 15 to
        /// stlPanelContacto.
        /// </summary>
        private void EntryContacto_Nombre_Focused(object sender, FocusEventArgs e)
        {
            stContacto_Nombre.IsVisible = true;
            stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest + 15;
        }
        /// <summary>
        /// The null and empty branches do the same thing. Text that is present keeps the stack and
        /// the extra height.
        /// </summary>
        private void EntryContacto_Nombre_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Nombre.Text == null)
            {
                stContacto_Nombre.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
            else if (EntryContacto_Nombre.Text == "")
            {
                stContacto_Nombre.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }

        }
        private void EntryContacto_Email_Focused(object sender, FocusEventArgs e)
        {
            stContacto_Email.IsVisible = true;
            stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest + 15;
        }
        /// <summary>
        /// Same rule as the name field, applied to the email helper stack.
        /// </summary>
        private void EntryContacto_Email_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Email.Text == null)
            {
                stContacto_Email.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
            else if (EntryContacto_Email.Text == "")
            {
                stContacto_Email.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }



        }
        private void EntryContacto_Telefono_Focused(object sender, FocusEventArgs e)
        {
            stContacto_Telefono.IsVisible = true;
            stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest + 15;
        }
        /// <summary>
        /// Same rule as the name field, applied to the telephone helper stack.
        /// </summary>
        private void EntryContacto_Telefono_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Telefono.Text == null)
            {
                stContacto_Telefono.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
            else if (EntryContacto_Telefono.Text == "")
            {
                stContacto_Telefono.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
        }
        private void EntryContacto_Ciudad_Focused(object sender, FocusEventArgs e)
        {
            stContacto_Ciudad.IsVisible = true;
            stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest + 15;
        }
        /// <summary>
        /// Same rule as the name field, applied to the city helper stack.
        /// </summary>
        private void EntryContacto_Ciudad_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Ciudad.Text == null)
            {
                stContacto_Ciudad.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
            else if (EntryContacto_Ciudad.Text == "")
            {
                stContacto_Ciudad.IsVisible = false;
                stlPanelContacto.HeightRequest = stlPanelContacto.HeightRequest - 15;
            }
        }
        /// <summary>
        /// The prompt is stored as the field's actual Text, so focusing clears it. After this
        /// handler runs, Text is never null.
        /// </summary>
        private void EntryContacto_Comentarios_Focused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Comentarios.Text == null)
            {
                EntryContacto_Comentarios.Text = "";

            }
            else if (EntryContacto_Comentarios.Text == "")
            {
                EntryContacto_Comentarios.Text = "";
            }
            else if (EntryContacto_Comentarios.Text == "Introduce tus comentarios...")
            {
                EntryContacto_Comentarios.Text = "";
            }
        }
        /// <summary>
        /// Puts the prompt text back and sets its color when the field is left empty. Because the
        /// prompt is real text, an untouched field holds 28 characters.
        /// </summary>
        private void EntryContacto_Comentarios_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryContacto_Comentarios.Text == null)
            {
                EntryContacto_Comentarios.Text = "Introduce tus comentarios...";
                EntryContacto_Comentarios.TextColor = Color.FromHex("#0B2161");

            }
            else if (EntryContacto_Comentarios.Text == "")
            {
                EntryContacto_Comentarios.Text = "Introduce tus comentarios...";
                EntryContacto_Comentarios.TextColor = Color.FromHex("#0B2161");
            }
        }
        /// <summary>
        /// Validates the fields in order: name, email, phone, city, comments. Each check also
        /// requires mensajeError to still be empty, so only the first failure is kept. The minimum
        /// lengths are 3, 3, 6, 3 and 3, counted without trimming. Email must also pass
        /// correo.ValidarformatoCorreo.
        /// </summary>
        private async void btnEnviarEmail_Clicked(object sender, EventArgs e)
        {
            string mensajeError = "";
            if (EntryContacto_Nombre.Text != null)
            {
                if (EntryContacto_Nombre.Text.Length < 3 && mensajeError == "")
                {
                    mensajeError = "Favor de capturar un nombre";
                    EntryContacto_Nombre.Focus();
                }
            }
            else
            {
                if (mensajeError == "")
                {
                    mensajeError = "Favor de capturar un nombre";
                    EntryContacto_Nombre.Focus();
                }
            }
            // The email check is skipped into the else branch when an earlier error exists. That
            // branch tests mensajeError again, so the earlier message is not overwritten.
            if (EntryContacto_Email.Text != null && mensajeError == "")
            {
                if (EntryContacto_Email.Text.Length < 3)
                {
                    mensajeError = "Favor de capturar un e-email valido";
                    EntryContacto_Email.Focus();
                }
                else
                {
                    correo oValEmail = new correo();

                    if (oValEmail.ValidarformatoCorreo(EntryContacto_Email.Text) == false)
                    {
                        mensajeError = "Favor de capturar un e-email";
                        EntryContacto_Email.Focus();
                    }
                }
            }
            else
            {
                if (mensajeError == "")
                {
                    mensajeError = "Favor de capturar un e-email valido";
                    EntryContacto_Email.Focus();
                }
            }
            if (EntryContacto_Telefono.Text != null)
            {
                if (EntryContacto_Telefono.Text.Length < 6 && mensajeError == "")
                {
                    mensajeError = "Favor de capturar un telefono";
                    EntryContacto_Telefono.Focus();
                }
            }
            else
            {
                if (mensajeError == "")
                {
                    mensajeError = "Favor de capturar un telefono valido";
                    EntryContacto_Telefono.Focus();
                }
            }
            if (EntryContacto_Ciudad.Text != null)
            {
                if (EntryContacto_Ciudad.Text.Length < 3 && mensajeError == "")
                {
                    mensajeError = "Favor de capturar una ciudad";
                    EntryContacto_Ciudad.Focus();
                }
            }
            else
            {
                if (mensajeError == "")
                {
                    mensajeError = "Favor de capturar una ciudad";
                    EntryContacto_Ciudad.Focus();
                }
            }
            if (EntryContacto_Comentarios.Text != null)
            {
                if (EntryContacto_Comentarios.Text.Length < 3 && mensajeError == "")
                {
                    mensajeError = "Favor de capturar algún comentario";
                    EntryContacto_Comentarios.Focus();
                }
            }
            else
            {
                if (mensajeError == "")
                {
                    mensajeError = "Favor de capturar algún comentario";
                    EntryContacto_Comentarios.Focus();
                }
            }
            // The activity indicator wraps the send. EnviarCorreo catches exceptions from the
            // send, so execution reaches the lines that hide the indicator.
            if (mensajeError == "")
            {
                if (ExisteConexionAInternet())
                {

                    OnAppearing();
                    overloadContacto.IsRunning = true;
                    overloadContacto.IsVisible = true;
                    await EnviarCorreo();
                    overloadContacto.IsRunning = false;
                    overloadContacto.IsVisible = false;
                }
                else
                {
                    await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar");
                    return;
                }
            }
            else
            {
                await DisplayAlert("Validacion", mensajeError, "acceptar");
                // Focus always returns to the name field after the alert, overriding any Focus
                // call made by the check that failed.
                EntryContacto_Nombre.Focus();
            }
        }
        /// <summary>
        /// Builds a correo with action "Enviar" and the form values, then sends it through
        /// Contacto.EnviarCorreo3G on a background thread. Any exception, including a null msn
        /// reaching ToString, ends in the generic service alert.
        /// </summary>
        private async Task EnviarCorreo()
        {
            try
            {
                dorvira.Clases.Contacto oValContacto;
                dorvira.Clases.correo oValEmail;
                RestEmail restEmail = new RestEmail();
                oValContacto = new dorvira.Clases.Contacto();
                oValEmail = new correo();
                oValEmail.action = "Enviar";
                // Index 0 to 5 maps to "01" to "06". No selection (-1) falls to the default "02",
                // the same code as index 1.
                switch (PickerContacto_Asunto.SelectedIndex)
                {
                    case 0:
                        oValEmail.asunto = "01";
                        break;
                    case 1:
                        oValEmail.asunto = "02";
                        break;
                    case 2:
                        oValEmail.asunto = "03";
                        break;
                    case 3:
                        oValEmail.asunto = "04";
                        break;
                    case 4:
                        oValEmail.asunto = "05";
                        break;
                    case 5:
                        oValEmail.asunto = "06";
                        break;
                    default:
                        oValEmail.asunto = "02";
                        break;
                }
                oValEmail.nombre = EntryContacto_Nombre.Text;
                oValEmail.email = EntryContacto_Email.Text;
                oValEmail.telefono = EntryContacto_Telefono.Text;
                oValEmail.poblacion = EntryContacto_Ciudad.Text;
                oValEmail.mensaje = EntryContacto_Comentarios.Text;
                await Task.Run(async () =>
                {
                    restEmail = await oValContacto.EnviarCorreo3G(oValEmail);
                });
                await DisplayAlert("Contacto", restEmail.msn.ToString(), "aceptar");
                // The form resets only when msn exactly matches this text, with ordinal,
                // case-sensitive comparison. Any other reply is shown to the user but leaves the
                // form filled.
                if (restEmail.msn == "GRACIAS POR SUS COMENTARIOS. NOS COMUNICAREMOS CON USTED")
                {
                    EntryContacto_Nombre.Text = "";
                    EntryContacto_Email.Text = "";
                    EntryContacto_Telefono.Text = "";
                    EntryContacto_Ciudad.Text = "";
                    // Resets the subject to index 1, which is sent as "02".
                    PickerContacto_Asunto.SelectedIndex = 1;
                    EntryContacto_Comentarios.Text = "Introduce tus comentarios...";
                    EntryContacto_Comentarios.TextColor = Color.FromHex("#0B2161");
                }
            }
            catch (Exception e)
            {
                await DisplayAlert("Contacto", "Ocurrio un problema con el servicio, intente nuevamente", "aceptar");
            }
        }


        /// <summary>
        /// Opens the company website in the system handler.
        /// </summary>
        public void OnImageNamePagina(object sender, EventArgs args)
        {
            try
            {
                Launcher.OpenAsync(new System.Uri("https://www.ejemplocarga.example/"));
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Tries the Facebook app link first. The web address in the catch is the fallback.
        /// </summary>
        public void OnImageNameFacebook(object sender, EventArgs args)
        {
            try
            {
                Launcher.OpenAsync(new System.Uri("fb://page/000000000000000"));
            }
            catch (Exception e)
            {
                Launcher.OpenAsync(new System.Uri("https://m.facebook.com/ejemplocarga"));
            }
        }
        /// <summary>
        /// Tries the Twitter app scheme first and falls back to the web profile in the catch.
        /// </summary>
        public void OnImageNameTwitter(object sender, EventArgs args)
        {
            try
            {
                Launcher.OpenAsync(new System.Uri("twitter://userName?User_id=000000000"));
            }
            catch (Exception e)
            {
                Launcher.OpenAsync(new System.Uri("https://twitter.com/ejemplocarga"));
            }
        }
        public void OnImageNameWhats(object sender, EventArgs args)
        {
            try
            {
                // Opens a WhatsApp chat with a preset number and greeting. The catch falls back to
                // the web send link carrying the same text.
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+525550000000", "¡Hola Ejemplo Carga!");
            }
            catch (Exception e)
            {
                Launcher.OpenAsync(new System.Uri("https://api.whatsapp.com/send?phone=525550000000&text=Hola%20Ejemplo%20Carga"));
            }
        }
        /// <summary>
        /// The try and the catch open the same Messenger address.
        /// </summary>
        public void OnImageNameMessenger(object sender, EventArgs args)
        {
            try
            {
                Launcher.OpenAsync(new System.Uri("https://m.me/ejemplocarga"));
            }
            catch (Exception e)
            {
                Launcher.OpenAsync(new System.Uri("https://m.me/ejemplocarga"));
            }
        }
        /// <summary>
        /// Returns the plugin's IsConnected flag unchanged. It reflects whether a network
        /// connection is reported, not whether the services can be reached.
        /// </summary>
        public bool ExisteConexionAInternet()
        {
            bool ExisteInternet = true;
            bool Conectado = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            if (Conectado == true)
            {
                ExisteInternet = true;
            }

            else
            {
                ExisteInternet = false;
            }

            return ExisteInternet;
        }

        //Implementacion del boton atras de un telefono celular
        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms not to perform its default back navigation. On
            // Android the queued action kills the app's own process. On iOS it aborts the current
            // thread, which is the main thread because of BeginInvokeOnMainThread. On other
            // platforms the press is consumed and nothing else happens.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }

                else if (Device.OS == TargetPlatform.iOS)
                {
                    System.Threading.Thread.CurrentThread.Abort();
                }
            });
            return true;
        }
    }
}
