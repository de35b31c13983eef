/*
 * Checks the branches tab with and without a location. The position comes from the DORVIRA_GPS
 * environment variable, which the first test sets and always clears in finally so that later
 * sessions start without one.
 */
using System;
using Xunit;

namespace Tests
{
    public class SucursalesTests
    {
        [Fact]
        public void Con_GPS_muestra_las_cercanas_y_su_informacion_y_las_del_estado_elegido()
        {
            Environment.SetEnvironmentVariable("DORVIRA_GPS", "25.68,-100.31");
            try
            {
                var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                    "tab Sucursales", "show", "tap MONTERREY NORTE", "show", "tap btnMarcar", "tap btnLlegar", "tap ImgWhats", "tap Cerrar",
                    "pick PickerSucursales_sucursal GUADALAJARA CENTRO", "show"));
                Assert.Contains("Sucursal: MONTERREY CENTRO | MONTERREY NORTE | MEXICO JUAREZ | GUADALAJARA CENTRO | MERIDA CENTRO", salida);
                // Output before the branch tap covers only the first map near the set position,
                // which pins MONTERREY CENTRO but not MEXICO JUAREZ.
                var cercanas = salida.Substring(0, salida.IndexOf("> tap MONTERREY NORTE"));
                Assert.Contains("pin: MONTERREY CENTRO", cercanas);
                Assert.DoesNotContain("pin: MEXICO JUAREZ", cercanas);
                Assert.Contains("Label lblDireccion: AV. UNIVERSIDAD 1500, ANAHUAC C.P. 66450@Ocurre", salida);
                Assert.Contains("Label lblHoraLimite: Lunes a Viernes 16:00 ", salida);
                Assert.Contains("AwesomeHyperLinkLabel lblTelefono: 8155500110", salida);
                Assert.Contains("DIAL 8155500110", salida);
                // Navigation targets the branch's own coordinates, not the phone position set
                // above.
                Assert.Contains("OPEN google.navigation:q=25.73,-100.31&mode=d", salida);
                Assert.Contains("WHATSAPP +525550100000:", salida);
                Assert.Contains("pin: GUADALAJARA CENTRO (20.6767,-103.3475)", salida);
            }
            finally { Environment.SetEnvironmentVariable("DORVIRA_GPS", null); }
        }

        [Fact]
        public void Sin_GPS_pide_activarlo()
        {
            // No DORVIRA_GPS is set here, so the tab asks for GPS and places no pins.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y("tab Sucursales", "show"));
            Assert.Contains("Label lbl_Susursales_GPS: Favor de activar su GPS", salida);
            Assert.DoesNotContain("pin:", salida);
        }
    }
}
