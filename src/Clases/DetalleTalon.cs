/*
 * Looks up a shipment number in the tracking service and also offers a fixed sample list.
 * ObtenerInformacionTalon_Ws returns the parsed Talon. It records whether the number was found,
 * and any error text, on the DetalleTalon it was called on, so callers read both objects.
 * ObtenerUltimosEmbarques builds its list locally without any request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace dorvira.Clases
{
    class DetalleTalon
    {
        public string sMensajeError { get; set; }
        public Boolean bExisteTalon { get; set; }
        /// <summary>
        /// Maps the JSON key talon onto NumTalon when this type is deserialized.
        /// </summary>
        [JsonProperty(PropertyName = "talon")]
        public string NumTalon { get; set; }
        [JsonProperty(PropertyName = "Error")]
        public string Error { get; set; }

        public DateTime Embarque { get; set; }

        public string Peso { get; set; }
        public string Piezas { get; set; }

        public string Ult_Estado { get; set; }
        public string Utl_Fecha { get; set; }
        public string Ult_Sucursal { get; set; }

        public string Estado { get; set; }
        public string Fecha { get; set; }
        public string Sucursal { get; set; }

        public static List<DetalleTalon> ObtenerUltimosEmbarques()
        {
            DetalleTalon oTalon = null;
            var lstTalon = new List<DetalleTalon>();

            // Runs for i from 1 to 8, giving eight entries named SUCURSAL 1 to SUCURSAL 8, each
            // with the current time formatted by the current culture.
            for (int i = 1; i < 9; i++)
            {
                oTalon = new DetalleTalon()
                {
                    Sucursal = "SUCURSAL " + i.ToString(),
                    Fecha = DateTime.Now.ToString(),
                    Estado = "Enbarque"

                };
                lstTalon.Add(oTalon);
            }
            return lstTalon;
        }




        #region Webservices
        public async Task<Talon> ObtenerInformacionTalon_Ws(string NumTalon)
        {
            var oDetalleTalon = new Talon();
            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.ExpectContinue = false;
                httpClient.BaseAddress = new Uri(App.UrlServicios);

                // GetStringAsync throws on a non-success status, which the catch reports as no
                // reply from the service.
                string respEnviar = await httpClient.GetStringAsync("/WS/AppMobile/wsTraV2.php?rastreo=" + NumTalon);

                if (respEnviar != "")
                {
                    oDetalleTalon = JsonConvert.DeserializeObject<Talon>(respEnviar);
                    // Only the first element is checked. An Error object there means the number
                    // was not found, and its item.msg is shown when present. A null or empty
                    // respuesta throws and takes the catch path.
                    if (oDetalleTalon.respuesta[0].Error != null)
                    {
                        bExisteTalon = false;
                        if (oDetalleTalon.respuesta[0].Error.item.msg != null)
                        {
                            sMensajeError = oDetalleTalon.respuesta[0].Error.item.msg;
                        }
                        else
                            sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
                    }
                    else
                        bExisteTalon = true;
                }
                else
                    bExisteTalon = false;

            }
            catch (Exception ex)
            {
                bExisteTalon = false;
                sMensajeError = "Ocurrio un problema de rastreo con el talon: " + NumTalon + "\n Sin respuesta del servicio";
            }

            // After an exception this is the empty Talon created above, or the parsed one if
            // parsing had finished. Its own bExisteTalon is never set here.
            return oDetalleTalon;
        }
        #endregion

    }


    public class Placeobject
    {
        /// <summary>
        /// Reads the JSON array named postalcodes into places.
        /// </summary>
        [JsonProperty("postalcodes")]
        public Place[] places { get; set; }
    }

    public class Place
    {
        public string placeName { get; set; }
    }

    public class Talon
    {
        public Boolean bExisteTalon { get; set; }
        public Respuesta[] respuesta { get; set; }
    } 

}
