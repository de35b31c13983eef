/*
 * Checks the terms screen on a first start, and that accepting it is remembered by later sessions
 * that keep the database.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class TerminosTests
    {
        [Fact]
        public void AceptarLleva_a_home_y_el_siguiente_inicio_ya_no_pregunta()
        {
            var primera = Telefono.Sesion(true, "show", "tap btnPrivacidadIntegral", "show", "tap btnSalir", "tap btnAceptar", "show");
            Assert.Contains("(TerminosCondiciones)", primera);
            Assert.Contains("WebView webView: https://www.transportes.example/aviso/integral.pdf", primera);
            Assert.Contains("== Rastreo", primera);
            Assert.Equal(6, ((TabbedPage)Telefono.Actual.Top.Parent).Children.Count);

            var segunda = Telefono.Sesion(false, "show");
            // A second session that keeps the database must print Rastreo right after its first
            // command, with no terms screen before it.
            Assert.StartsWith("> show\n== Rastreo", segunda);
        }

        [Fact]
        public void Sin_aceptar_el_siguiente_inicio_vuelve_a_los_terminos()
        {
            Telefono.Sesion(true, "tap btnSolicitudDerechos", "tap btnSalir");
            // Opening a document and closing it does not count as accepting the terms.
            Assert.Contains("(TerminosCondiciones)", Telefono.Sesion(false, "show"));
        }
    }
}
