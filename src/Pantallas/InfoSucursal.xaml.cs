/*
 * Shows a popup with one branch's details, taken from a map pin, and lets the user act on them:
 * get driving directions, dial one of its phones, or open a WhatsApp chat. The constructor copies
 * the pin's texts into labels and stores the position string, URL and phone list in fields that
 * the click handlers read later. The close button goes through the background-click override, so
 * closing with the button and tapping outside the popup share one path.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Xamarin.Forms.OpenWhatsApp;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoSucursal : Rg.Plugins.Popup.Pages.PopupPage
    {
        string url;
        double latitude, longitude;
        string posicion;
        string phone;
        string[] telefonos;

        public InfoSucursal(CustomPin pin)
        {
            InitializeComponent();

            lblTituloSucursal.Text = pin.Label;           
            lblDireccion.Text = pin.Address;
            lblServicios.Text = pin.TipoSucursal;
            lblHorarioAtencion.Text = pin.HorarioAtencion;
            lblHoraLimite.Text = pin.HoraLimite;
            lblTelefono.Text = pin.Telefono;
            latitude = pin.Position.Latitude;
            longitude = pin.Position.Longitude;
            // Invariant culture keeps "." as the decimal separator, so a pin at 25.5, -100.3 gives
            // "25.5,-100.3" in any device locale; a comma decimal would clash with the comma
            // between the coordinates.
            posicion = latitude.ToString(CultureInfo.InvariantCulture)  + "," + longitude.ToString(CultureInfo.InvariantCulture);
            url = pin.Url;
            telefonos = pin.phones;

            // The second dial button appears only with two or more numbers, and it dials the last
            // one in the list.
            if (telefonos.Length > 1)
            {
                btnMarcar1.IsVisible = true;
            }

            // The pin image is chosen by an exact string match on the branch type; any other
            // value, null included, gets the second image.
            if(pin.TipoSucursal== "Embarques / Ocurre")
            {
                imgPin.Source = "@drawable/Pin_3g.png";
            }
            else
            {
                imgPin.Source = "@drawable/Pin_3g2.png";
            }
        }

        public void btnLlegar_Clicked(object sender, EventArgs e)
        {
            // The google.navigation scheme with mode=d asks for driving directions to the stored
            // coordinates; the returned task is not awaited.
            Launcher.OpenAsync($"google.navigation:q={posicion}&mode=d");
        }
        public void btnMarcar_Clicked(object sender, EventArgs e)
        {
            phone = telefonos[0];
            
            try
            {
                PhoneDialer.Open(phone);
            }
            catch (ArgumentNullException anEx)
            {
                // Number was null or white space
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }

        }
        public void btnMarcar1_Clicked(object sender, EventArgs e)
        {
            // With two numbers this picks the second; with three or more it skips the middle ones.
            phone = telefonos[telefonos.Length-1];

            try
            {
                PhoneDialer.Open(phone);
            }
            catch (ArgumentNullException anEx)
            {
                // Number was null or white space
            }
            catch (FeatureNotSupportedException ex)
            {
                // Phone Dialer is not supported on this device.
            }
            catch (Exception ex)
            {
                // Other error has occurred.
            }
            
           
        }


        public void btnCerrar_clicked(object sender, EventArgs e)
        {
            OnBackgroundClicked();
        }
        /// <summary>
        /// Pops the topmost popup, which is this page while it is shown.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            Navigation.PopPopupAsync();
            return false;
        }

        public void OnImageNameWhats(object sender, EventArgs args)
        {
            try
            {
                Chat.Open("+525550100000", "¡Hola Fletes del Norte! (Carga Aérea Internacional)");
               
            }catch (System.Exception ex)
            {
                // If the chat call throws, this opens the web link instead, carrying the same
                // greeting URL-encoded.
                Launcher.OpenAsync(new Uri("https://api.whatsapp.com/send?phone=5215550100000&text=%C2%A1Hola%20Fletes%20del%20Norte%21%20(Carga%20A%C3%A9rea%20Internacional)&source=&data="));
            }

            
        }
        


    }
}
