/*
 * A popup that closes on its button or a background tap, and opens a WhatsApp chat with a preset
 * number and greeting, falling back to a web link.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioAereoExpress : PopupPage
    {
        public ServicioAereoExpress()
        {
            InitializeComponent();
        }

        public void btnCerrar_clicked(object sender, EventArgs e)
        {
			// Reuses the background-tap path so both ways of closing behave the same.
			OnBackgroundClicked();
		}
		protected override bool OnBackgroundClicked()
		{
			Navigation.PopPopupAsync();
			// The page is already popped above, so returning false keeps the popup plugin from
			// closing it a second time.
			return false;
		}

        public void OnImageNameWhats(object sender, EventArgs args)
        {
            try
            {
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+525512345678", "¡Hola Zalroto! (Servicio Express Aéreo)");
            }
            catch (Exception)
            {
                // Runs only when the direct chat call throws. It opens a chat link with prefilled
                // text in whatever app handles it.
                Xamarin.Essentials.Launcher.OpenAsync("https://api.whatsapp.com/send?phone=5215512345678&text=%C2%A1Hola%20Zalroto%21%20(Servicio%20Express%20A%C3%A9reo)&source=&data=");
            }
        }
    }
}
