/*
 * Drives the app through scripted steps (tab, type, tap, pick, show) passed to Telefono.Sesion,
 * and checks the text it returns, which holds ALERT lines, control dumps and OPEN or WHATSAPP
 * lines for links. One test takes the contact form from rejected input to a sent message, then
 * reads the saved message file. The other opens and closes every service popup, follows the chat
 * link from one of them and opens both guide documents, ending back on the services page.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ContactoServiciosTests
    {
        [Fact]
        public void Contacto_valida_envia_y_limpia_el_formulario()
        {
            // The form is sent three times: a two-letter name is rejected, then an incomplete
            // e-mail, and only the third send has every field filled.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Contacto", "type EntryContacto_Nombre Al", "tap btnEnviarEmail",
                "type EntryContacto_Nombre Ana Lopez", "type EntryContacto_Email ana@", "tap btnEnviarEmail",
                "type EntryContacto_Email ana@correo.mx", "type EntryContacto_Telefono 8112345678", "type EntryContacto_Ciudad Monterrey",
                "pick PickerContacto_Asunto Cotización", "type EntryContacto_Comentarios Quiero cotizar un envio", "tap btnEnviarEmail",
                "show", "tap ImgWhats", "tap ImgFace", "tap ImgMessenger"));
            Assert.Contains("ALERT Validacion: Favor de capturar un nombre", salida);
            Assert.Contains("ALERT Validacion: Favor de capturar un e-email", salida);
            Assert.Contains("ALERT Contacto: GRACIAS POR SUS COMENTARIOS. NOS COMUNICAREMOS CON USTED", salida);
            // A successful send empties the form, so the name entry dumps as an empty string.
            Assert.Contains("Entry EntryContacto_Nombre: ''", salida);
            Assert.Contains("-> Comentarios", salida);
            Assert.Contains("WHATSAPP +525550000000: ¡Hola Ejemplo Carga!", salida);
            Assert.Contains("OPEN fb://page/000000000000000", salida);
            Assert.Contains("OPEN https://m.me/ejemplocarga", salida);
            // The send appends one line to the Telefono.Mensajes file, so its last line is this
            // message.
            var guardado = File.ReadAllLines(Telefono.Mensajes).Last();
            // The subject picked as text is stored as its code, not its label.
            Assert.Contains("\"asunto\":\"03\"", guardado);
            Assert.Contains("\"mensaje\":\"Quiero cotizar un envio\"", guardado);
        }

        [Fact]
        public void Cada_servicio_abre_y_cierra_su_ventana_y_las_guias_abren_su_pdf()
        {
            // Each suffix becomes a btnServicio button, and the popup names checked below follow
            // the same order.
            var botones = new[] { "Paqueteria", "Carga", "Aereo", "Inter", "Centroa", "Nortea", "Complementos", "Digitales", "Pallet" };
            // Each button is tapped, dumped and closed with Cerrar before the next one, so every
            // dump shows one popup. After that, the chat link is tapped from inside the
            // international popup.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y("tab Servicios")
                .Y(botones.SelectMany(b => new[] { "tap btnServicio" + b, "show", "tap Cerrar" }).ToArray())
                .Y("tap btnServicioInter", "tap ImgWhats", "tap Cerrar", "tap btnCondicionesServicio", "show", "tap btnSalir", "tap btnPreguntasFrecuentes", "show", "tap btnSalir", "show"));
            foreach (var popup in new[] { "ServicioPaqueteria", "ServicioCarga", "ServicioAereoExpress", "ServicioInternacional", "ServicioCentroamerica",
                                          "ServicioNorteamerica", "ServicioComplementario", "ServicioDigital", "ServicioPallet" })
                Assert.Contains($"({popup})", salida);
            // The chat text carries the name of the service whose popup it was opened from.
            Assert.Contains("WHATSAPP +525550000000: ¡Hola Zalroto! (Carga Aérea Internacional)", salida);
            Assert.Contains("WebView webView: https://www.paqueteria.example/3G/ZURYKA2DO/FOTG754_2020.pdf", salida);
            Assert.Contains("WebView webView: https://www.paqueteria.example/3G/ZURYKA2DO/ApiQyA3G.pdf", salida);
            Assert.DoesNotContain("ERROR", salida);
            // The dump after the last btnSalir must begin with the Servicios page, which shows
            // that every popup and document page was closed.
            Assert.StartsWith("> show\n== Servicios (ContentPage)", salida.Substring(salida.LastIndexOf("> show")));
        }
    }
}
