/*
 * Checks the tracking screens through full app sessions against the stub services, reading the
 * printed screen text. The checks cover manual lookup and its alerts, delivered and in-transit
 * shipments, scanning, the saved list with deletion, and the history, signature and evidence
 * views. Each session starts as a fresh install and first accepts the terms.
 */
using Xunit;

namespace Tests
{
    public class RastreoTests
    {
        [Fact]
        public void Rastrear_muestra_el_detalle_del_servicio_o_su_mensaje()
        {
            // The first tap has an empty entry and raises the empty-talón alert. The value typed
            // with a space comes back in the not-found alert as XX999, so the space is dropped
            // before the search.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tap btnConsultarTalon", "type EntryTalon XX 999", "tap btnConsultarTalon",
                "type EntryTalon MTY00012345", "tap btnConsultarTalon", "show"));
            Assert.Contains("ALERT Validacion: Ingrese un numero de talon!!", salida);
            Assert.Contains("ALERT Validación: No se encontró información del talón XX999", salida);
            Assert.Contains("Label lblFechaEmbarque: 02/12/2026", salida);
            Assert.Contains("Label lblDestino: CIUDAD DE MEXICO", salida);
            Assert.Contains("Label lblPeso: 12.5", salida);
            Assert.Contains("Label lblPiezas: 2", salida);
            Assert.Contains("Label lbl_UE_Estado: Entregado", salida);
            Assert.Contains("Label lbl_UE_Recibio: Recibió: JUAN PEREZ", salida);
            Assert.Contains("Label lblPorcentajeAvance: 100 %", salida);
        }

        [Fact]
        public void Un_envio_en_transito_avanza_hasta_su_ultimo_estado()
        {
            // An in-transit shipment shows 30 % progress and, unlike a delivered one, no receiver
            // label at all.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y("type EntryTalon MTY00067890", "tap btnConsultarTalon", "show"));
            Assert.Contains("Label lbl_UE_Estado: En Transito", salida);
            Assert.Contains("Label lblPorcentajeAvance: 30 %", salida);
            Assert.DoesNotContain("lbl_UE_Recibio", salida);
        }

        [Fact]
        public void Escanear_busca_un_talon_de_11_caracteres_y_rechaza_otro_formato()
        {
            // A five-character scan is rejected. A fourteen-character scan still tracks, and the
            // title label shows only its first 11 characters.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tap btnConsultarTalonScanner", "scan ABCDE",
                "tap btnConsultarTalonScanner", "scan MTY00067890XYZ", "show"));
            Assert.Contains("ALERT Validacion:  Formato de talon incorrecto!!", salida);
            Assert.Contains("Label lblnomTalon: MTY00067890", salida);
        }

        [Fact]
        public void La_lista_guarda_lo_rastreado_abre_su_rastreo_y_borra_al_confirmar()
        {
            // Each answer command comes before the tap that opens the confirmation, so the first
            // delete is declined and the second one is accepted.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "type EntryTalon MTY00012345", "tap btnConsultarTalon", "back",
                "type EntryTalon GDL00011111", "tap btnConsultarTalon", "back",
                "tap btnListaRastreo", "show", "pick ListaUsuarios GDL00011111", "show", "back",
                "answer No", "tap imgEliminar 0", "answer Si", "tap imgEliminar 0", "show"));
            // Cutting at the first list header keeps the first list show and everything after it,
            // so both tracked talones must appear there.
            var lista = salida.Substring(salida.IndexOf("(ListaTalones)"));
            Assert.Contains("Label: GDL00011111", lista);
            Assert.Contains("Label: MTY00012345", lista);
            Assert.Contains("Label lblnomTalon: GDL00011111", salida);
            Assert.Contains("ALERT Aviso: Se eliminó el registro", salida);
            // Only the last list show is kept. The row 0 removed just before must be GDL00011111,
            // the talón tracked last.
            var despues = salida.Substring(salida.LastIndexOf("(ListaTalones)"));
            Assert.DoesNotContain("GDL00011111", despues);
            Assert.Contains("MTY00012345", despues);
        }

        [Fact]
        public void Un_envio_entregado_muestra_historial_firma_y_evidencias()
        {
            // The history popup is closed with btnSalir before the signature view opens.
            // btnGuardar on the signature and btnDescargar on the evidence each print an OPEN line
            // for their file.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "type EntryTalon MTY00012345", "tap btnConsultarTalon",
                "tap btnHistorialEmbarques", "show", "tap btnSalir",
                "tap btnVerFirma", "show", "tap btnGuardar", "tap btnSalir",
                "tap btnVerEvidencia", "tap https://evidencias.example/evidencias/MTY00012345-1.pdf", "show", "tap btnDescargar"));
            Assert.Contains("(HistorialRastreo)", salida);
            Assert.Contains("Label: EN RUTA DE ENTREGA", salida);
            Assert.Contains("row 4:", salida);
            Assert.Contains("Image imgFirma: Uri: https://evidencias.example/firmas/MTY00012345.png", salida);
            Assert.Contains("WebView webView: https://evidencias.example/evidencias/MTY00012345-1.pdf", salida);
            Assert.Contains("OPEN https://evidencias.example/firmas/MTY00012345.png", salida);
            Assert.Contains("OPEN https://evidencias.example/evidencias/MTY00012345-1.pdf", salida);
        }
    }
}
