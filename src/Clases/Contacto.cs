/*
 * Posts a contact message as JSON to the contact service and returns the text of its reply.
 * EnviarCorreo3G serializes the correo whole, so every property, action included, becomes a JSON
 * key. The reply is parsed as RespuestaCorreo, and only its nested msn is copied into a new
 * RestEmail. correo also carries a loose email-format check.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace dorvira.Clases
{
    class Contacto
    {
        /// <summary>
        /// Only HttpRequestException is caught, and then the returned msn stays null; any other
        /// exception, such as one from parsing a body that is not JSON, reaches the caller.
        /// </summary>
        public async Task<RestEmail>EnviarCorreo3G(correo oCorreo)
        {
            var oRestEmail = new RestEmail();
            var Respuesta = new RespuestaCorreo();
            HttpClient client = new HttpClient();

            string url = App.UrlServicios + "/WS/AppMobile/wsContV1.php";

            var post = JsonConvert.SerializeObject(oCorreo);

            HttpResponseMessage response = null;
            string respEnviar = "";
            try
            {
                HttpContent httpContent = new StringContent(post, Encoding.UTF8, "application/json");

                response = await client.PostAsync(url, httpContent);

                respEnviar = await response.Content.ReadAsStringAsync();

                Respuesta = JsonConvert.DeserializeObject<RespuestaCorreo>(respEnviar);
                oRestEmail.msn = Respuesta.RestEmail.msn;
            }
            catch (HttpRequestException e)
            {
            }

            return oRestEmail;
        }
    }

    public class RespuestaCorreo
    {
        public RestEmail RestEmail { get; set; }
    }

    public class RestEmail
    {
        public string msn { get; set; }
    }

    /// <summary>
    /// Contact message sent to the service; the field names are the JSON keys the service reads.
    /// </summary>
    public class correo
    {
        public string action { get; set; }
        public string asunto { get; set; }
        public string nombre { get; set; }
        public string email { get; set; }
        public string telefono { get; set; }
        public string poblacion { get; set; }
        public string mensaje { get; set; }

        public bool ValidarformatoCorreo(string sCorreo)
        {
            return Regex.IsMatch(sCorreo ?? "", @"^[^@\s]+@[^@\s]+\.[A-Za-z]{2,}$");
        }
    }
}
