/*
 * Shows a popup whose option buttons each reveal their own group of labels and hide every other
 * label, so one option's text is on screen at a time. The constructor attaches the click handlers
 * and starts with the first option selected. Each handler assigns the visibility of all sixteen
 * labels outright, so the result never depends on which option was shown before. Both the close
 * button and a tap on the background close the popup through the same method.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioDigital : PopupPage
    {
        public ServicioDigital()
        {
            InitializeComponent();

            // The handlers are attached here in code, after InitializeComponent has created the
            // buttons they hang on.
            rbApps.Clicked += rbApps_Clicked;
            rbAvisosMail.Clicked += rbAvisosMail_Clicked;
            rbEvidenciasEntrega.Clicked += rbEvidenciasEntrega_Clicked;
            rbRastreoSatelital.Clicked += rbRastreoSatelital_Clicked;
            rbRastreoTelefono.Clicked += rbRastreoTelefono_Clicked;

            // Only lblApps is made visible here; every other label keeps whatever visibility the
            // XAML gives it until an option is clicked.
            rbApps.IsChecked = true;
            lblApps.IsVisible = true;
        }
        #region Cerrar
        /// <summary>
        /// Reuses the background handler so both ways of closing the popup behave the same.
        /// </summary>
        public void btnCerrar_clicked(object sender, EventArgs e)
        {
            OnBackgroundClicked();
        }

        // Metodo para indicar que la ventana se cierra al tocar fondo
        protected override bool OnBackgroundClicked()
        {
            // The popup is removed here directly, without awaiting the pop.
            Navigation.PopPopupAsync();
            // Returning false tells the popup base class not to close the page itself, because it
            // was already popped on the line above.
            return false;
        }
        #endregion

        #region Apps
        /// <summary>
        /// Shows only the apps text. Every handler sets all sixteen labels, so a new label has to
        /// be added to each handler, or it can stay visible after switching options.
        /// </summary>
        public void rbApps_Clicked(object sender, EventArgs e)
        {
            lblApps.IsVisible = true;
            lblAvisosMail.IsVisible = false;
            lblEvidenciasCorreo.IsVisible = false;
            lblEvidenciasEntrega.IsVisible = false;
            lblNumCelaya.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblRastreoTelefono.IsVisible = false;
            lblTelCelaya.IsVisible = false;
            lblTelCDMX.IsVisible = false;
            lblTelGuadalajara.IsVisible = false;
            lblTelMonterrey.IsVisible = false;
            lblTelNac.IsVisible = false;
            lblNumCDMX.IsVisible = false;
            lblNumGuadalajara.IsVisible = false;
            lblNumMonterrey.IsVisible = false;
            lblNumNac.IsVisible = false;
        }
        #endregion

        #region Avisos Mail
        /// <summary>
        /// Shows only the mail-notice label and hides the other fifteen.
        /// </summary>
        public void rbAvisosMail_Clicked(object sender, EventArgs e)
        {
            lblApps.IsVisible = false;
            lblAvisosMail.IsVisible = true;
            lblEvidenciasCorreo.IsVisible = false;
            lblEvidenciasEntrega.IsVisible = false;
            lblNumCelaya.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblRastreoTelefono.IsVisible = false;
            lblTelCelaya.IsVisible = false;
            lblTelCDMX.IsVisible = false;
            lblTelGuadalajara.IsVisible = false;
            lblTelMonterrey.IsVisible = false;
            lblTelNac.IsVisible = false;
            lblNumCDMX.IsVisible = false;
            lblNumGuadalajara.IsVisible = false;
            lblNumMonterrey.IsVisible = false;
            lblNumNac.IsVisible = false;
        }
        #endregion

        #region Evidencias Entrega
        /// <summary>
        /// This option shows two labels, the delivery-evidence label and the email-evidence label,
        /// and hides the other fourteen.
        /// </summary>
        public void rbEvidenciasEntrega_Clicked(object sender, EventArgs e)
        {
            lblApps.IsVisible = false;
            lblAvisosMail.IsVisible = false;
            lblEvidenciasCorreo.IsVisible = true;
            lblEvidenciasEntrega.IsVisible = true;
            lblNumCelaya.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblRastreoTelefono.IsVisible = false;
            lblTelCelaya.IsVisible = false;
            lblTelCDMX.IsVisible = false;
            lblTelGuadalajara.IsVisible = false;
            lblTelMonterrey.IsVisible = false;
            lblTelNac.IsVisible = false;
            lblNumCDMX.IsVisible = false;
            lblNumGuadalajara.IsVisible = false;
            lblNumMonterrey.IsVisible = false;
            lblNumNac.IsVisible = false;
        }
        #endregion

        #region Rastreo Satelital
        /// <summary>
        /// Shows only the satellite-tracking label and hides the other fifteen.
        /// </summary>
        public void rbRastreoSatelital_Clicked(object sender, EventArgs e)
        {
            lblApps.IsVisible = false;
            lblAvisosMail.IsVisible = false;
            lblEvidenciasCorreo.IsVisible = false;
            lblEvidenciasEntrega.IsVisible = false;
            lblNumCelaya.IsVisible = false;
            lblRastreoSatelital.IsVisible = true;
            lblRastreoTelefono.IsVisible = false;
            lblTelCelaya.IsVisible = false;
            lblTelCDMX.IsVisible = false;
            lblTelGuadalajara.IsVisible = false;
            lblTelMonterrey.IsVisible = false;
            lblTelNac.IsVisible = false;
            lblNumCDMX.IsVisible = false;
            lblNumGuadalajara.IsVisible = false;
            lblNumMonterrey.IsVisible = false;
            lblNumNac.IsVisible = false;
        }
        #endregion

        #region Rastreo Telefono
        /// <summary>
        /// Shows the largest group: the phone-tracking label plus the phone and number labels for
        /// Celaya, CDMX, Guadalajara, Monterrey and national, eleven labels in all, while the apps,
        /// mail, evidence and satellite labels are hidden.
        /// </summary>
        public void rbRastreoTelefono_Clicked(object sender, EventArgs e)
        {
            lblApps.IsVisible = false;
            lblAvisosMail.IsVisible = false;
            lblEvidenciasCorreo.IsVisible = false;
            lblEvidenciasEntrega.IsVisible = false;
            lblRastreoSatelital.IsVisible = false;
            lblNumCelaya.IsVisible = true;
            lblRastreoTelefono.IsVisible = true;
            lblTelCelaya.IsVisible = true;
            lblTelCDMX.IsVisible = true;
            lblTelGuadalajara.IsVisible = true;
            lblTelMonterrey.IsVisible = true;
            lblTelNac.IsVisible = true;
            lblNumCDMX.IsVisible = true;
            lblNumGuadalajara.IsVisible = true;
            lblNumMonterrey.IsVisible = true;
            lblNumNac.IsVisible = true;
        }
        #endregion
    }
}
