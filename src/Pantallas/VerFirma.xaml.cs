/*
 * Shows a signature image in a popup with a title and a talon label, and lets the user open a
 * download link or close the popup. Both constructors wire the same two buttons and fill the same
 * labels; they differ only in where the image and the link come from. The save button hands the
 * stored link to the system launcher, while exit and background taps pop the popup.
 */
using dorvira.Clases;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerFirma : PopupPage
    {
        /// <summary>
        /// Link opened by the save button; set once by whichever constructor runs.
        /// </summary>
        string url;
        public VerFirma(Firma firma, string talon, string titulo)
        {
            InitializeComponent();
            btnSalir.Clicked += BtnSalir_Clicked;
            btnGuardar.Clicked += BtnGuardar_Clicked;
            lblTitulo.Text = titulo;
            lblnomTalon.Text = talon;
            // Takes only the first entry of each list, so firma.firma and both lists must be
            // non-null and non-empty or the constructor throws.
            imgFirma.Source = firma.firma.url[0];
            url = firma.firma.download[0];
        }
        public VerFirma(string foto, string talon, string titulo,string urldes)
        {
            InitializeComponent();
            btnSalir.Clicked += BtnSalir_Clicked;
            btnGuardar.Clicked += BtnGuardar_Clicked;
            lblTitulo.Text = titulo;
            lblnomTalon.Text = talon;
            // Strips a "Uri: " prefix so the remaining text can serve as the image source.
            imgFirma.Source = foto.Replace("Uri: ","");
            url = urldes;
        }

        private async void BtnGuardar_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Launcher.OpenAsync(url);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
            
        }

        private void BtnSalir_Clicked(object sender, EventArgs e)
        {
            // Exit goes through the same override as a background tap, so both close the popup the
            // same way.
            OnBackgroundClicked();
            
        }

        protected override bool OnBackgroundClicked()
        {
            Navigation.PopPopupAsync(true);
            return false;
        }
    }
}
