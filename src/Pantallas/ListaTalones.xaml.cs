/*
 * Lists up to 15 stored shipment records from a local SQLite file, newest FechaEmbarque first, and
 * lets the user delete one or open its tracking detail. OnAppearing rereads and rebinds the list
 * each time the page shows, and a delete calls it again to refresh. Selecting a row runs the
 * DetalleTalon lookup on a background task, checks the reply, then either shows an alert or pushes
 * DetalleRastreo built from the first response entry. LoginRastreo turns the busy indicators on
 * and off around that lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using dorvira.Clases;
using SQLite;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaTalones : ContentPage
    {
        /// <summary>
        /// Set inside the background task in LoadRastreo and read after the await, so navigation
        /// uses the reply from the latest lookup.
        /// </summary>
        Talon oTalon;
        SQLiteAsyncConnection _conn;
        IEnumerable<tListaTalon> ResultadoDelete;
        IEnumerable<tListaTalon> ResultadoSelect;

        public ListaTalones()
        {
            InitializeComponent();
            _conn = DependencyService.Get<ISQLiteDB>().GetConnection();
        }

        protected override void OnAppearing()
        {
            // Same file path as in OnImageEliminar, so the list and the delete act on the same
            // database.
            string dbp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
            // Disposed when the method returns. The list is read here, so the connection does not
            // need to stay open afterwards.
            using var db = new SQLiteConnection(dbp, storeDateTimeAsTicks: true);
            // SELECT_ALL returns null when the query fails, so the list is bound to null instead
            // of the page throwing.
            ResultadoSelect = SELECT_ALL(db);
            this.ListaUsuarios.ItemsSource = ResultadoSelect;
            // Hides the busy indicators whenever the page shows, including when the user comes
            // back from the detail page.
            LoginRastreo(false);
            base.OnAppearing();
        }

        async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            var registro = (tListaTalon)e.SelectedItem;
            // A cleared selection raises this with a null item.
            if (registro == null) return;
            var talonSeleccionado = registro.Talon.ToString();

            try
            {
                await LoadRastreo(talonSeleccionado);
            }
            catch (System.Exception)
            {
                // The indicators are reset here because an exception skips the reset at the end of
                // LoadRastreo.
                LoginRastreo(false);
                await DisplayAlert("Validación", "Ocurrio un problema con el servicio!!", "aceptar");
            }
        }

        private async void OnImageEliminar(object sender, EventArgs e)
        {
            var respuesta = await DisplayAlert("Eliminar talón", "¿Realmente deseas eliminar el talón?", "Si", "No");

            if (respuesta == true)
            {
                var img = (FFImageLoading.Forms.CachedImage)sender;
                // The image source carries the talon number. Its text has a "File: " prefix, which
                // is stripped, so "File: 12345" becomes "12345".
                var numTalon = img.Source.ToString().Replace("File: ", "");
                string dbp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
                using var db = new SQLiteConnection(dbp, storeDateTimeAsTicks: true);
                // The returned sequence holds no rows. What matters is that the matching rows are
                // removed.
                ResultadoDelete = Delete(db, numTalon);
                await DisplayAlert("Aviso", "Se eliminó el registro", "OK");
                // Calling OnAppearing directly rereads the table, so the deleted row disappears
                // from the list.
                this.OnAppearing();
            }
        }

        static IEnumerable<tListaTalon> Delete(SQLiteConnection db, string talon)
        {
            // The ? placeholder binds the number as a parameter. Every row with that Talon value
            // is removed.
            return db.Query<tListaTalon>("DELETE FROM tListaTalon WHERE Talon = ?", new Object[] { talon });
        }

        static IEnumerable<tListaTalon> SELECT_ALL(SQLiteConnection db)
        {
            try
            {
                return db.Query<tListaTalon>("SELECT * FROM tListaTalon order by FechaEmbarque desc LIMIT 15");
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        #region METODOS

        private async Task LoadRastreo(string NumTalon)
        {
            var nombreRecibio = "";
            var sErrorValidacionRastreo = "";
            // Shows the indicators before the lookup starts. They stay visible until the alert is
            // dismissed or navigation completes.
            LoginRastreo(true);

            // The lookup and all the checks run off the UI thread. The captured locals are read
            // after the await, back on the page.
            await Task.Run(async () =>
            {
                DetalleTalon oDetalleTalon = new DetalleTalon();
                oTalon = await oDetalleTalon.ObtenerInformacionTalon_Ws(NumTalon);

                // An empty string means no error. The check after the await relies on this to
                // choose between the alert and navigation.
                sErrorValidacionRastreo = "";
                // When the talon does not exist, the lookup's own error message is shown as-is.
                if (oDetalleTalon.bExisteTalon == true)
                {
                    if (oTalon != null)
                    {
                        if (oTalon.respuesta != null)
                        {
                            // An empty talon in the first entry means the number was not found.
                            if (oTalon.respuesta[0].talon != "")
                            {
                                // An empty RECIBIO is shown as "SIN ENTREGAR", meaning the
                                // shipment is not yet delivered.
                                if (oTalon.respuesta[0].detalle.item.RECIBIO == "")
                                {
                                    nombreRecibio = "SIN ENTREGAR";
                                }
                                else
                                {
                                    nombreRecibio = oTalon.respuesta[0].detalle.item.RECIBIO;
                                }
                            }
                            else
                            {
                                sErrorValidacionRastreo = "Estimado cliente el número que introdujo para la búsqueda de embarques es incorrecto. Verifique que el número sea correcto!.";

                            }
                        }
                        else
                        {
                            sErrorValidacionRastreo = "Ocurrio un problema con el servicio!!";
                        }
                    }
                    else
                    {
                        sErrorValidacionRastreo = "Ocurrio un problema con el servicio!!";
                    }
                }
                else
                {
                    sErrorValidacionRastreo = oDetalleTalon.sMensajeError;
                }
            });

            if (sErrorValidacionRastreo != "")
            {
                await DisplayAlert("Validación", sErrorValidacionRastreo, "aceptar");
            }
            else
            {
                // The state argument joins estado and sucursal with a space. For example,
                // "ENTREGADO" and "CENTRO" become "ENTREGADO CENTRO".
                await Navigation.PushAsync(new DetalleRastreo(
              oTalon.respuesta[0].talon,
              oTalon.respuesta[0].detalle.item.FECHA_DE_EMBARQUE,
              oTalon.respuesta[0].detalle.item.DESTINO,
              oTalon.respuesta[0].detalle.item.PESO,
              oTalon.respuesta[0].detalle.item.PIEZAS,
              oTalon.respuesta[0].ultimo_estado.estado + " " + oTalon.respuesta[0].ultimo_estado.sucursal,
              oTalon.respuesta[0].ultimo_estado.fecha,
              oTalon.respuesta[0].ultimo_estado.sucursal,
              nombreRecibio,
              oTalon.respuesta[0].estados,
              oTalon.respuesta[0].detalle.item.ORIGEN,
              oTalon.respuesta[0].firma,
              oTalon.respuesta[0].evidencia));
            }

            // Reached after either branch, so the indicators are always hidden once the lookup
            // finishes without throwing.
            LoginRastreo(false);
        }

        private void LoginRastreo(bool IsBusy)
        {
            // One flag sets the visibility of all three indicator elements and whether the spinner
            // runs.
            this.barLoginRastreo.IsVisible = IsBusy;
            this.FLbarLoginRastreo.IsVisible = IsBusy;
            this.ILbarLoginRastreo.IsVisible = IsBusy;
            this.ILbarLoginRastreo.IsRunning = IsBusy;
        }
        #endregion
    }
}
