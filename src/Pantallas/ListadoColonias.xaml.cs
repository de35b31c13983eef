/*
 * Loads the colonias for a postal code from a web service, lists them in a popup the user can
 * filter by typing, and writes the chosen colonia's name and clave into static App fields before
 * closing. The constructor stores the codes and the origin or destination flag, then starts the
 * load. Loading shows a spinner panel, runs the service call on a worker thread, then shows either
 * the list or a reload panel. sMensajeLoad links these steps: empty means success, any text means
 * failure. Selecting an item or pressing exit closes the popup through OnBackgroundClicked.
 */
using dorvira.Clases;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListadoColonias : PopupPage
    {
        /// <summary>
        /// Result of the last service call; null until a call returns, and replaced on each
        /// successful reload.
        /// </summary>
        ValidadorColonias oDetalle;
        /// <summary>
        /// Empty after a successful load; any other text marks a failure and selects the reload
        /// panel instead of the list.
        /// </summary>
        string sMensajeLoad = "";


        /// <summary>
        /// When true, a selection fills the origin fields in App, otherwise the destination fields;
        /// the flag is also passed to the service call.
        /// </summary>
        bool SolicitaCP_Origen;
        string CP_Origen = "";
        string CP_Destino = "";

        public ListadoColonias(string vCP_Origen,string vCP_Destino,bool vSolicitaCP_Origen)
        {
            InitializeComponent();

            CP_Origen = "";
            CP_Destino = "";
            SolicitaCP_Origen = false;

            // Null arguments leave the codes as empty strings, so the service call never receives
            // a null code.
            if (vCP_Origen != null)
            {
                CP_Origen = vCP_Origen;
            }
            if (vCP_Destino != null)
            {
                CP_Destino = vCP_Destino;
            }

            SolicitaCP_Origen = vSolicitaCP_Origen;

            try
            {
                // RecuperarCodigosPostales is async void, so this call returns at its first await
                // and the try covers only the synchronous part before it.
                RecuperarCodigosPostales();
            }
            catch(Exception e)
            {

            }

            btnSalir.Clicked += btnSalir_Clicked;
            busca.TextChanged += Busca_TextChanged;
            Lista.ItemSelected += Lista_ItemSelected;
            btnRecargarColonias.Clicked += btnRecargarColonias_Clicked;

            busca.Focus();

        }

        private void Busca_TextChanged(object sender, TextChangedEventArgs e)
        {
            string svar = busca.Text.ToLower();
            // Nothing is listed until a load succeeds, so typing before that filters nothing.
            if (oDetalle?.respuesta?.lstColonias == null) return;
            Lista.ItemsSource = oDetalle.respuesta.lstColonias.Where(l => l.nombre.ToLower().Contains(svar)).ToList();
        }

        private async void Lista_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            if (this.IsEnabled)
            {
                var selection = e.SelectedItem as CotizadorColoniasCP;

                // The flag picks which pair of App fields receives the selected colonia.
                if (SolicitaCP_Origen  )
                {
                    App.NombreColoniaOrigen = selection.nombre;
                    App.ClaveColoniaOrigen = selection.clave;
                }
                else
                {
                    App.NombreColoniaDestino = selection.nombre;
                    App.ClaveColoniaDestino = selection.clave;
                    btnRecargarColonias.Clicked += btnRecargarColonias_Clicked;

                }
                

                // The stored codes and flag are reset before the popup closes.
                CP_Origen = "";
                CP_Destino = "";
                SolicitaCP_Origen = false;

                OnBackgroundClicked();
            }
        }

        private void btnSalir_Clicked(object sender, EventArgs e)
        {
            OnBackgroundClicked();
        }


        private async void btnRecargarColonias_Clicked(object sender, EventArgs e)
        {
            // Reload repeats the full load, including the connectivity check and the panel
            // switching.
            RecuperarCodigosPostales();
        }

        private async void RecuperarCodigosPostales()
        {
            base.OnAppearing();

            stCodigosPostales.IsVisible = true;
            overloadCodigosPostales.IsRunning = true;
            overloadCodigosPostales.IsVisible = true;
            await LoadColonias();
            // This test works across retries because LoadColonias resets sMensajeLoad to empty at
            // its start, so a success after an earlier failure still shows the list.
            if (sMensajeLoad == "")
            {
                Lista.ItemsSource = oDetalle.respuesta.lstColonias;
                stListaCodigosPostales.IsVisible = true;
            }
            else
            {
                stRecargarCodigosPostales.IsVisible = true;
            }
            overloadCodigosPostales.IsRunning = false;
            overloadCodigosPostales.IsVisible = false;
            stCodigosPostales.IsVisible = false;
        }


        async Task LoadColonias()
        {
            Cotizador oCotizador = new Cotizador();
            sMensajeLoad = "";
            if (ExisteConexionAInternet() == true)
            {
                try
                {
                    stRecargarCodigosPostales.IsVisible = false;
                    stListaCodigosPostales.IsVisible = false;
                    // The service call runs in Task.Run, so awaiting it keeps the UI thread free.
                    // Exceptions inside the lambda set the message rather than propagate, so the
                    // outer catch only sees failures that escape the lambda.
                    await Task.Run(async () =>
                    {
                        try
                        {
                            oDetalle = await oCotizador.ObtenerColoniasCP_Ws(CP_Origen, CP_Destino, SolicitaCP_Origen);
                            // A response whose bExisteCP is false counts as a failure even though
                            // no exception was thrown.
                            if (oDetalle.bExisteCP == false)
                            {
                                sMensajeLoad = " error al recuperar los datos";
                            }
                        }                        
                        catch(Exception ex)
                        {
                            sMensajeLoad = "Ups, algo salio mal, favor de reintentar";                        
                        }
                        
                    });
                }
                catch (Exception ex)
                {
                    sMensajeLoad = "Ups, algo salio mal, favor de reintentar";
                }

            }
            else
            {
                // Without a connection no call is made and oDetalle keeps whatever value it had
                // before.
                sMensajeLoad = "Sin acceso a Internet";
            }
        }

        public bool ExisteConexionAInternet()
        {
            bool bConexion = true;
            var conexionInternet = CrossConnectivity.Current.IsConnected;

            if (conexionInternet == true)
            {
                bConexion = true;
            }
            else
            {
                bConexion = false;
            }

            return bConexion;

        }

        protected override bool OnBackgroundClicked()
        {
            // The pop is started without being awaited; returning false stops the base popup logic
            // from closing the page a second time.
            Navigation.PopPopupAsync();

            return false;

        }

        /// <summary>
        /// Filters by a case-insensitive substring of nombre, sorts by nombre, then groups equal
        /// names, so two entries named "Centro" become one group keyed "Centro" holding both. The
        /// query is deferred and reads oDetalle directly, so it needs a completed load before it is
        /// enumerated.
        /// </summary>
        public IEnumerable<GroupColonias<string, CotizadorColoniasCP>> listar(string filtro = "")
        {
            IEnumerable<CotizadorColoniasCP> lista = oDetalle.respuesta.lstColonias;

            if (!string.IsNullOrEmpty(filtro))
                lista = oDetalle.respuesta.lstColonias.Where(l => l.nombre.ToLower().Contains(filtro.ToLower()));
            
            var mapa = lista.OrderBy(colonias => colonias.nombre).GroupBy(colonias => colonias.nombre).Select(grupos => new GroupColonias<string, CotizadorColoniasCP>(grupos.Key, grupos));
            return mapa;
        }
    }
}
