/*
 * Shows the privacy-notice documents and asks the user to accept the terms. Accepting writes a
 * flag into the local SQLite table tAceptarTerminos and then opens home; declining ends the
 * process. The page also holds shipment helpers: on appearing it reads the newest stored tickets,
 * a tapped image can delete a ticket row, and LoadRastreo asks a web service about a ticket and
 * opens DetalleRastreo. Each database step opens its own synchronous connection to MySQLite.db3 in
 * the personal folder and disposes of it when the method returns.
 */
using dorvira.Clases;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminosCondiciones : ContentPage
    {
        Talon oTalon;
        private SQLiteAsyncConnection _conn;
        IEnumerable<tListaTalon> ResultadoDelete;
        IEnumerable<tListaTalon> ResultadoSelect;
        public TerminosCondiciones()
        {
            InitializeComponent();
            // The async connection is kept in a field and fetched again in btnAceptar_Clicked; the
            // database work shown here uses separate synchronous connections.
            _conn = DependencyService.Get<ISQLiteDB>().GetConnection();

            btnPrivacidadIntegral.Clicked += btnPrivacidadIntegral_Clicked;
            btnPrivacidadCorto.Clicked += btnPrivacidadCorto_Clicked;
            btnPrivacidadSimplificado.Clicked += btnPrivacidadSimplificado_Clicked;
            btnSolicitudDerechos.Clicked += btnSolicitudDerechos_Clicked;

            btnNoAceptar.Clicked += btnNoAceptar_Clicked;
            btnAceptar.Clicked += btnAceptar_Clicked;
        }

        protected override void OnAppearing()
        {
            var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
            // `using var` disposes of the connection at the end of the method. In sqlite-net the
            // second argument stores DateTime values as ticks.
            using var db = new SQLiteConnection(dbPath, true);
            // This holds null if the query threw, because SELECT_ALL turns any exception into
            // null.
            ResultadoSelect = SELECT_ALL(db);

            base.OnAppearing();
        }


        void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            // The cast expects the list to be bound to tListaTalon items.
            var talon = (tListaTalon)e.SelectedItem;
            var str = talon.Talon.ToString();

        }

        async void OnImageEliminar(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Eliminar talón", "¿Realmente deseas eliminar el talón?", "Si", "No");

            if (answer)
            {
                var image = (FFImageLoading.Forms.CachedImage)sender;
                // The image source's text form has its "File: " prefix removed, and what is left
                // is used as the Talon key for the delete.
                var sTalon = image.Source.ToString().Replace("File: ", "");
                var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
                using var db = new SQLiteConnection(dbPath, true);
                ResultadoDelete = Delete(db, sTalon);
                await DisplayAlert("Aviso", "Se eliminó el registro", "OK");
                // This calls the base implementation, not this class's override, so SELECT_ALL is
                // not run again here.
                base.OnAppearing();
            }
        }

        private static IEnumerable<tListaTalon> Delete(SQLiteConnection db, string talon)
        {
            // The ticket value is bound through the ? placeholder, not joined into the SQL text.
            return db.Query<tListaTalon>("DELETE FROM tListaTalon WHERE Talon = ?", talon);
        }

        private static IEnumerable<tListaTalon> SELECT_ALL(SQLiteConnection db)
        {
            try
            {
                // Returns at most 15 rows, newest FechaEmbarque first.
                return db.Query<tListaTalon>("SELECT * FROM tListaTalon order by FechaEmbarque desc LIMIT 15");
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async Task LoadRastreo(string NumTalon)
        {
            string nombreRecibio = "";
            string sErrorValidacionRastreo = "";

            // The lookup runs on a worker thread. The two locals and oTalon are written inside the
            // closure and read only after the await completes.
            await Task.Run(async () =>
           {
               DetalleTalon oDetalleTalon = new DetalleTalon();

               oTalon = await oDetalleTalon.ObtenerInformacionTalon_Ws(NumTalon);
               sErrorValidacionRastreo = "";

               // The checks run from the outside in, and each failure sets one message. An empty
               // message at the end means every check passed.
               if (oDetalleTalon.bExisteTalon)
               {
                   if (oTalon != null)
                   {
                       if (oTalon.respuesta != null)
                       {
                           if (oTalon.respuesta[0].talon != "")
                           {
                               // A blank RECIBIO means nobody has signed for the shipment yet, so
                               // "SIN ENTREGAR" is shown instead.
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
                   // When the ticket does not exist, the message comes from DetalleTalon itself.
                   sErrorValidacionRastreo = oDetalleTalon.sMensajeError;
               }
           });

            if (sErrorValidacionRastreo != "")
            {
                await DisplayAlert("Validación", sErrorValidacionRastreo, "aceptar");
            }
            else
            {
                // Every value is taken from the first entry of respuesta, which the checks above
                // confirmed has a non-empty talon.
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
                    oTalon.respuesta[0].detalle.item.ORIGEN, oTalon.respuesta[0].firma, oTalon.respuesta[0].evidencia));
            }
        }

        /// <summary>
        /// Each privacy button opens its PDF in a popup web view, and the same address is passed as
        /// both the first and the third argument.
        /// </summary>
        async void btnPrivacidadIntegral_Clicked(object sender, EventArgs e)
        {
            var url = "https://www.transportes.example/aviso/integral.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(url, true, url));
        }

        async void btnPrivacidadCorto_Clicked(object sender, EventArgs e)
        {
            var url = "https://www.transportes.example/aviso/corto.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(url, true, url));
        }

        async void btnPrivacidadSimplificado_Clicked(object sender, EventArgs e)
        {
            var url = "https://www.transportes.example/aviso/simplificado.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(url, true, url));
        }

        async void btnSolicitudDerechos_Clicked(object sender, EventArgs e)
        {
            var url = "https://www.transportes.example/aviso/arco.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(url, true, url));
        }

        void btnNoAceptar_Clicked(object sender, EventArgs e)
        {
            System.Diagnostics.Process currentProc = System.Diagnostics.Process.GetCurrentProcess();
            // Killing the current process closes the app straight away, with no navigation or
            // cleanup.
            currentProc.Kill();
        }


        async void btnAceptar_Clicked(object sender, EventArgs e)
        {
            //Obtiene Instancia de nuestro DataService Local
            _conn = DependencyService.Get<ISQLiteDB>().GetConnection();

            var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MySQLite.db3");
            using var db = new SQLiteConnection(dbPath, true);
            IEnumerable<tAceptarTerminos> Resultado;
            // Sets Acepto to true on the row whose IdTerminosCondiciones is 1. If no such row
            // exists, the UPDATE changes nothing, and the page still goes on to home.
            Resultado = Update(db, 1, true);

            await Navigation.PushAsync(new home());
        }

        private static IEnumerable<tAceptarTerminos> Update(SQLiteConnection db, int id, bool acepta)
        {
            // The arguments bind in the order of the placeholders: acepta to Acepto, then id to
            // IdTerminosCondiciones.
            return db.Query<tAceptarTerminos>("UPDATE tAceptarTerminos SET Acepto = ? WHERE IdTerminosCondiciones = ?", acepta, id);
        }
    }
}
