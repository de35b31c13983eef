/*
 * A popup that shows one of two description labels depending on which of two radio buttons is
 * clicked, starts on the consolidated option, and closes from a close button or a background tap.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;
using Plugin.InputKit.Shared.Controls;

namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServicioCarga : Rg.Plugins.Popup.Pages.PopupPage
	{
		public ServicioCarga ()
		{
			InitializeComponent ();
            rbCargaCompleta.Clicked += rbCargaCompleta_Clicked;
            this.rbCargaConsolidada.Clicked += rbCargaConsolidada_Clicked;
            // Selects the consolidated option and shows its label before any click event fires.
            this.rbCargaConsolidada.IsChecked = true;
            this.lblCargaConsolidada.IsVisible = true;
        }

        public void btnCerrar_clicked(object sender, EventArgs e)
        {
            // Reuses the background-tap path so both ways of closing behave alike.
            this.OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked()
        {
            // Pops this popup without awaiting the task; returning false keeps the plugin from
            // also closing it.
            Navigation.PopPopupAsync(true);
            return false;
        }

        public void rbCargaCompleta_Clicked(object sender, EventArgs e)
        {
            this.lblCargaCompleta.IsVisible = true;
            this.lblCargaConsolidada.IsVisible = false;
        }

        public void rbCargaConsolidada_Clicked(object sender, EventArgs e)
        {
            this.lblCargaCompleta.IsVisible = false;
            this.lblCargaConsolidada.IsVisible = true;
        }
    }
}
