/*
 * Popup page that offers a close action and a WhatsApp contact action. Tapping the close button or
 * the background pops the popup. The contact action opens a WhatsApp chat with a preset greeting,
 * and opens the equivalent web link if that call throws.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.OpenWhatsApp;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Extensions;


namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioCentroamerica : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ServicioCentroamerica()
        {
            InitializeComponent();
        }
        public void btnCerrar_clicked(object sender, EventArgs e)
        {

            // Sends the button through the background-tap handler so both ways of closing share
            // one pop path.
            this.OnBackgroundClicked();
        }
        protected override bool OnBackgroundClicked()
        {
            Navigation.PopPopupAsync();

            // Returning false stops the plugin from running its own close as well, since the popup
            // has already been popped.
            return false;
        }
        public void OnImageNameWhats(object sender, EventArgs args)
        {
            try
            {
                Chat.Open("+525550100000", "¡Hola Zalroto! (Servicio A Centroamérica)");

            }
            catch (Exception)
            {

                // Fallback that opens the same chat and greeting through a WhatsApp web URL.
                Launcher.OpenAsync("https://api.whatsapp.com/send?phone=5215550100000&text=%C2%A1Hola%20Zalroto%21%20(Servicio%20A%20Centroam%C3%A9rica)&source=&data=");
            }
        }

    }
}
