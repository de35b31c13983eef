/*
 * Shows a popup where four radio buttons each reveal their own description label, so only the
 * chosen service's text is visible. The constructor wires the click handlers and starts on the
 * first option. The close button and a tap on the background both go through the same path, which
 * removes the popup from the navigation stack.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioComplementario : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ServicioComplementario()
        {
            InitializeComponent();
            rbServicioDedicado.Clicked += rbServicioDedicado_Clicked;
            rbLogisticaInversa.Clicked += rbLogisticaInversa_Clicked;
            rbRastreoSatelital.Clicked += rbRastreoSatelital_Clicked;
            rbSeguroMercancia.Clicked += rbSeguroMercancia_Clicked;
            // Checking the first option and showing its label here gives the popup a matching
            // starting selection before any click fires.
            rbServicioDedicado.IsChecked = true;
            lblServicioDedicado.IsVisible = true;
        }

        public void btnCerrar_clicked(object sender, System.EventArgs e)
        {
            // The close button reuses the background-tap path so both ways of leaving behave the
            // same.
            OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked()
        {
            // Pop Async
            this.Navigation.PopPopupAsync(true);

            // Returning false keeps the popup library from closing the page itself, since it was
            // already popped above.
            return false;
        }

        /// <summary>
        /// Each of these handlers hides the other three labels and shows its own, so exactly one
        /// description is visible after any click.
        /// </summary>
        public void rbServicioDedicado_Clicked(object sender, System.EventArgs e)
        {
            lblLogisticaInversa.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblSeguroMercancia.IsVisible = false;
            lblServicioDedicado.IsVisible = true;
        }

        public void rbLogisticaInversa_Clicked(object sender, System.EventArgs e)
        {
            lblLogisticaInversa.IsVisible = true;
            lblRastreoSatelital.IsVisible = false;
            lblSeguroMercancia.IsVisible = false;
            lblServicioDedicado.IsVisible = false;
        }

        public void rbRastreoSatelital_Clicked(object sender, System.EventArgs e)
        {
            lblLogisticaInversa.IsVisible = false;
            lblRastreoSatelital.IsVisible = true;
            lblSeguroMercancia.IsVisible = false;
            lblServicioDedicado.IsVisible = false;
        }

        public void rbSeguroMercancia_Clicked(object sender, System.EventArgs e)
        {
            lblLogisticaInversa.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblSeguroMercancia.IsVisible = true;
            lblServicioDedicado.IsVisible = false;
        }
    }
}
