using dorvira.Clases;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuiaDatosRemitente : ContentPage
    {

        /// <summary>
        /// Receives the form's sender data; filled only after every required field passes
        /// validation in btnGuardar_Clicked.
        /// </summary>
        PreGuiaRemitente oRemitente;

        /// <summary>
        /// objRemitente must be a PreGuiaRemitente; any other type throws InvalidCastException
        /// here, before the page is usable.
        /// </summary>
        public SolicitudGuiaDatosRemitente(object objRemitente)
        {
			InitializeComponent();

            oRemitente = (PreGuiaRemitente)objRemitente;


            Entry_Nombre.Focused += Entry_Nombre_Focused;
            Entry_Nombre.Unfocused += Entry_Nombre_UnFocused;

            Entry_Email.Focused += Entry_Email_Focused;
            Entry_Email.Unfocused += Entry_Email_UnFocused;

            Entry_Telefono.Focused += Entry_Telefono_Focused;
            Entry_Telefono.Unfocused += Entry_Telefono_UnFocused;

            Entry_Calle.Focused += Entry_Calle_Focused;
            Entry_Calle.Unfocused += Entry_Calle_UnFocused;

            Entry_NoExt.Focused += Entry_NoExt_Focused;
            Entry_NoExt.Unfocused += Entry_NoExt_UnFocused;

            Entry_NoInt.Focused += Entry_NoInt_Focused;
            Entry_NoInt.Unfocused += Entry_NoInt_UnFocused;


            btnGuardar.Clicked += btnGuardar_Clicked;
            btnRegresar.Clicked += btnRegresar_Clicked;

            // The fields are filled from the App values saved by an earlier save, so reopening the
            // screen shows the last saved data rather than what the passed object holds.
            Entry_Nombre.Text = App.Remitente_Nombre;
            Entry_Email.Text = App.Remitente_Email;
            Entry_Telefono.Text = App.Remitente_Telefono;
            Entry_Calle.Text = App.Remitente_Calle;
            Entry_NoExt.Text = App.Remitente_NoExt;
            Entry_NoInt.Text = App.Remitente_NoInt;

            // Neighbourhood, postcode and city are shown as labels only; this screen never edits
            // or saves them.
            lblCiudad.Text = App.Remitente_Ciudad;
            lblColonia.Text = App.Remitente_Colonia;
            lblCP.Text = App.Remitente_CP;

            // Must run after the entries are filled: a caption above a field appears only when
            // that field already holds text.
            mostrarEtiquetas();
        }

        /// <summary>
        /// Shows the caption above each entry that holds text, since a filled entry no longer shows
        /// its placeholder. Colonia, CP and Ciudad captions are always visible in the XAML and are
        /// not handled here.
        /// </summary>
        void mostrarEtiquetas()
        {
            if (Entry_Nombre.Text != null && Entry_Nombre.Text != "")
            {
                stRemitenteNombre.IsVisible = true;
            }

            if (Entry_Email.Text != null && Entry_Email.Text != "")
            {
                stRemitenteEmail.IsVisible = true;
            }

            if (Entry_Telefono.Text != null && Entry_Telefono.Text != "")
            {
                stRemitenteTelefono.IsVisible = true;
            }

            if (Entry_Calle.Text != null && Entry_Calle.Text != "")
            {
                stRemitenteCalle.IsVisible = true;
            }

            if (Entry_NoExt.Text != null && Entry_NoExt.Text != "")
            {
                stRemitenteNoExt.IsVisible = true;
            }

            if (Entry_NoInt.Text != null && Entry_NoInt.Text != "")
            {
                stRemitenteNoInt.IsVisible = true;
            }
        }


        /// <summary>
        /// Each Focused/UnFocused pair shows the caption while the entry has focus and hides it
        /// again on leaving only if the entry is still empty, so a filled field keeps its caption.
        /// </summary>
        void Entry_Nombre_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteNombre.IsVisible = true;
        }

        void Entry_Nombre_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_Nombre.Text == null || Entry_Nombre.Text == "")
            {
                stRemitenteNombre.IsVisible = false;
            }
        }

        void Entry_Email_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteEmail.IsVisible = true;
        }

        void Entry_Email_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_Email.Text == null || Entry_Email.Text == "")
            {
                stRemitenteEmail.IsVisible = false;
            }
        }

        void Entry_Telefono_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteTelefono.IsVisible = true;
        }

        void Entry_Telefono_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_Telefono.Text == null || Entry_Telefono.Text == "")
            {
                stRemitenteTelefono.IsVisible = false;
            }
        }

        void Entry_Calle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteCalle.IsVisible = true;
        }

        void Entry_Calle_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_Calle.Text == null || Entry_Calle.Text == "")
            {
                stRemitenteCalle.IsVisible = false;
            }
        }

        void Entry_NoExt_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteNoExt.IsVisible = true;
        }

        void Entry_NoExt_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_NoExt.Text == null || Entry_NoExt.Text == "")
            {
                stRemitenteNoExt.IsVisible = false;
            }
        }

        void Entry_NoInt_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            stRemitenteNoInt.IsVisible = true;
        }

        void Entry_NoInt_UnFocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Entry_NoInt.Text == null || Entry_NoInt.Text == "")
            {
                stRemitenteNoInt.IsVisible = false;
            }
        }

        /*Método que se ejecuta cuando se presiona el botón GuardarClicked
             * y realizan las  validaciones correspondientes para guardar
             * los datos capturados del Remitente */
        async void btnGuardar_Clicked(object sender, EventArgs e)
        {
            // Each failed check below returns early, so Continua is true whenever execution
            // reaches the save block and the else branch there does not run.
            Boolean Continua = false;
            string Mensaje = "";




            /*Si nombre de remitente NO está capturado indica mensaje de accion invalida, enfoca el control
             * de captura Nombredel Remitente y la aplicación regresa sin ejecutar las siguientes instrucciones.*/
            if (Entry_Nombre.Text == null)
            {
                Mensaje = "Favor de Capturar el nombre del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Nombre.Focus();
                return;
            }
            // Trim catches a value made only of spaces, e.g. "   ", which the null check above
            // lets through.
            if (Entry_Nombre.Text.Trim() == "")
            {
                Mensaje = "Favor de Capturar el nombre del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Nombre.Focus();
                return;
            }
            else
            {//En caso contrario indicamos que Continuar es verdadero
                Continua = true;
            }

            /*Si Telefono de remitente NO está capturado indica mensaje de accion invalida, enfoca el control
            * de captura Telefono del Remitente  y la aplicación regresa sin ejecutar las siguientes instrucciones.*/
            if (Entry_Telefono.Text == null)
            {
                Mensaje = "Favor de Capturar el telefono del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }
            if (Entry_Telefono.Text.Trim() == "")
            {
                Mensaje = "Favor de Capturar el telefono del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }
            // Exactly ten digits: shorter numbers such as "55123" and text with spaces or letters
            // are rejected.
            if (!System.Text.RegularExpressions.Regex.IsMatch(Entry_Telefono.Text, "^[0-9]{10}$"))
            {
                Mensaje = "Favor de Capturar el número del telefono a 10 digitos del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }
            else
            {//En caso contrario indicamos que Continuar es verdadero
                Continua = true;
            }

            /*Si Calle de remitente NO está capturada indica mensaje de accion invalida, enfoca el control
             * de captura Calle del Remitente  y la aplicación regresa sin ejecutar las siguientes instrucciones.*/
            if (Entry_Calle.Text == null)
            {
                Mensaje = "Favor de Capturar la calle del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Calle.Focus();
                return;
            }
            if (Entry_Calle.Text.Trim() == "")
            {
                Mensaje = "Favor de Capturar la calle del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_Calle.Focus();
                return;
            }
            else
            {//En caso contrario indicamos que Continuar es verdadero
                Continua = true;
            }

            /*Si Número exterior de remitente NO está capturado indica mensaje de accion invalida, enfoca el control
             * de captura Número exterior del Remitente  y la aplicación regresa sin ejecutar las siguientes instrucciones.*/
            if (Entry_NoExt.Text == null)
            {
                Mensaje = "Favor de Capturar el número exterior del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_NoExt.Focus();
                return;
            }
            if (Entry_NoExt.Text.Trim() == "")
            {
                Mensaje = "Favor de Capturar el número exterior del Remitente.";
                Continua = false;
                await DisplayAlert("Validación", Mensaje, "Aceptar");
                Entry_NoExt.Focus();
                return;
            }
            else
            {//En caso contrario indicamos que Continuar es verdadero
                Continua = true;
            }

            // Email and interior number are optional and are saved as they are, possibly null or
            // empty.
            if (Continua)
            {

                // The values are written untrimmed, so leading or trailing spaces that passed the
                // Trim checks are kept.
                oRemitente.Telefono = Entry_Telefono.Text;
                oRemitente.Nombre = Entry_Nombre.Text;
                oRemitente.Calle = Entry_Calle.Text;
                oRemitente.No_Interior = Entry_NoInt.Text;
                oRemitente.No_Exterior = Entry_NoExt.Text;
                oRemitente.Email = Entry_Email.Text;
                oRemitente.EstatusCaptura = "Completo";

                // The same values are copied into App so the next opening of this screen, and
                // other screens that read them, start from them.
                App.Remitente_Telefono = Entry_Telefono.Text;
                App.Remitente_Nombre = Entry_Nombre.Text;
                App.Remitente_NoInt = Entry_NoInt.Text;
                App.Remitente_NoExt = Entry_NoExt.Text;
                App.Remitente_Calle = Entry_Calle.Text;
                App.Remitente_Email = Entry_Email.Text;
                App.Remitente_EstadoCaptura = "Completo";


                // Closing comes last so both the passed object and App hold the data before the
                // previous screen resumes.
                await Navigation.PopModalAsync();
            }
            else
            {
                App.Remitente_EstadoCaptura = "Pendiente";
                await DisplayAlert("Faltan Datos Obligatorios", Mensaje, "Aceptar");
            }

        }


        /*Método que se ejecuta cuando se presiona el botón btnRegresar
              * y  cierra la pantalla para ir a pantalla anterior.*/
        async void btnRegresar_Clicked(object sender, EventArgs e)
        {
            //Cierra la pantalla actual
            await Navigation.PopModalAsync();
        }
    }
}
