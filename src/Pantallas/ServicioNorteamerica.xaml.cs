/*
 * Popup page that closes on its close button or a background tap, and opens a WhatsApp chat to a
 * fixed number with a preset message.
 */
using System;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServicioNorteamerica : PopupPage
    {
		public ServicioNorteamerica ()
		{
			InitializeComponent ();
		}

        public void btnCerrar_clicked(object sender, EventArgs e) {

            // Reuses the background-tap handler so both ways of closing share one pop.
            this.OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked() {

            Navigation.PopPopupAsync(true);

            // False stops the popup plugin from closing the page itself, since it was already
            // popped above.
            return false;
        }

        public void OnImageNameWhats(Object sender, EventArgs args) {

            try
             {
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+525550100200", "¡Hola Zalroto! (Servicio A Norteamérica)");
              }
            catch (Exception)
             {
                    // If opening the chat directly throws, the same chat opens through the web
                    // link with the message URL-encoded.
                    Device.OpenUri(new Uri("https://api.whatsapp.com/send?phone=5215550100200&text=%C2%A1Hola%20Zalroto%21%20(Servicio%20A%20Norteam%C3%A9rica)&source=&data="));
             }
        }
    }
}
