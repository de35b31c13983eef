/*
 * Shows a modal form for a shipment recipient's name, email, phone and street details, prefilled
 * from static App fields, with read-only labels for city, colonia and postal code. Each entry has
 * a label stack that appears when the entry gains focus and hides again on blur only if the entry
 * is still empty. Saving checks name, phone, street and exterior number in that order and stops at
 * the first failure with an alert that moves focus back to that entry. A passing save copies the
 * entries into both the passed recipient object and the App fields, marks capture "Completo" and
 * closes the modal.
 */
using dorvira.Clases;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuiaDatosDestinatario : ContentPage
    {
        /// <summary>
        /// Recipient passed in by the caller; only a successful save writes to it.
        /// </summary>
        PreGuiaDestinatario oDestinatario;

        public SolicitudGuiaDatosDestinatario(object objDestinatario)
        {
            InitializeComponent();

            // The argument must be a PreGuiaDestinatario, otherwise this cast throws.
            oDestinatario = (PreGuiaDestinatario)objDestinatario;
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

            // Prefilling from App means that after a save, reopening the page shows the last saved
            // values. City, colonia and postal code are only displayed and are never written back.
            Entry_Nombre.Text = App.Destinatario_Nombre;
            Entry_Email.Text = App.Destinatario_Email;
            Entry_Telefono.Text = App.Destinatario_Telefono;
            Entry_Calle.Text = App.Destinatario_Calle;
            Entry_NoExt.Text = App.Destinatario_NoExt;
            Entry_NoInt.Text = App.Destinatario_NoInt;
            lblCiudad.Text = App.Destinatario_Ciudad;
            lblColonia.Text = App.Destinatario_Colonia;
            lblCP.Text = App.Destinatario_CP;

            // Must run after the prefill so each label reflects the text just loaded.
            mostrarEtiquetas();
        }

        /// <summary>
        /// Only ever shows labels and never hides them. Whitespace such as " " counts as text, so
        /// its label is shown.
        /// </summary>
        void mostrarEtiquetas()
        {
            if (Entry_Nombre.Text != null && Entry_Nombre.Text != "")
            {
                stDestinatarioNombre.IsVisible = true;
            }

            if (Entry_Email.Text != null && Entry_Email.Text != "")
            {
                stDestinatarioEmail.IsVisible = true;
            }

            if (Entry_Telefono.Text != null && Entry_Telefono.Text != "")
            {
                stDestinatarioTelefono.IsVisible = true;
            }

            if (Entry_Calle.Text != null && Entry_Calle.Text != "")
            {
                stDestinatarioCalle.IsVisible = true;
            }

            if (Entry_NoExt.Text != null && Entry_NoExt.Text != "")
            {
                stDestinatarioNoExt.IsVisible = true;
            }

            if (Entry_NoInt.Text != null && Entry_NoInt.Text != "")
            {
                stDestinatarioNoInt.IsVisible = true;
            }
        }

        /// <summary>
        /// Keeps the label visible while the user types, even before any text exists.
        /// </summary>
        void Entry_Nombre_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioNombre.IsVisible = true;
        }

        /// <summary>
        /// Hides the label only for null or empty text; a field holding " " keeps its label.
        /// </summary>
        void Entry_Nombre_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_Nombre.Text == null || Entry_Nombre.Text == "")
            {
                stDestinatarioNombre.IsVisible = false;
            }
        }

        /// <summary>
        /// The email entry follows the same show-on-focus, hide-when-empty rule, but email is never
        /// checked on save.
        /// </summary>
        void Entry_Email_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioEmail.IsVisible = true;
        }

        void Entry_Email_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_Email.Text == null || Entry_Email.Text == "")
            {
                stDestinatarioEmail.IsVisible = false;
            }
        }

        void Entry_Telefono_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioTelefono.IsVisible = true;
        }

        /// <summary>
        /// The label stays once any character, even a non-digit, is typed; format is checked only
        /// on save.
        /// </summary>
        void Entry_Telefono_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_Telefono.Text == null || Entry_Telefono.Text == "")
            {
                stDestinatarioTelefono.IsVisible = false;
            }
        }

        void Entry_Calle_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioCalle.IsVisible = true;
        }

        void Entry_Calle_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_Calle.Text == null || Entry_Calle.Text == "")
            {
                stDestinatarioCalle.IsVisible = false;
            }
        }

        void Entry_NoExt_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioNoExt.IsVisible = true;
        }

        void Entry_NoExt_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_NoExt.Text == null || Entry_NoExt.Text == "")
            {
                stDestinatarioNoExt.IsVisible = false;
            }
        }

        /// <summary>
        /// The interior number uses the same label rule and is optional: save neither requires nor
        /// checks it.
        /// </summary>
        void Entry_NoInt_Focused(object sender, FocusEventArgs e)
        {
            stDestinatarioNoInt.IsVisible = true;
        }

        void Entry_NoInt_UnFocused(object sender, FocusEventArgs e)
        {
            if (Entry_NoInt.Text == null || Entry_NoInt.Text == "")
            {
                stDestinatarioNoInt.IsVisible = false;
            }
        }

        /// <summary>
        /// Validation runs in a fixed order and returns at the first failure, so only one alert
        /// appears per tap.
        /// </summary>
        async void btnGuardar_Clicked(object sender, EventArgs e)
        {
            Boolean Validacion = false;
            string mensaje = "";

            // The null check must come first, because calling Trim on a null Text would throw.
            if (Entry_Nombre.Text == null)
            {
                mensaje = "Favor de Capturar el nombre del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Nombre.Focus();
                return;
            }

            // Whitespace-only input is rejected here, yet a valid value is later saved untrimmed,
            // e.g. " Ana " is stored with its spaces.
            if (Entry_Nombre.Text.Trim() == "")
            {
                mensaje = "Favor de Capturar el nombre del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Nombre.Focus();
                return;
            }

            Validacion = true;

            if (Entry_Telefono.Text == null)
            {
                mensaje = "Favor de Capturar el telefono del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }

            if (Entry_Telefono.Text.Trim() == "")
            {
                mensaje = "Favor de Capturar el telefono del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }

            // Exactly ten digits: shorter numbers and text with spaces or symbols are rejected.
            if (!System.Text.RegularExpressions.Regex.IsMatch(Entry_Telefono.Text, "^[0-9]{10}$"))
            {
                // The regex runs on the untrimmed text, so "5512345678 " with a trailing space
                // fails while "5512345678" passes.
                mensaje = "Favor de Capturar el número del telefono a 10 digitos del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Telefono.Focus();
                return;
            }

            Validacion = true;

            // The street gets the same null-then-blank check as the name.
            if (Entry_Calle.Text == null)
            {
                mensaje = "Favor de Capturar la calle del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Calle.Focus();
                return;
            }

            if (Entry_Calle.Text.Trim() == "")
            {
                mensaje = "Favor de Capturar la calle del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_Calle.Focus();
                return;
            }

            Validacion = true;

            // The exterior number is required, while the interior number may stay empty.
            if (Entry_NoExt.Text == null)
            {
                mensaje = "Favor de Capturar el número exterior del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_NoExt.Focus();
                return;
            }

            if (Entry_NoExt.Text.Trim() == "")
            {
                mensaje = "Favor de Capturar el número exterior del Destinatario.";
                Validacion = false;
                await DisplayAlert("Validación", mensaje, "Aceptar");
                Entry_NoExt.Focus();
                return;
            }

            Validacion = true;

            if (Validacion)
            {
                // Email and interior number may be null or empty here; they are copied as they
                // are.
                oDestinatario.Telefono = Entry_Telefono.Text;
                oDestinatario.Nombre = Entry_Nombre.Text;
                oDestinatario.Calle = Entry_Calle.Text;
                oDestinatario.No_Interior = Entry_NoInt.Text;
                oDestinatario.No_Exterior = Entry_NoExt.Text;
                oDestinatario.Email = Entry_Email.Text;
                oDestinatario.EstatusCaptura = "Completo";
                // The same values go to the App fields, so the next time this page opens it is
                // prefilled from them.
                App.Destinatario_Telefono = Entry_Telefono.Text;
                App.Destinatario_Email = Entry_Email.Text;
                App.Destinatario_Calle = Entry_Calle.Text;
                App.Destinatario_NoExt = Entry_NoExt.Text;
                App.Destinatario_NoInt = Entry_NoInt.Text;
                App.Destinatario_Nombre = Entry_Nombre.Text;
                // Both the object and App carry the "Completo" status so other screens can tell
                // capture is finished.
                App.Destinatario_EstadoCaptura = "Completo";
                // Closing the modal returns to the page that pushed it, which can read the updated
                // recipient.
                await Navigation.PopModalAsync();
            }
            else
            {
                App.Destinatario_EstadoCaptura = "Pendiente";
                await DisplayAlert("Faltan Datos Obligatorios", mensaje, "Aceptar");
            }
        }

        async void btnRegresar_Clicked(object sender, EventArgs e)
        {
            // Leaves without validating or saving: edits in the entries are dropped, and the App
            // fields and recipient keep their old values.
            await Navigation.PopModalAsync();
        }
    }
}
