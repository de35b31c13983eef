/*
 * Popup page where both the close button and a background tap dismiss it by popping the top popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServicioPallet : PopupPage
	{
		public ServicioPallet ()
		{
			InitializeComponent ();
		}
        public void btnCerrar_clicked(object sender, EventArgs e)
        {
            OnBackgroundClicked();
        }
        protected override bool OnBackgroundClicked()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            // Returning false stops the library from closing the page a second time, since
            // PopAsync above already removed it.
            return false;
        }
    }
}
