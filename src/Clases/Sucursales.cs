/*
 * Fetches branch data from the carrier's PHP service with Json.NET and keeps the results, with
 * flags the screens check, on a Sucursales object. ObtenersSucursales_Ws fills lstSucursales on
 * its own instance from the offices of the first result. ObtenersSucursalesCercanas_Ws writes onto
 * the Sucursales it is passed. Neither method throws: any failure in the request or the parsing
 * clears the matching flag and sets sMensajeError, and the same object is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace dorvira.Clases
{
    /// <summary>
    /// Client for the branch service: the list of every branch for the picker, and the branches
    /// near a position or in a state for the map.
    /// </summary>
    class Sucursales
    {
        public List<SucursalLista> lstSucursales { get; set; } = new List<SucursalLista>();
        /// <summary>
        /// True only after a call that parsed and found at least one office.
        /// </summary>
        public bool bExitenSucursales { get; set; }
        public bool bExistenSucursalesCerca { get; set; }
        public SucursalesCercanas oSucCercana { get; set; }
        /// <summary>
        /// Only written on failure and not cleared by a later success, so callers should test the
        /// flags rather than this message.
        /// </summary>
        public string sMensajeError { get; set; }

        public async Task<Sucursales> ObtenersSucursales_Ws()
        {
            HttpClient client = new HttpClient();
            string url = App.UrlServicios + "/WS/AppMobile/wsSucV1.php?action=Sucursales";
            try
            {
                // The body is read whatever the HTTP status. A body that does not parse, or that
                // lacks result[0], ends in the catch.
                HttpResponseMessage response = await client.GetAsync(url);
                var jsonString = await response.Content.ReadAsStringAsync();

                // Only the first element of result is read.
                SolicitudGuiaWs oSucursalesWs = JsonConvert.DeserializeObject<SolicitudGuiaWs>(jsonString);
                // A new list replaces the previous one, so a repeated call does not add
                // duplicates.
                lstSucursales = new List<SucursalLista>();
                foreach (Oficialias oOficina in oSucursalesWs.result[0].Oficialias)
                {
                    lstSucursales.Add(new SucursalLista { Nombre = oOficina.Nombre, Url = oOficina.Mapa, Estado = oOficina.Estado });
                }
                bExitenSucursales = lstSucursales.Count > 0;
            }
            catch (Exception ex)
            {
                // lstSucursales may hold an empty or partly filled list here. The false flag tells
                // callers not to use it.
                bExitenSucursales = false;
                sMensajeError = "Ocurrio un problema";
            }
            return this;
        }

        /// <summary>
        /// Asks for the branches in oUbicacion.Estado when it is set, otherwise for those near its
        /// coordinates; the answer is kept on oSucursales, which is returned.
        /// </summary>
        public async Task<Sucursales> ObtenersSucursalesCercanas_Ws(Ubicacion oUbicacion, Sucursales oSucursales)
        {
            HttpClient client = new HttpClient();
            string url = App.UrlServicios + "/WS/AppMobile/wsSucV1.php?action=Cercanas";
            // A set state wins over the coordinates, and an empty string counts as unset.
            if (!string.IsNullOrEmpty(oUbicacion.Estado))
            {
                // Escaping keeps spaces and accents valid in the query, e.g. "Nuevo León" becomes
                // "Nuevo%20Le%C3%B3n".
                url += "&estado=" + Uri.EscapeDataString(oUbicacion.Estado);
            }
            else
            {
                // InvariantCulture keeps the decimal point as '.', e.g.
                // "&latitud=19.4326&longitud=-99.1332", even on a device whose locale writes
                // "19,4326".
                url += "&latitud=" + oUbicacion.Latitud.ToString(CultureInfo.InvariantCulture) + "&longitud=" + oUbicacion.Longitud.ToString(CultureInfo.InvariantCulture);
            }
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                var jsonString = await response.Content.ReadAsStringAsync();

                // A body of "null" gives a null object, and the next line then throws into the
                // catch.
                oSucursales.oSucCercana = JsonConvert.DeserializeObject<SucursalesCercanas>(jsonString);
                // True only when Respuesta is present and non-empty. A reply without that field
                // gives false without an error.
                oSucursales.bExistenSucursalesCerca = oSucursales.oSucCercana.Respuesta != null && oSucursales.oSucCercana.Respuesta.Length > 0;
            }
            catch (Exception ex)
            {
                oSucursales.bExistenSucursalesCerca = false;
                oSucursales.sMensajeError = "Ocurrio un problema";
            }
            return oSucursales;
        }
    }

    public class SucursalLista
    {
        public string Nombre { get; set; }
        public string Url { get; set; }
        public string Estado { get; set; }
    }

    public class SucursalesCercanas
    {
        public SucursalCercana[] Respuesta { get; set; }
    }

    public class SucursalCercana
    {
        public string nombre { get; set; }
        public string domicilio { get; set; }
        public string cp { get; set; }
        public string tipo { get; set; }
        public string mapa { get; set; }
        public string telefonos { get; set; }
        public string[] arrayTelefonos { get; set; }
        public string[] horaAtencion { get; set; }
        public string[] horaLimite { get; set; }
        public double latitud { get; set; }
        public double longitud { get; set; }
    }

    /// <summary>
    /// Where branches are looked for: a position, or a state when Estado is set.
    /// </summary>
    class Ubicacion
    {
        public double Latitud { get; set; }
        public double Longitud { get; set; }
        public string Estado { get; set; }
    }
}
