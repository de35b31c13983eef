/*
 * Shows an address in a popup web view 450 units high, with a download button and a back button.
 * The download button appears only when bDescarga is true, and it hands urlDescarga to the system
 * launcher. The back button and a tap outside the popup both go through OnBackgroundClicked, which
 * pops the popup.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace dorvira.Pantallas
{
    /// <summary>
    /// Popup that shows a web address (a PDF or page) and, when asked, a button that opens its
    /// download address.
    /// </summary>
    public class WebViewPagePop : PopupPage
    {
        WebView webView;
        Button btnDescargar;
        Button btnSalir;
        string urlDescarga;

        public WebViewPagePop(string url, bool bDescarga, string urlDescarga)
        {
            this.urlDescarga = urlDescarga;
            webView = new WebView { Source = url, HeightRequest = 450 };
            btnDescargar = new Button { Text = "Descargar", IsVisible = bDescarga };
            btnSalir = new Button { Text = "Regresar", ImageSource = "icon_regresar" };
            btnDescargar.Clicked += BtnDescargar_Clicked;
            btnSalir.Clicked += BtnSalir_Clicked;

            var botones = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            botones.Children.Add(btnDescargar);
            botones.Children.Add(btnSalir);
            var contenido = new StackLayout { Margin = 12, BackgroundColor = Color.White };
            contenido.Children.Add(webView);
            contenido.Children.Add(botones);
            Content = contenido;
        }

        private async void BtnDescargar_Clicked(object sender, EventArgs e)
        {
            // The address opens outside the app, in whatever the system picks for it.
            await Launcher.OpenAsync(urlDescarga);
        }

        private void BtnSalir_Clicked(object sender, EventArgs e)
        {
            // Reuses the background handler, so both ways of leaving close the popup the same way.
            OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked()
        {
            // Not awaited, so the method returns while the closing animation runs.
            Navigation.PopPopupAsync(true);
            // Returning false stops the popup library from closing the page a second time, since
            // the line above already pops it.
            return false;
        }
    }
}
