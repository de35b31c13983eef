/*
 * Handles three parts of the home tabbed page: the quote form, the branch map, and the service and
 * invoice buttons. btnContinuar_Clicked checks the postal codes and the colony keys held in App,
 * asks the user to confirm when pickup or home delivery is not chosen, and builds a Cotizador. It
 * then awaits LoadCobertura, clears the form and opens CotizadorItems with the values held in
 * oCotizadorWS. Loadsucursales and LoadsucursalesEstado share oSucursales, sMensajeLoadSucursales,
 * pines and customMap: they fetch branches on a background task, size the map views, add one pin
 * per returned branch, and show either a map or a fallback panel with the message. LoginCotizador
 * and LoginSucursales turn the busy indicators on and off around this work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dorvira.Clases;
using dorvira.Pantallas;
using Xamarin.Forms.Maps;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Work;

namespace dorvira
{   
    public partial class home : TabbedPage
    {
        /// <summary>
        /// Validates the quote form, confirms the chosen options with the user, requests coverage
        /// and moves on to the item screen only when land or air service is available.
        /// </summary>
        async void btnContinuar_Clicked(object sender, EventArgs e)
        {               
            // Each service flag becomes "S" when its checkbox field is set and otherwise keeps the
            // value given here; MensajeDeValidacion stays empty while every check passes.
            string ConRecoleccion = "N",
                   ConEntregaDomicilio = "O",
                   ConIVARetenido = "N",
                   MensajeDeValidacion = "",
                   mensajeCondi = "";
            
            // Each check from here down to the destination postal code runs only while
            // MensajeDeValidacion is still empty, so the first failing check decides the message
            // shown.
            if (App.ClaveColoniaOrigen == "") { MensajeDeValidacion = "Favor de capturar un Codigo Postal Origen y/o seleccionar la colonia"; }
            if (App.ClaveColoniaDestino == "" && MensajeDeValidacion == "") { MensajeDeValidacion = "Favor de capturar un Codigo Postal Destino y/o seleccionar la colonia"; }
            // An origin postal code is accepted at up to 6 characters: "123456" passes and
            // "1234567" sets the invalid-origin message.
            if (EntryCotizadorCP_Origen.Text != "" && MensajeDeValidacion == "") { if (EntryCotizadorCP_Origen.Text.Length > 6 || EntryCotizadorCP_Origen.Text.Length <= 0) { MensajeDeValidacion = "Favor de capturar un CP Origen Valido"; } }
            else if (MensajeDeValidacion == "") { MensajeDeValidacion = "Favor de capturar el CP Origen"; }
            // The destination postal code is accepted at up to 7 characters; a null Text takes the
            // else branch and asks for the code.
            if (EntryCotizadorCP_Destino.Text != null && MensajeDeValidacion == "") { if (EntryCotizadorCP_Destino.Text.Length > 7 || EntryCotizadorCP_Destino.Text.Length <= 0) { MensajeDeValidacion = "Favor de capturar un CP Destino Valido"; } }
            else if (MensajeDeValidacion == "") { MensajeDeValidacion = "Favor de capturar el CP Destino"; }

            // The declared value stays 0 when the entry is empty or null.
            long ValorDeclarado = 0;
            // A text that long.Parse rejects, such as "12a" or one beyond the range of long, sets
            // this message even when an earlier check has already set one, so it replaces that
            // message.
            if (EntryCotizador_ValorDeclarado.Text != null && EntryCotizador_ValorDeclarado.Text != "") { try { ValorDeclarado = long.Parse(EntryCotizador_ValorDeclarado.Text); } catch (Exception) { MensajeDeValidacion = "Favor de capturar el valor declarado Valido"; } }

            // The text for each option left unchecked is appended, followed by a blank line, so
            // both warnings can appear together in one prompt.
            if (cbxConRecoleccion) { ConRecoleccion = "S"; }
            else { mensajeCondi += "Si no se selecciona Recolección, tendrá que dejar su paquete en la sucursal más cercana o en la sucursal asignada.\n\n"; }
            if (cbxConEntregaDomicilio) { ConEntregaDomicilio = "S"; }
            else { mensajeCondi += "Si no se selecciona Entrega a Domicilio, el destinatario tendrá que recoger el envio en la sucursal más cercana o en la sucursal asignada.\n\n"; }
            if (cbxConRetencionIVA) { ConIVARetenido = "S"; }


            // The prompt comes before the validation result is used, so answering "No" returns
            // without showing any validation message.
            if (mensajeCondi != "")
            {
                mensajeCondi += "¿Desea continuar?";
                bool aceptar = await DisplayAlert("Advertencia", mensajeCondi, "Si", "No");
                if (!aceptar) { return; }
            }


            // The quote is only built when every check passed; otherwise the collected message is
            // shown in the else branch at the end.
            if (MensajeDeValidacion == "")
            {
                if (ExisteConexionAInternet())
                {
                    base.OnAppearing();
                    // Shows the quote busy indicator; it is hidden again after LoadCobertura
                    // returns.
                    LoginCotizador(true);

                    // The request carries the postal codes from the entries and the colony keys
                    // and names stored in App by the colony pickers.
                    Cotizador oCotizador = new Cotizador();
                    oCotizador.CP_Origen = EntryCotizadorCP_Origen.Text;
                    oCotizador.ClaveColoniaOrigen = App.ClaveColoniaOrigen;                    
                    oCotizador.NombreColoniaOrigen = App.NombreColoniaOrigen;
                    oCotizador.CP_destino = EntryCotizadorCP_Destino.Text;
                    oCotizador.ClaveColoniaDestino = App.ClaveColoniaDestino;
                    oCotizador.NombreColoniaDestino = App.NombreColoniaDestino;
                    oCotizador.ConRecoleccion = ConRecoleccion;
                    oCotizador.ConEntregaDomicilio = ConEntregaDomicilio;
                    oCotizador.ConRetencionIVA = ConIVARetenido;
                    oCotizador.ValorDeclarado = ValorDeclarado;
                    oCotizador.CodigoPromocion = EntryCupon.Text;
                    // These App flags are only set to true here; this handler never resets them to
                    // false.
                    if (cbxConRecoleccion) { App.bRecoleccion = true; }
                    if (cbxConEntregaDomicilio) { App.bEAD = true; }
                    if (cbxConRetencionIVA) { App.bRetIVA = true; }

                    // After this await the code reads the city and availability fields of
                    // oCotizador and the data in oCotizadorWS.
                    await LoadCobertura(oCotizador);

                    // The pre-guide is filled only when one exists; it takes the route from
                    // oCotizador, the raw checkbox booleans, and the declared value as the entry's
                    // text, not the parsed number.
                    if (oCotizadorWS.oPreGuia != null)
                    {
                        oCotizadorWS.oPreGuia.CPOrigen = oCotizador.CP_Origen;
                        oCotizadorWS.oPreGuia.ClaveColoniaOrigen = oCotizador.ClaveColoniaOrigen;
                        oCotizadorWS.oPreGuia.ColoniaOrigen = oCotizador.NombreColoniaOrigen;
                        oCotizadorWS.oPreGuia.ClaveCiudadOrigen = oCotizador.origen;
                        oCotizadorWS.oPreGuia.CiudadOrigen = oCotizador.OrigenName;
                        oCotizadorWS.oPreGuia.CPDestino = oCotizador.CP_destino;
                        oCotizadorWS.oPreGuia.ClaveColoniaDestino = oCotizador.ClaveColoniaDestino;
                        oCotizadorWS.oPreGuia.ColoniaDestino = oCotizador.NombreColoniaDestino;
                        oCotizadorWS.oPreGuia.ClaveCiudadDestino = oCotizador.destino;
                        oCotizadorWS.oPreGuia.CiudadDestino = oCotizador.DestinoName;
                        oCotizadorWS.oPreGuia.Recoleccion = cbxConRecoleccion;
                        oCotizadorWS.oPreGuia.EntregaDomicilio = cbxConEntregaDomicilio;
                        oCotizadorWS.oPreGuia.RetieneIVA = cbxConRetencionIVA;
                        oCotizadorWS.oPreGuia.ValorDeclarado = EntryCotizador_ValorDeclarado.Text;
                        oCotizadorWS.oPreGuia.CodigoPromocion = EntryCupon.Text;
                    }
                    
                    // The busy indicator is hidden before either outcome is shown.
                    LoginCotizador(false);
                    // Either land or air availability is enough to continue.
                    if (oCotizador.DisponibilidadTerrestre == true || oCotizador.DisponibilidadAerea == true)
                    {   Limpiar();                                                
                        // Limpiar has already cleared the entries and the App colony keys, so
                        // every value passed here comes from oCotizadorWS.
                        await Navigation.PushAsync(new CotizadorItems(oCotizadorWS.origen, 
                            oCotizadorWS.CP_Origen, 
                            oCotizadorWS.OrigenName, 
                            oCotizadorWS.ClaveColoniaOrigen, 
                            oCotizadorWS.NombreColoniaOrigen, 
                            oCotizadorWS.destino, 
                            oCotizadorWS.CP_destino, 
                            oCotizadorWS.DestinoName, 
                            oCotizadorWS.ClaveColoniaDestino, 
                            oCotizadorWS.NombreColoniaDestino, 
                            oCotizadorWS.ConRecoleccion, 
                            oCotizadorWS.ConEntregaDomicilio, 
                            oCotizadorWS.ConRetencionIVA, 
                            oCotizadorWS.ValorDeclarado, 
                            oCotizadorWS.CodigoPromocion, 
                            oCotizadorWS.DisponibilidadTerrestre, 
                            oCotizadorWS.DisponibilidadAerea, 
                            oCotizadorWS.oPreGuia));
                    }
                    else { await DisplayAlert("Sin servicio", "Estimado cliente, no se encuentra disponible el servicio en nuestras rutas, le sugerimos se comunique con nosotros para su asesoria", "Aceptar"); return; }

                }
                else { await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar"); return; }

            }
            else
            { await DisplayAlert("Verificación de cobertura", MensajeDeValidacion, "aceptar"); }
        }

        /// <summary>
        /// Puts the quote form back to its starting state: empty postal code, value and coupon
        /// entries, placeholder colony texts, empty App colony names and keys, all three checkbox
        /// images and their bools unset, and the coupon icon hidden.
        /// </summary>
        void Limpiar()
        {
            EntryCotizadorCP_Origen.Text = "";
            EntryListaCPOrigen.Text = "Elija una colonia origen";
            App.NombreColoniaOrigen = "";
            App.ClaveColoniaOrigen = "";
            EntryCotizadorCP_Destino.Text = "";
            EntryListaCPDestino.Text = "Elija una colonia destino";
            App.NombreColoniaDestino = "";
            App.ClaveColoniaDestino = "";
            EntryCotizador_ValorDeclarado.Text = "";
            // The image source and the bool field are reset together so the checkbox picture
            // matches the flag that btnContinuar_Clicked reads.
            CheckRecoleccion.Source = "checkout.png"; cbxConRecoleccion = false;
            CheckEntregaDomicilio.Source = "checkout.png"; cbxConEntregaDomicilio = false;
            CheckRetencionIVA.Source = "checkout.png"; cbxConRetencionIVA = false;
            EntryCotizador_ValorDeclarado.Text = "";
            EntryCupon.Text = "";
            imgCuponValido.IsVisible = false;
        }

        /// <summary>
        /// Shows or hides the quote overlay and starts or stops its activity indicator; true is
        /// passed before the coverage call and false after it.
        /// </summary>
        void LoginCotizador(bool IsBusy)
        {
            barLoginCotizador.IsVisible = IsBusy;
            FLbarLoginCotizador.IsVisible = IsBusy;
            ILbarLoginCotizador.IsVisible = IsBusy; ILbarLoginCotizador.IsRunning = IsBusy;
        }

        /// <summary>
        /// Loads the branches of the state that belongs to the branch name chosen in the picker.
        /// </summary>
        private async void PickerSucursales_SelectedIndexChanged(object sender, EventArgs e)
        {
            string Url = "", Estatus = "";

            // SelectedIndex is -1 when nothing is selected, as when a reload clears the items.
            if (PickerSucursales_sucursal.SelectedIndex < 0) return;
            // The picker holds branch names only, so the name is matched against lstSucursales to
            // find its Url and Estado.
            string sel = PickerSucursales_sucursal.Items[PickerSucursales_sucursal.SelectedIndex];
            
            try
            {
                // The loop does not stop at a match, so when two branches share a name, the Url
                // and Estado of the last one are used.
                foreach (var oSuc in oSucursales.lstSucursales)
                {
                    if (oSuc.Nombre == sel)
                    {
                        Url = oSuc.Url;
                        Estatus = oSuc.Estado;
                    }
                }
                // A failure of the state load ends in the catch, which turns the spinner off.
                if (Url != "") { LoginSucursales(true); await LoadsucursalesEstado(Estatus); }
            }
            catch (Exception)
            { LoginSucursales(false); await DisplayAlert("Error", "Ocurrio un problema", "aceptar"); }
        }

        /// <summary>
        /// Reloads the nearby branch map when location permission is granted; PermisoApplication is
        /// read right after ValidarPermission.
        /// </summary>
        private async void btnRecargarMapaGPS_Clicked(object sender, EventArgs e)
        {
            ValidarPermission("Location");

            if (PermisoApplication)
            {
                base.OnAppearing();
                LoginSucursales(true);
                // The fallback panel is hidden before the reload; Loadsucursales shows it again if
                // the load sets a message.
                stSucursales_GoogleMaps.IsVisible = false;
                await Loadsucursales();
                LoginSucursales(false);
            }
        }
        
        /// <summary>
        /// Fetches all branches and then the ones near the device, fills the picker and places one
        /// pin per nearby branch on customMap. Any failure is reported through
        /// sMensajeLoadSucursales instead of being thrown.
        /// </summary>
        async Task Loadsucursales()
        {
            Ubicacion oUbicacion = new Ubicacion();
            // An empty message at the end means the load succeeded; each failing branch below
            // writes its own text.
            sMensajeLoadSucursales = "";

            if (ExisteConexionAInternet())
            {
                ValidarPermission("Location");

                if (PermisoApplication)
                {
                    try
                    {
                        // The web calls and the position request run on a background task; the
                        // picker and the map are updated in this method after the await.
                        await Task.Run(async () =>
                        {

                            var location = Plugin.Geolocator.CrossGeolocator.Current;

                            // The full branch list is fetched first, and oSucursales is replaced
                            // by the result; the nearby query later receives it as an argument.
                            oSucursales = await oSucursales.ObtenersSucursales_Ws();
                            
                            // Only failures of the location or nearby query end in this inner
                            // catch, which leaves the full list already held in oSucursales.
                            try
                            {
                                if (location.IsGeolocationEnabled)
                                {
                                    
                                    // Passes null for both leading arguments and false for the
                                    // third, as in the state load below.
                                    var position = await location.GetPositionAsync(null, null, false);

                                    oUbicacion.Latitud = position.Latitude;
                                    oUbicacion.Longitud = position.Longitude;

                                    // The device position stored in oUbicacion is the input to the
                                    // nearby query, and the same position later centres the maps.
                                    oSucursales = await oSucursales.ObtenersSucursalesCercanas_Ws(oUbicacion, oSucursales);
                                    
                                }
                                else
                                { sMensajeLoadSucursales = "Favor de activar su GPS"; }
                            }
                            catch (Exception ex)
                            {
                                sMensajeLoadSucursales = "Ups, algo salio mal, favor de reintentar";
                            }

                        });
                    }
                    catch (Exception)
                    { sMensajeLoadSucursales = "Ups, algo salio mal, favor de reintentar"; }

                    // Each load lists the branch names afresh.
                    if (oSucursales.bExitenSucursales == true)
                    {
                        PickerSucursales_sucursal.Items.Clear();
                        foreach (var oSuc in oSucursales.lstSucursales)
                        {
                            PickerSucursales_sucursal.Items.Add(oSuc.Nombre);
                        }
                    }
                    else { sMensajeLoadSucursales = "Ups, algo salio mal, favor de reintentar"; }
                }
                else
                {
                    // Reached when location permission is not granted.
                    sMensajeLoadSucursales = "Favor de otorgar permisos de uso del GPS a la app Norrivik ";
                }
            }
            else { sMensajeLoadSucursales = "Sin acceso a Internet"; }
            
            // Sizes follow the screen: with a height of 800 and a width of 400, the main stack
            // asks for 800 - 160 - 100 = 540, and both map views ask for 800 - 135 - 173 = 492 by
            // 400 - 40 = 360.
            stPrincipalSucursales.HeightRequest = ScreenSize.Height - 160 - 100;            
            stSucursales_Maps.HeightRequest = ScreenSize.Height - 135 - 173;
            stSucursales_Maps.WidthRequest = ScreenSize.Width - 40;
            customMap.HeightRequest = ScreenSize.Height - 135 - 173;
            customMap.WidthRequest = ScreenSize.Width - 40;
            
            // The custom pins are reset before each load; the map's pins and pines are replaced
            // when nearby branches are found.
            customMap.CustomPins = new List<CustomPin>();

            // The map is built only when no step set a message.
            if (sMensajeLoadSucursales == "")
            {
                // A new map centred on the device with a 1 km radius is created and later added to
                // stSucursales_Maps; the branch pins go on customMap, not on this map.
                Xamarin.Forms.Maps.Map map = new Map(
                    MapSpan.FromCenterAndRadius(
                        new Position(oUbicacion.Latitud, oUbicacion.Longitud), Distance.FromKilometers(1))
                ) { IsShowingUser = true };

                map.WidthRequest = ScreenSize.Width - 40;



                // Pins are added only when the response reports nearby branches; otherwise the map
                // is shown without them.
                if (oSucursales.bExistenSucursalesCerca == true)
                {
                    List<CustomPin> model = new List<CustomPin>();
                    // PinsArr holds one entry per branch of the response.
                    CustomPin[] PinsArr = new CustomPin[oSucursales.oSucCercana.Respuesta.Length];
                    int i = 0;

                    // Both pin collections are emptied so that a reload does not keep the pins of
                    // the previous load.
                    customMap.Pins.Clear();
                    pines.Clear();
                    // One pin is created per element of Respuesta, with indexes 0 to Length - 1
                    // used as pin Ids.
                    for (i = 0; i <= oSucursales.oSucCercana.Respuesta.Length - 1; i++)
                    {
                        CustomPin pin = new CustomPin
                        {
                            Type = PinType.Place,
                            Position = new Position(oSucursales.oSucCercana.Respuesta[i].latitud, oSucursales.oSucCercana.Respuesta[i].longitud),
                            Id = i,
                            Label = oSucursales.oSucCercana.Respuesta[i].nombre,
                            Address = oSucursales.oSucCercana.Respuesta[i].domicilio + " C.P. " + oSucursales.oSucCercana.Respuesta[i].cp + "@" + oSucursales.oSucCercana.Respuesta[i].tipo,
                            Url = oSucursales.oSucCercana.Respuesta[i].mapa,
                            Telefono = oSucursales.oSucCercana.Respuesta[i].telefonos,
                            HorarioAtencion = oSucursales.oSucCercana.Respuesta[i].horaAtencion[0] + " " + oSucursales.oSucCercana.Respuesta[i].horaAtencion[1],
                            HoraLimite = oSucursales.oSucCercana.Respuesta[i].horaLimite[0] + " " + oSucursales.oSucCercana.Respuesta[i].horaLimite[1],
                            TipoSucursal = oSucursales.oSucCercana.Respuesta[i].tipo,
                            phones = oSucursales.oSucCercana.Respuesta[i].arrayTelefonos

                        };
                        pines.Add(pin);
                        // pin is declared inside the loop, so each handler captures its own branch
                        // and opens its InfoSucursal popup.
                        pin.MarkerClicked += async (s, e) => await PopupNavigation.Instance.PushAsync(new InfoSucursal(pin));
                        customMap.Pins.Add(pin);
                        model.Add(pin);
                        PinsArr[i] = pin;
                    }
                    customMap.CustomPins = model;
                    // The same pin list is also published through App.pines.
                    App.pines = pines;
                }

                stSucursales_Maps.Children.Add(map);
            }
            else
            {
                // On any failure the fallback panel shows the stored message in place of the map.
                stSucursales_GoogleMaps.IsVisible = true;
                lbl_Susursales_GPS.Text = sMensajeLoadSucursales;
            }


            // Hides the branch busy indicator whether the load succeeded or not.
            LoginSucursales(false);
            String ExcepcionCentroLT = "";

            try
            {
                // Moves customMap to a 20 km radius around oUbicacion; a failure here is caught
                // and its message kept in a local variable, so the load still finishes.
                customMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                   new Position(oUbicacion.Latitud, oUbicacion.Longitud), Distance.FromKilometers(20)));
            }
            catch (System.Exception ex)
            {
                ExcepcionCentroLT = ex.Message;
            }


        }
        
        /// <summary>
        /// Works like Loadsucursales but filters by state: the state name is passed to the nearby
        /// query, and the map is centred on the first branch returned, not on the device.
        /// </summary>
        async Task LoadsucursalesEstado(string estado)
        {
            Ubicacion oUbicacion = new Ubicacion();
            sMensajeLoadSucursales = "";

            if (ExisteConexionAInternet())
            {
                ValidarPermission("Location");

                if (PermisoApplication)
                {
                    try
                    {

                        await Task.Run(async () =>
                        {
                            
                            var location = Plugin.Geolocator.CrossGeolocator.Current;
                            // The full list is fetched first, as in Loadsucursales, and then
                            // replaced by the nearby query result.
                            oSucursales = await oSucursales.ObtenersSucursales_Ws();

                            try
                            {
                                // The query still needs geolocation to be enabled; when it is not,
                                // the "activate GPS" message is set.
                                if (location.IsGeolocationEnabled)
                                {
                                    var position = await location.GetPositionAsync(null, null, false);

                                    // The state name is the field set on oUbicacion for this
                                    // query; latitude and longitude are filled later from the
                                    // first branch.
                                    oUbicacion.Estado = estado;
                                    oSucursales = await oSucursales.ObtenersSucursalesCercanas_Ws(oUbicacion, oSucursales);
                                    
                                }
                                else
                                { sMensajeLoadSucursales = "Favor de activar su GPS"; }
                            }
                            catch (Exception ex)
                            {
                                sMensajeLoadSucursales = "Ups, algo salio mal, favor de reintentar";
                            }

                        });
                    }
                    catch (Exception)
                    { sMensajeLoadSucursales = "Ups, algo salio mal, favor de reintentar"; }
                }
                else
                {
                    sMensajeLoadSucursales = "Favor de otorgar permisos de uso del GPS a la app Norrivik ";
                }
            }
            else { sMensajeLoadSucursales = "Sin acceso a Internet"; }

            // Same size rules as in Loadsucursales: 540 and 492 by 360 for an 800 by 400 screen.
            stPrincipalSucursales.HeightRequest = ScreenSize.Height - 160 - 100;            
            stSucursales_Maps.HeightRequest = ScreenSize.Height - 135 - 173;
            stSucursales_Maps.WidthRequest = ScreenSize.Width - 40;
            customMap.HeightRequest = ScreenSize.Height - 135 - 173;
            customMap.WidthRequest = ScreenSize.Width - 40;
            
            customMap.CustomPins = new List<CustomPin>();

            if (sMensajeLoadSucursales == "")
            {
                // A default map is used when no nearby branches are returned; with results it is
                // replaced inside the loop.
                Xamarin.Forms.Maps.Map map = new Map();

                // Unlike Loadsucursales, this path does not clear customMap.Pins or pines before
                // adding, so pins from earlier loads stay in those collections.
                if (oSucursales.bExistenSucursalesCerca == true)
                {
                    List<CustomPin> model = new List<CustomPin>();
                    CustomPin[] PinsArr = new CustomPin[oSucursales.oSucCercana.Respuesta.Length];
                    int i = 0;

                    for (i = 0; i <= oSucursales.oSucCercana.Respuesta.Length - 1; i++)
                    {
                        // The first branch sets oUbicacion, which MoveToRegion later uses, and a 1
                        // km map centred on it replaces the default map.
                        if (i == 0)
                        {
                            oUbicacion.Latitud = oSucursales.oSucCercana.Respuesta[i].latitud;
                            oUbicacion.Longitud = oSucursales.oSucCercana.Respuesta[i].longitud;

                            Map map2 = new Map(
                                MapSpan.FromCenterAndRadius(
                                    new Position(oSucursales.oSucCercana.Respuesta[i].latitud, oSucursales.oSucCercana.Respuesta[i].longitud),
                                    Distance.FromKilometers(1))
                            )
                            { IsShowingUser = true };

                            map2.WidthRequest = ScreenSize.Width - 40;
                            map = map2;
                        }

                          var pin = new CustomPin
                        {
                            Type = PinType.Place,
                            Position = new Position(oSucursales.oSucCercana.Respuesta[i].latitud, oSucursales.oSucCercana.Respuesta[i].longitud),
                            Id = i,
                            Label = oSucursales.oSucCercana.Respuesta[i].nombre,
                            Address = oSucursales.oSucCercana.Respuesta[i].domicilio + " C.P. " + oSucursales.oSucCercana.Respuesta[i].cp + "@" + oSucursales.oSucCercana.Respuesta[i].tipo,
                            Url = oSucursales.oSucCercana.Respuesta[i].mapa,
                            Telefono = oSucursales.oSucCercana.Respuesta[i].telefonos,
                            HorarioAtencion = oSucursales.oSucCercana.Respuesta[i].horaAtencion[0] + " " + oSucursales.oSucCercana.Respuesta[i].horaAtencion[1],
                            HoraLimite = oSucursales.oSucCercana.Respuesta[i].horaLimite[0] + " " + oSucursales.oSucCercana.Respuesta[i].horaLimite[1],
                            TipoSucursal = oSucursales.oSucCercana.Respuesta[i].tipo,
                            phones = oSucursales.oSucCercana.Respuesta[i].arrayTelefonos
                        };
                        pines.Add(pin);
                        // Each handler captures the pin of its own iteration and shows that
                        // branch's details.
                        pin.MarkerClicked += async (s, e) => await PopupNavigation.Instance.PushAsync(new InfoSucursal(pin));
                        customMap.Pins.Add(pin);
                        model.Add(pin);
                        PinsArr[i] = pin;
                    }
                    customMap.CustomPins = model;
                    App.pines = pines;
                }
                
                stSucursales_Maps.Children.Add(map);
            }
            else
            {
                stSucursales_GoogleMaps.IsVisible = true;
                lbl_Susursales_GPS.Text = sMensajeLoadSucursales;
            }


            // Hides the busy indicator started by PickerSucursales_SelectedIndexChanged.
            LoginSucursales(false);
            
            String ExcepcionCentroLT = "";

            try
            {
                // With no branches returned, oUbicacion keeps the coordinates it was created with;
                // a failure of the move is caught and its message stored locally.
                customMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                   new Position(oUbicacion.Latitud, oUbicacion.Longitud), Distance.FromKilometers(20)));
            }
            catch (System.Exception ex)
            {
                ExcepcionCentroLT = ex.Message;
            }
            

        }

        /// <summary>
        /// Shows or hides the branch overlay and starts or stops its activity indicator, in the
        /// same way as LoginCotizador does for the quote tab.
        /// </summary>
        void LoginSucursales(bool IsBusy)
        {
            barLoginSucursales.IsVisible = IsBusy;
            FLbarLoginSucursales.IsVisible = IsBusy;
            ILbarLoginSucursales.IsVisible = IsBusy;            ILbarLoginSucursales.IsRunning = IsBusy;
        }

        /// <summary>
        /// Each service button opens its own information popup with animation; the push is not
        /// awaited, so the handler returns at once.
        /// </summary>
        void btnServicioPaqueteria_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioPaqueteria(), true); }

        void btnServicioCarga_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioCarga(), true); }

        void btnServicioComplementos_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioComplementario(), true); }

        void btnServicioDigitales_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioDigital(), true); }

        void btnServicioAereo_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioAereoExpress(), true); }

        void btnServicioCentroa_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioCentroamerica(), true); }

        void btnServicioNortea_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioNorteamerica(), true); }

        void btnServicioInter_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioInternacional(), true); }

        void btnServicioPallet_Clicked(object sender, EventArgs e)
        {   PopupNavigation.Instance.PushAsync(new ServicioPallet(), true); }

        /// <summary>
        /// Opens the question and answer document in a web view popup, passing the same address as
        /// both the first and the third argument.
        /// </summary>
        async void btnPreguntasFrecuentes_Clicked(object sender, EventArgs e)
        {   
            string fileName = "https://www.paqueteria.example/3G/ZURYKA2DO/ApiQyA3G.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(fileName, true, fileName), true);
        }

        /// <summary>
        /// Opens the service conditions document in a web view popup with the same arguments as the
        /// questions button.
        /// </summary>
        async void btnCondicionesServicio_Clicked(object sender, EventArgs e)
        {   
            string fileName = "https://www.paqueteria.example/3G/ZURYKA2DO/FOTG754_2020.pdf";
            await PopupNavigation.Instance.PushAsync(new WebViewPagePop(fileName, true, fileName), true); 
        }

        /// <summary>
        /// Checks the folio entry and, when a connection exists, awaits DescargaFact with the
        /// cleaned folio.
        /// </summary>
        public async void btnDescargarFact_Clicked(object sender, EventArgs e)
        {
            string Folio="";

            // A null, blank or whitespace-only folio shows this message and puts focus on the entry.
            if (string.IsNullOrEmpty(EntryFolioFact.Text?.Trim())) { await DisplayAlert("Validacion", "Ingrese un numero de folio o talón!!", "Aceptar"); EntryFolioFact.Focus(); return; }

            // Every space is removed, not only the ends, so " AB 12 " becomes "AB12".
            Folio = EntryFolioFact.Text.Replace(" ","");

            // Without a connection only the alert is shown and DescargaFact is not called.
            if (ExisteConexionAInternet())
            {
                base.OnAppearing();
                await DescargaFact(Folio);
            }
            else { await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar"); }

        }

    }
}
