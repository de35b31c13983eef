/*
 * Popup page that closes when its close button or the background is tapped, and opens a WhatsApp
 * chat with a fixed number and greeting, switching to a web chat link if the direct open throws.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioInternacional : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ServicioInternacional()
        {
            InitializeComponent();
        }

        public void btnCerrar_clicked(object sender, EventArgs e)
        {
            // The close button goes through the background-tap override, so both ways of closing
            // pop the popup the same way.
            OnBackgroundClicked();
        }
        protected override bool OnBackgroundClicked()
        {
            Navigation.PopPopupAsync();
            // Returning false keeps the plugin from closing the page itself, because it was
            // already popped above.
            return false;
        }

        public void OnImageNameWhats(System.Object sender, System.EventArgs args)
        {
            try

            {
                Xamarin.Forms.OpenWhatsApp.Chat.Open("+525550000000", "¡Hola Zalroto! (Carga Aérea Internacional)");

            }
            catch (Exception e)
            {
                // This is the fallback when the direct chat open throws: the launcher opens a web
                // URL that carries the greeting in URL-encoded form.
                Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://api.whatsapp.com/send?phone=5215550000000&text=%C2%A1Hola%20Zalroto%21%20(Carga%20A%C3%A9rea%20Internacional)&source=&data="));
                
            }

        }
    }
}
