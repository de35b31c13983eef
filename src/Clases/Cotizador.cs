/*
 * Talks to the coverage, quote, coupon and postal-code services for a shipment quote. A Cotizador
 * holds the shipment inputs and also receives results. For the coverage and quote calls the whole
 * argument, public fields included, is serialized as the POST body. Availability flags, place
 * names, sMensajeError and a freshly seeded PreGuia are written back onto the instance the method
 * runs on. Obtenercobertura_Ws copies CP_Origen, CP_destino and the colony names from that
 * instance into the new PreGuia. ArmarCadenaCotizadorItem builds query-string fragments for
 * packages, and ObtenerColoniasCP_Ws lists the colonies of a postal code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace dorvira.Clases
{
    class Cotizador
    {
        /// <summary>
        /// Newtonsoft serializes public fields along with properties, so these flags and oPreGuia
        /// also travel in the request body of the coverage and quote calls.
        /// </summary>
        public Boolean DisponibilidadTerrestre = false;
        public Boolean DisponibilidadAerea = false;
        public Boolean bCotizacionSatisfactoria = false;
        /// <summary>
        /// Replaced with a new PreGuia by each Obtenercobertura_Ws call that finds coverage, and
        /// left as it was otherwise.
        /// </summary>
        public PreGuia oPreGuia;
        
        #region Atributos - Propiedades

        /// <summary>
        /// origen, OrigenName, destino and DestinoName are overwritten from the coverage reply when
        /// a service is available.
        /// </summary>
        public string origen { get; set; }
        public string CP_Origen { get; set; }
        public string ClaveColoniaOrigen { get; set; }
        public string OrigenName { get; set; }
        public string NombreColoniaOrigen { get; set; }

        public string destino { get; set; }
        public string CP_destino { get; set; }
        public string ClaveColoniaDestino { get; set; }
        public string DestinoName { get; set; }
        public string NombreColoniaDestino { get; set; }

        /// <summary>
        /// Kept as strings, unlike the matching booleans of PreGuia, and sent to the services as
        /// given.
        /// </summary>
        public string ConRecoleccion { get; set; }
        public string ConEntregaDomicilio { get; set; }
        public string ConRetencionIVA { get; set; }

        public double ValorDeclarado { get; set; }
        public string CodigoPromocion { get; set; }

        /// <summary>
        /// Holds the text of the last failure. Each web method sets it only on its own error paths,
        /// and only the coverage and quote calls clear it first.
        /// </summary>
        public string sMensajeError { get; set; }

        public Boolean bCobertura { get; set; }
        public string datosForm { get; set; }

        #endregion

        /// <summary>
        /// Returns this instance, not the argument: the argument only supplies the request body,
        /// and all results land on this object.
        /// </summary>
        public async Task<Cotizador> Obtenercobertura_Ws(Cotizador oCotizador)
        {
            // Cleared first so the flags and message from a previous call cannot survive a failed
            // one.
            sMensajeError = "";
            bCobertura = false;
            DisponibilidadTerrestre = false;
            DisponibilidadAerea = false;

            Cobertura oCobertura = new Cobertura();

            HttpClient client = new HttpClient();

            string url = App.UrlServicios + "/WS/AppMobile/wsCobV1.php";

            var post = JsonConvert.SerializeObject(oCotizador);

            HttpResponseMessage response = null;
            string respEnviar = "";
            try
            {
                HttpContent httpContent = new StringContent(post, Encoding.UTF8, "application/json");

                response = await client.PostAsync(url, httpContent);

                respEnviar = await response.Content.ReadAsStringAsync();

                oCobertura = JsonConvert.DeserializeObject<Cobertura>(respEnviar);
                if (oCobertura != null)
                {
                    if (oCobertura.respuesta != null)
                    {
                        #region Que Tipo de servicio esta Disponible
                        // Only the first element of respuesta is read, and ERRORES of 0 marks a
                        // service as available. An empty array, or a missing terrestre or aereo
                        // part, throws, and the catch turns that into the generic communication
                        // message.
                        if (oCobertura.respuesta[0].terrestre.ERRORES == 0)
                        {
                            DisponibilidadTerrestre = true;
                            origen = oCobertura.respuesta[0].terrestre.origen;
                            OrigenName = oCobertura.respuesta[0].terrestre.OrigenName;
                            destino = oCobertura.respuesta[0].terrestre.destino;
                            DestinoName = oCobertura.respuesta[0].terrestre.DestinoName;
                        }
                        // Checked after the ground case, so when both services are available the
                        // air values of origen, destino and their names win.
                        if (oCobertura.respuesta[0].aereo.ERRORES == 0)
                        {
                            DisponibilidadAerea = true;
                            origen = oCobertura.respuesta[0].aereo.origen;
                            OrigenName = oCobertura.respuesta[0].aereo.OrigenName;
                            destino = oCobertura.respuesta[0].aereo.destino;
                            DestinoName = oCobertura.respuesta[0].aereo.DestinoName;
                        }

                        // Only one error message is kept, with ground first. If ground is
                        // unavailable its error is shown even when air is available and bCobertura
                        // ends true. The air error shows only when ground is available and air is
                        // not, and with both available sMensajeError stays empty.
                        if (!DisponibilidadTerrestre)
                        {
                            sMensajeError = oCobertura.respuesta[0].terrestre.Error.error + ": " + oCobertura.respuesta[0].terrestre.Error.msg;
                        }
                        else if (!DisponibilidadAerea)
                        {
                            sMensajeError = oCobertura.respuesta[0].aereo.Error.error + ": " + oCobertura.respuesta[0].aereo.Error.msg;
                        }
                        #endregion

                        if (DisponibilidadTerrestre || DisponibilidadAerea)
                        {
                            bCobertura = true;
                            // Each section is created empty and non-null. oDireccion is not
                            // created here and stays null.
                            this.oPreGuia = new PreGuia();
                            this.oPreGuia.SucursalOrigen = oCobertura.respuesta[0].remitente.nombre_sucursal;
                            this.oPreGuia.SucursalDestino = oCobertura.respuesta[0].destinatario.nombre_sucursal;
                            this.oPreGuia.oFacturacion = new PreGuiaFacturacion();
                            this.oPreGuia.oRecoleccionPaq = new PreGuiaRecoleccionPaq();
                            this.oPreGuia.oDescripcionPaq = new PreGuiaDescripcionPaq();
                            this.oPreGuia.oNotificaciones = new PreGuiaNotificaciones();

                            var oRemitente = new PreGuiaRemitente();
                            // Postal code and colony name come from this instance, while city,
                            // state and country come from the reply's remitente part; the
                            // recipient below follows the same split.
                            oRemitente.CodigoPostal = this.CP_Origen;
                            oRemitente.Colonia = this.NombreColoniaOrigen;
                            oRemitente.CiudadPoblacion = oCobertura.respuesta[0].remitente.Poblacion;
                            oRemitente.Estado = oCobertura.respuesta[0].remitente.estado;
                            oRemitente.Pais = oCobertura.respuesta[0].remitente.pais;
                            this.oPreGuia.oRemitente = oRemitente;

                            var oDestinatario = new PreGuiaDestinatario();
                            oDestinatario.CodigoPostal = this.CP_destino;
                            oDestinatario.Colonia = this.NombreColoniaDestino;
                            oDestinatario.CiudadPoblacion = oCobertura.respuesta[0].destinatario.Poblacion;
                            oDestinatario.Estado = oCobertura.respuesta[0].destinatario.estado;
                            oDestinatario.Pais = oCobertura.respuesta[0].destinatario.pais;
                            this.oPreGuia.oDestinatario = oDestinatario;
                        }
                    }
                    else { sMensajeError = "Ocurrio un problema con la comunicacion del servicio!!"; }
                }
                else { sMensajeError = "Ocurrio un problema con la comunicacion del servicio!!"; }
            }
            catch (Exception ex)
            {
                sMensajeError = "Ocurrio un problema con la comunicacion del servicio!!";
            }

            // Decodes only the five lowercase acute-vowel entities; any other HTML entity, such as
            // an uppercase or tilde form, stays in the message as received.
            if (sMensajeError != "")
            {
                sMensajeError = sMensajeError.Replace("&aacute;", "á");
                sMensajeError = sMensajeError.Replace("&eacute;", "é");
                sMensajeError = sMensajeError.Replace("&iacute;", "í");
                sMensajeError = sMensajeError.Replace("&oacute;", "ó");
                sMensajeError = sMensajeError.Replace("&uacute;", "ú");
            }
            return this;
        }

        #region Cotizador

        /// <summary>
        /// Posts the whole argument and returns the parsed quote. bCotizacionSatisfactoria is set
        /// true on a non-null result and false on an exception, but it is not reset at the start. A
        /// reply of "null" therefore leaves its earlier value and returns null.
        /// </summary>
        public async Task<CotizadorWs> ObtenerCotizacion_Ws(Cotizador oCotizador)
        {
            sMensajeError = "";
            var oCotizadorItems = new CotizadorWs();
            HttpClient client = new HttpClient();

            string url = App.UrlServicios + "/WS/AppMobile/wsCotV1.php";

            var post = JsonConvert.SerializeObject(oCotizador);

            HttpResponseMessage response = null;
            string respEnviar = "";
            try
            {
                HttpContent httpContent = new StringContent(post, Encoding.UTF8, "application/json");
                response = await client.PostAsync(url, httpContent);

                respEnviar = await response.Content.ReadAsStringAsync();
                // Removes everything from a < to the next > on the same line, because . does not
                // cross a newline. For example "<br />{"result":[]}" becomes "{"result":[]}".
                string respReporte = Regex.Replace(respEnviar, @"<.*?>", string.Empty);

                oCotizadorItems = JsonConvert.DeserializeObject<CotizadorWs>(respReporte);
                if (oCotizadorItems != null)
                {
                    bCotizacionSatisfactoria = true;
                }
            }
            catch (Exception ex)
            {
                bCotizacionSatisfactoria = false;
            }

            // After an exception this is still the empty CotizadorWs created above, with result
            // and Dir null.
            return oCotizadorItems;
        }

        /// <summary>
        /// The coupon, origin and destination are URL-encoded into the query string.
        /// </summary>
        public async Task<ValidadorCupon> VerificarCupon_Ws(string Origen, string Destino, string Cupon)
        {
            // On any failure the empty ValidadorCupon, with status false, is returned, and the
            // error text goes to this Cotizador's sMensajeError rather than to the coupon object's
            // own field.
            HttpClient client = new HttpClient();
            ValidadorCupon oVal = new ValidadorCupon();
            
            string url = App.UrlServicios + "/WS/AppMobile/wsCuponV1.php?action=cupon&";
            // For Cupon "A B", Origen "O1" and Destino "D2" the tail is
            // "codprom=A%20B&Origen=O1&Destino=D2"; a null argument becomes an empty value.
            string urlRestFull = url + "codprom=" + Uri.EscapeDataString(Cupon ?? "") + "&Origen=" + Uri.EscapeDataString(Origen ?? "") + "&Destino=" + Uri.EscapeDataString(Destino ?? "");

            try
            {
                HttpResponseMessage response = await client.GetAsync(urlRestFull);

                var jsonString = await response.Content.ReadAsStringAsync();

                // A reply of "null" keeps the empty default instead of returning null. GetAsync
                // does not throw on a non-success status, so such a body is parsed like any other.
                oVal = JsonConvert.DeserializeObject<ValidadorCupon>(jsonString) ?? oVal;
            }
            catch (Exception ex)
            {
                sMensajeError = "Ocurrio un problema";
            }
            return oVal;
        }


        /// <summary>
        /// Builds one package as bracketed query parameters, with %5B and %5D being [ and ]; for
        /// Carton 2 and weight 5 it gives "&amp;P%5B2%5D=5". A zero or negative value leaves its
        /// parameter empty. decimal.ToString uses the current culture, so a comma decimal separator
        /// can appear.
        /// </summary>
        public string ArmarCadenaCotizadorItem(decimal NoBultos, decimal Peso, decimal Largo, decimal Ancho, decimal Alto, decimal TotalMetros, decimal TotalPeso, int Carton)
        {
            // Each call yields the same seven parameters in the order C, P, L, A, T, Mta, Pta, all
            // indexed by Carton, so fragments with different Carton values can be joined without
            // their keys clashing.
            string sCadenaBultos = "";

            sCadenaBultos = sCadenaBultos + "&C%5B" + Carton.ToString() + "%5D=";
            if (NoBultos > 0) { sCadenaBultos = sCadenaBultos + NoBultos.ToString(); }
            sCadenaBultos = sCadenaBultos + "&P%5B" + Carton.ToString() + "%5D=";
            if (Peso > 0) { sCadenaBultos = sCadenaBultos + Peso.ToString(); }
            sCadenaBultos = sCadenaBultos + "&L%5B" + Carton.ToString() + "%5D=";
            if (Largo > 0) { sCadenaBultos = sCadenaBultos + Largo.ToString(); }
            sCadenaBultos = sCadenaBultos + "&A%5B" + Carton.ToString() + "%5D=";
            if (Ancho > 0) { sCadenaBultos = sCadenaBultos + Ancho.ToString(); }
            sCadenaBultos = sCadenaBultos + "&T%5B" + Carton.ToString() + "%5D=";
            if (Alto > 0) { sCadenaBultos = sCadenaBultos + Alto.ToString(); }
            sCadenaBultos = sCadenaBultos + "&Mta%5B" + Carton.ToString() + "%5D=";
            if (TotalMetros > 0) { sCadenaBultos = sCadenaBultos + TotalMetros.ToString(); }
            sCadenaBultos = sCadenaBultos + "&Pta%5B" + Carton.ToString() + "%5D=";
            if (TotalPeso > 0) { sCadenaBultos = sCadenaBultos + TotalPeso.ToString(); }
            return sCadenaBultos;
        }
        #endregion


        #region Colonias CP Origen - Destino
        /// <summary>
        /// With SolicitaCP_Origen true only the origin code is sent and only the Origen list is
        /// read. Otherwise both codes are sent and only the Destino list is read.
        /// </summary>
        public async Task<ValidadorColonias> ObtenerColoniasCP_Ws(string CP_Origen, string CP_destino, Boolean SolicitaCP_Origen)
        {
            var oDetalle = new ValidadorColonias();
            string url = "";
            oDetalle.bExisteCP = false;
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.BaseAddress = new Uri(App.UrlServicios);

                if (SolicitaCP_Origen)
                {
                    url = "/WS/AppMobile/wsColCotV1.php?origenCP=" + CP_Origen;
                }
                else
                {
                    url = "/WS/AppMobile/wsColCotV1.php?origenCP=" + CP_Origen + "& destinoCP=" + CP_destino;
                }

                // GetStringAsync throws on a non-success status, which lands in the catch below.
                string respEnviar = await httpClient.GetStringAsync(url);
                if (respEnviar != "")
                {
                    // A body of "null" keeps the empty answer, so bExisteCP stays false.
                    oDetalle = JsonConvert.DeserializeObject<ValidadorColonias>(respEnviar) ?? oDetalle;
                    if (oDetalle.respuesta != null)
                    {
                        if (SolicitaCP_Origen)
                        {
                            if (oDetalle.respuesta.Origen != null)
                            {
                                // Flattens the reply's colony array into clave and nombre pairs. A
                                // reply that has the side but no colonias array throws here and
                                // ends in the catch.
                                oDetalle.respuesta.lstColonias = new List<CotizadorColoniasCP>();
                                for (var i = 0; i < oDetalle.respuesta.Origen.colonias.Length; i++)
                                {
                                    oDetalle.respuesta.lstColonias.Add(new CotizadorColoniasCP { clave = oDetalle.respuesta.Origen.colonias[i].clave, nombre = oDetalle.respuesta.Origen.colonias[i].nombre });

                                }
                                // Set even when the array was empty, so bExisteCP can be true with
                                // an empty lstColonias.
                                oDetalle.bExisteCP = true;
                            }
                        }
                        else if (oDetalle.respuesta.Destino != null)
                        {
                            oDetalle.respuesta.lstColonias = new List<CotizadorColoniasCP>();
                            for (var i = 0; i < oDetalle.respuesta.Destino.colonias.Length; i++)
                            {
                                oDetalle.respuesta.lstColonias.Add(new CotizadorColoniasCP { clave = oDetalle.respuesta.Destino.colonias[i].clave, nombre = oDetalle.respuesta.Destino.colonias[i].nombre });

                            }
                            oDetalle.bExisteCP = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure text is stored on the Cotizador; the returned ValidadorColonias
                // carries no message.
                oDetalle.bExisteCP = false;
                sMensajeError = "Ocurrio un problema con la obtencion de colonias. Sin respuesta del servicio";
            }

            return oDetalle;
        }
        #endregion
    }

    public class Cobertura
    {
        /// <summary>
        /// Read only at index 0 by Obtenercobertura_Ws.
        /// </summary>
        public Respuesta[] respuesta { get; set; }
    }


    public class CotizadorWs
    {
        public Result[] result { get; set; }
        public DireccionOrigenDestino Dir { get; set; }
        public string urlTerminos { get; set; }
    }

    
    public class ValidadorColonias
    {
        /// <summary>
        /// Starts false; ObtenerColoniasCP_Ws sets it true after copying the requested colony list.
        /// </summary>
        public Boolean bExisteCP = false;
        public Respuesta respuesta { get; set; }
    }

    public class ValidadorCupon
    {
        /// <summary>
        /// Stays false when the reply lacks it or the call fails.
        /// </summary>
        public Boolean status { get; set; }
        public string cod { get; set; }
        public string sMensajeError { get; set; }
    }

    public class DireccionOrigenDestino
    {
        public string Ori { get; set; }
        public string Des { get; set; }
    }
    public class CotizadorColoniasCP
    {
        /// <summary>
        /// Flat copy of one colony, filled from whichever side ObtenerColoniasCP_Ws requested.
        /// </summary>
        public string clave { get; set; }
        public string nombre { get; set; }

    }
}
