/*
 * Models a shipping guide being captured, split into sections for billing, sender, recipient,
 * package contents, pickup and notifications, each with its own EstatusCaptura text. Three classes
 * add GET lookups: a pickup flag, tax ID validation and pickup dates. Every exception in these
 * lookups is caught, so they return an object instead of throwing. PreGuiaDestinatario reuses
 * every sender field by inheritance.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace dorvira.Clases
{
    class PreGuia
    {
        public string CPOrigen { get; set; }
        public string ClaveColoniaOrigen { get; set; }
        public string ColoniaOrigen { get; set; }
        public string ClaveCiudadOrigen { get; set; }
        public string CiudadOrigen { get; set; }
        public string EstadoOrigen { get; set; }
        
        public string CPDestino { get; set; }
        public string ClaveColoniaDestino { get; set; }
        public string ColoniaDestino { get; set; }
        public string ClaveCiudadDestino { get; set; }
        public string CiudadDestino { get; set; }
        public string EstadoDestino { get; set; }
        public string SucursalOrigen { get; set; }
        public string SucursalDestino { get; set; }

        public string CodigoPromocion { get; set; }
        public string TipoPaquete { get; set; }
        public string Pago { get; set; }
        /// <summary>
        /// Booleans here, while Cotizador keeps the matching options as strings.
        /// </summary>
        public Boolean Recoleccion { get; set; }
        public Boolean EntregaDomicilio { get; set; }
        public Boolean RetieneIVA { get; set; }
        /// <summary>
        /// Money amounts are kept as strings.
        /// </summary>
        public string ValorDeclarado { get; set; }
        public string SubTotal { get; set; }
        public string Total { get; set; }
        public string IVA { get; set; }
        public string sMensajeError { get; set; }
        public string UrlTerminosCondiciones { get; set; }
        
        public PreGuiaDireccion oDireccion { get; set; }
        public PreGuiaFacturacion oFacturacion { get; set; }
        public PreGuiaDestinatario oDestinatario { get; set; }
        public PreGuiaRemitente oRemitente { get; set; }
        public PreGuiaDescripcionPaq oDescripcionPaq { get; set; }
        public PreGuiaRecoleccionPaq oRecoleccionPaq { get; set; }
        public PreGuiaNotificaciones oNotificaciones { get; set; }
        
        /// <summary>
        /// Starts the location and branch fields as empty strings and sets the default package type
        /// and payment. Every section object stays null until assigned, as Obtenercobertura_Ws does
        /// for all but oDireccion.
        /// </summary>
        public PreGuia()
        {
            this.ColoniaOrigen = "";
            this.CPOrigen = "";
            this.ColoniaDestino = "";
            this.CPDestino = "";
            this.SucursalOrigen = "";
            this.SucursalDestino = "";
            this.TipoPaquete = "Paqueteria";
            this.Pago = "Pagado";
            
        }

        /// <summary>
        /// GetAsync does not throw on a non-success status, so an error page is parsed too. A body
        /// that is not JSON throws and is caught, leaving bandera false and sMensajeError set on
        /// this PreGuia.
        /// </summary>
        public async Task<ValidaRecoleccion> ValidarRecoleccion_Ws()
        {
            HttpClient client = new HttpClient();
            var oValRec = new ValidaRecoleccion();

            string url = App.UrlServicios + "/WS/AppMobile/wsConfGuiaV1.php?action=BanderaRecoleccion";
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);

                var jsonString = await response.Content.ReadAsStringAsync();

                // A reply of "null" keeps the default object instead of returning null.
                oValRec = JsonConvert.DeserializeObject<ValidaRecoleccion>(jsonString) ?? oValRec;
            }
            catch (Exception ex)
            {
                sMensajeError = "Ocurrio un problema";
            }
            return oValRec;
        }
    }

    class PreGuiaFacturacion
    {
        public string EstatusCaptura { get; set; }
        public string FacturarA { get; set; }
        public string RazonSocial { get; set; }
        public string RFC { get; set; }

        /// <summary>
        /// The tax ID is URL-encoded into the query. Every exception is swallowed, so
        /// failure and an empty body both return a ValidaRFC with valido false and no message.
        /// </summary>
        public async Task<ValidaRFC> ValidarRFC_Ws(string rfc)
        {
            HttpClient client = new HttpClient();
            ValidaRFC oValidaRfc = new ValidaRFC();

            string url = App.UrlServicios + "/WS/AppMobile/wsRefTalV1.php?action=ValidaRFC&rfc=" + Uri.EscapeDataString(rfc ?? "");
            // The Java InvocationTargetException catch needs the Xamarin.Android Java bindings;
            // both catches discard the error.
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);

                var jsonString = await response.Content.ReadAsStringAsync();
                // An empty body skips parsing, and a reply of "null" also keeps the default.
                if (jsonString != "")
                {
                    oValidaRfc = JsonConvert.DeserializeObject<ValidaRFC>(jsonString) ?? oValidaRfc;
                }
                    
            }
            catch (Java.Lang.Reflect.InvocationTargetException e)
            {
                
            }
            catch (Exception ex)
            {
   
            }

            return oValidaRfc;
        }
 
    }

    class PreGuiaRecoleccionPaq
    {
        public string EstatusCaptura { get; set; }
        public string FechaRecoleccion { get; set; }

        /// <summary>
        /// Unlike the other lookups this one has no null fallback, so a reply of "null" returns
        /// null. After an exception or an empty body, the empty ValidaFechasRecoleccion with all
        /// fields null is returned. Both catches discard the error and set no message.
        /// </summary>
        public async Task<ValidaFechasRecoleccion> ValidaFechasRecoleccion_Ws(string origen)
        {
            HttpClient client = new HttpClient();
            var oValidaFechasR = new ValidaFechasRecoleccion();

            // origen is URL-encoded, and null becomes an empty value.
            string url = App.UrlServicios + "/WS/AppMobile/wsConfGuiaV1.php?action=FechaRecoleccion&origen=" + Uri.EscapeDataString(origen ?? "");
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);

                var jsonString = await response.Content.ReadAsStringAsync();
                if(jsonString!="")
                {
                    oValidaFechasR = JsonConvert.DeserializeObject<ValidaFechasRecoleccion>(jsonString);
                }
            }
            catch (Java.Lang.Reflect.InvocationTargetException e)
            {

            }
            catch (Exception ex)
            {

            }
            return oValidaFechasR;
        }
    }
    class PreGuiaNotificaciones
    {
        public string EstatusCaptura { get; set; }

        /// <summary>
        /// These Boolean flags all default to false.
        /// </summary>
        public Boolean OrdenRecolectada { get; set; }
        public Boolean OrdenEnviada { get; set; }
        public Boolean OrdenDestino { get; set; }
        public Boolean OrdenEntregada { get; set; }
        public Boolean OrdenProblema { get; set; }
        public Boolean OrdenDocumentada { get; set; }
        public Boolean OrdenTransito { get; set; }
        public Boolean OrdenRutaEntrega { get; set; }
        public Boolean OrdenDesviacionServicio { get; set; }

        public string Email { get; set; }
        public string Celular { get; set; }
    }

    class ValidaRFC
    {
        public string mensaje { get; set; }
        public Boolean valido { get; set; }
    }
    class ValidaRecoleccion
    {
        public Boolean bandera { get; set; }
    }

    class ValidaFechasRecoleccion
    {
        /// <summary>
        /// Pickup-day settings arrive as strings; only dias_asueto is an array.
        /// </summary>
        public string dias_reco_bd { get; set; }
        public string dias_reco { get; set; }
        public string recolecciones { get; set; }
        public string[] dias_asueto { get; set; }
    }

    class PreGuiaDireccion
    {
        public string Origen { get; set; }
        public string Destino { get; set; }
        public string EstatusCaptura { get; set; }
    }

    class PreGuiaRemitente
    {
        public string EstatusCaptura { get; set; }
        public string Nombre { get; set; }
        public string Calle { get; set; }
        public string No_Exterior { get; set; }
        public string No_Interior { get; set; }
        public string CodigoPostal { get; set; }
        public string Colonia { get; set; }
        public string CiudadPoblacion { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string Telefono { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// Adds no members, so sender and recipient have identical fields, and Obtenercobertura_Ws
    /// fills both the same way.
    /// </summary>
    class PreGuiaDestinatario : PreGuiaRemitente
    {
    }

    class PreGuiaDescripcionPaq
    {
        public string EstatusCaptura { get; set; }
        public int CantidadItems { get; set; }
        /// <summary>
        /// Starts null; nothing here creates the list or keeps it in step with CantidadItems.
        /// </summary>
        public List<PreGuiaConceptos> lstConceptos { get; set; }
        public string Descripcion1 { get; set; }
        public string Descripcion2 { get; set; }
        public string Descripcion3 { get; set; }
        public string Descripcion4 { get; set; }
    }

    /// <summary>
    /// Dimensions are decimal, the type ArmarCadenaCotizadorItem takes for each package.
    /// </summary>
    class PreGuiaConceptos
    {
        public decimal Cantidad { get; set; }
        public decimal Peso { get; set; }
        public decimal Largo { get; set; }
        public decimal Ancho { get; set; }
        public decimal Alto { get; set; }
    }
}
