/*
 * Shows a popup that describes parcel services, with one radio option per service and labels that
 * explain the selected option. The constructor wires each radio option to its own handler and
 * starts with the national option selected. Each handler makes its own option's labels visible and
 * hides the labels of every other option, so only one description shows at a time. Closing goes
 * through OnBackgroundClicked, whether from the close button or a tap outside the popup.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicioPaqueteria : PopupPage {
        
        /// <summary>
        /// Handlers are attached in code here, so every Clicked on an option runs the matching
        /// method below.
        /// </summary>
        public ServicioPaqueteria() {
            this.InitializeComponent();
            rbEntregaDomicilio.Clicked += rbEntregaDomicilio_Clicked;
            rbPaqInter.Clicked += rbPaqInter_Clicked;
            rbPaqNacional.Clicked += rbPaqNacional_Clicked;
            rbRecoleccion.Clicked += rbRecoleccion_Clicked;
            rbServicioOcurre.Clicked += rbServicioOcurre_Clicked;
            this.rbPaqNacional.IsChecked = true;
            // The national label is shown directly instead of through rbPaqNacional_Clicked, so
            // the starting view matches the preselected option while all other labels keep their
            // XAML visibility.
            this.lblPaqNacional.IsVisible = true;
        }
        
        /// <summary>
        /// Delegates to OnBackgroundClicked so the close button and a background tap share one
        /// dismissal path.
        /// </summary>
        public void btnCerrar_clicked(object sender, System.EventArgs e)
        {
            this.OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked()
        {
            Navigation.PopPopupAsync(true);
            // The popup has already been popped above; returning false keeps the plugin from
            // closing it a second time.
            return false;
        }
        
        public void rbEntregaDomicilio_Clicked(object sender, System.EventArgs e)
        {
            this.lblEntregaDomicilio.IsVisible = true;
            this.lblPaqIntCorreo.IsVisible = false;
            this.lblPaqInter.IsVisible = false;
            this.lblPaqInterEje.IsVisible = false;
            this.lblPaqInterExt.IsVisible = false;
            this.lblPaqIntNumero.IsVisible = false;
            this.lblPaqNacional.IsVisible = false;
            this.lblRecoleccion.IsVisible = false;
            this.lblServicioOcurre.IsVisible = false;
        }
        
        /// <summary>
        /// The international option is the only one that shows several labels: its main text plus
        /// the email, number, axis and extension labels.
        /// </summary>
        public void rbPaqInter_Clicked(object sender, System.EventArgs e)
        {
            this.lblEntregaDomicilio.IsVisible = false;
            this.lblPaqIntCorreo.IsVisible = true;
            this.lblPaqInter.IsVisible = true;
            this.lblPaqInterEje.IsVisible = true;
            this.lblPaqInterExt.IsVisible = true;
            this.lblPaqIntNumero.IsVisible = true;
            this.lblPaqNacional.IsVisible = false;
            this.lblRecoleccion.IsVisible = false;
            this.lblServicioOcurre.IsVisible = false;
        }
        
        public void rbPaqNacional_Clicked(object sender, System.EventArgs e)
        {
            this.lblEntregaDomicilio.IsVisible = false;
            this.lblPaqIntCorreo.IsVisible = false;
            this.lblPaqInter.IsVisible = false;
            this.lblPaqInterEje.IsVisible = false;
            this.lblPaqInterExt.IsVisible = false;
            this.lblPaqIntNumero.IsVisible = false;
            this.lblPaqNacional.IsVisible = true;
            this.lblRecoleccion.IsVisible = false;
            this.lblServicioOcurre.IsVisible = false;
        }
        
        public void rbRecoleccion_Clicked(object sender, System.EventArgs e)
        {
            this.lblEntregaDomicilio.IsVisible = false;
            this.lblPaqIntCorreo.IsVisible = false;
            this.lblPaqInter.IsVisible = false;
            this.lblPaqInterEje.IsVisible = false;
            this.lblPaqInterExt.IsVisible = false;
            this.lblPaqIntNumero.IsVisible = false;
            this.lblPaqNacional.IsVisible = false;
            this.lblRecoleccion.IsVisible = true;
            this.lblServicioOcurre.IsVisible = false;
        }
        
        public void rbServicioOcurre_Clicked(object sender, System.EventArgs e)
        {
            this.lblEntregaDomicilio.IsVisible = false;
            this.lblPaqIntCorreo.IsVisible = false;
            this.lblPaqInter.IsVisible = false;
            this.lblPaqInterEje.IsVisible = false;
            this.lblPaqInterExt.IsVisible = false;
            this.lblPaqIntNumero.IsVisible = false;
            this.lblPaqNacional.IsVisible = false;
            this.lblRecoleccion.IsVisible = false;
            this.lblServicioOcurre.IsVisible = true;
        }
    }
}
