/*
 * Shows a popup that lists the given states for a talon number; the exit button and a background
 * tap both close it through the same handler.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistorialRastreo : PopupPage
	{
		
		public HistorialRastreo (string NumTalon, dorvira.Clases.Estados olstUltsEstados)
		{
			try {
			this.InitializeComponent ();
			} catch (Exception) {
			}
			lblUltmosEmbarques.ItemsSource = olstUltsEstados.item;
			lblnomTalon.Text = NumTalon; 
			btnSalir.Clicked += btnSalir_Clicked;
			
		}
/// <summary>
///     Cierra ventana modal y regresa a la ventana anterior.
/// </summary>

		private void btnSalir_Clicked(object sender, EventArgs e)
		{
			// The button reuses the background handler, so both ways of closing behave the same.
			OnBackgroundClicked();
		}

		protected override bool OnBackgroundClicked()
		{

			Navigation.PopPopupAsync();
			// False keeps the popup library from closing the page a second time itself.
			return false;
		}
	}
}
