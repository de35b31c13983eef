/*
 * Tests invoice download and re-invoicing through Telefono.Sesion scripts, reading ALERT lines,
 * entry and label dumps, and OPEN lines for document links from the returned text. The download
 * tests cover an empty folio, a folio with all its documents, a scanned talón that has only its
 * carta porte, and an unknown folio. The re-invoicing tests cover missing or non-numeric amounts,
 * a malformed talón, an amount that differs from the invoice, RFC checks and a required bank
 * account.
 */
using Xunit;

namespace Tests
{
    public class FacturacionTests
    {
        [Fact]
        public void Descargar_muestra_los_documentos_que_existen_con_sus_ligas()
        {
            // The first download tap has an empty folio, so it only raises the alert. The second
            // uses a folio that has documents.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Facturación", "tap btnDescargaFact",
                "type EntryFolioFact F1001", "tap btnDescargaFact", "show",
                "tap ImgCartaPorte", "tap ImgFactCdfi", "tap ImgCompFactXml"));
            Assert.Contains("ALERT Validacion: Ingrese un numero de folio o talón!!", salida);
            // After the download, the folio entry shows the talón the folio belongs to, not the
            // folio that was typed.
            Assert.Contains("Entry EntryFolioFact: 'MTY00012345'", salida);
            Assert.Contains("Image ImgCompFactXml", salida);
            // The carta porte link is built from the talón, while the invoice and complement links
            // use the folio.
            Assert.Contains("OPEN https://facturas.example/cartaporte/MTY00012345.pdf", salida);
            Assert.Contains("OPEN https://facturas.example/factura/F1001.pdf", salida);
            Assert.Contains("OPEN https://facturas.example/complemento/F1001.xml", salida);
        }

        [Fact]
        public void Solo_la_carta_porte_o_el_mensaje_del_servicio_cuando_no_hay_factura()
        {
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Facturación", "tap btnConsultarTalonScannerFact", "scan GDL00011111", "show",
                "type EntryFolioFact ZZZ", "tap btnDescargaFact", "show"));
            // Cuts from the first dump to the last one, so only the scanned talón's result is
            // checked.
            var carta = salida.Substring(salida.IndexOf("> show"), salida.LastIndexOf("> show") - salida.IndexOf("> show"));
            Assert.Contains("Image ImgCartaPorte", carta);
            Assert.DoesNotContain("ImgFactCdfi", carta);
            Assert.Contains("Label lblErrorFacturas: No se encontró información del talón/folio ZZZ", salida);
        }

        [Fact]
        public void Refacturar_con_datos_validos_da_la_nueva_factura()
        {
            // The first btnRastrearFact has no amount. The first btnRefacturar runs with payment
            // type 1 and no bank account, so only the third attempt, made after the account is
            // typed, goes through.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Facturación", "type EntryTalonReFact MTY00067890", "tap btnRastrearFact",
                "type EntryImporteReFact 812", "tap btnRastrearFact", "show", "tap rbDatosRefact", "show",
                "type EntryRazonSocial MATERIALES DEL NORTE SA", "type EntryRFC M&N010101AB1", "pick pickTipoSustitucion 1", "pick pickMetodoPago 0",
                "pick pickUsoCFDI 0", "pick pickTipoPago 1", "pick pickRetIVA 0", "tap btnRefacturar",
                "type EntryCtaBancaria 0123", "tap btnRefacturar", "show", "tap ImgFactCdfi"));
            Assert.Contains("ALERT Validacion: Ingrese el importe total!!", salida);
            Assert.Contains("Label lblNombreRem: FERRETERA REGIOMONTANA SA DE CV", salida);
            Assert.Contains("Label: FLETE TERRESTRE", salida);
            // The total is shown with two decimals, from the 812 typed.
            Assert.Contains("Label lblTotal: Total: 812.00", salida);
            Assert.Contains("Picker pickUsoCFDI: Uso de CFDI: Gastos en general | Por definir", salida);
            Assert.Contains("ALERT Validación: Ingrese una cuenta bancaria para el tipo de pago seleccionado", salida);
            Assert.Contains("ALERT Mensaje: La refacturación se hizo correctamente", salida);
            Assert.Contains("Image ImgFactCdfi", salida.Substring(salida.LastIndexOf("> show")));
            // The new invoice must be an F1 folio with three digits, and not F1002.
            Assert.Matches(@"OPEN https://facturas.example/factura/F1\d{3}\.pdf", salida);
            Assert.DoesNotContain("OPEN https://facturas.example/factura/F1002.pdf", salida);
        }

        [Fact]
        public void Un_importe_distinto_o_una_refacturacion_rechazada_muestran_el_motivo()
        {
            // A non-numeric amount ("mil") gets the same alert as a missing one. Next come a
            // malformed talón, then an amount that differs from the invoice, which is left with
            // back. After that comes an empty RFC and one too short to be valid.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Facturación", "type EntryTalonReFact MTY00012345", "type EntryImporteReFact mil", "tap btnRastrearFact",
                "type EntryTalonReFact MTY-123", "type EntryImporteReFact 1000", "tap btnRastrearFact",
                "type EntryTalonReFact MTY00012345", "type EntryImporteReFact 1000", "tap btnRastrearFact", "show", "back",
                "type EntryTalonReFact MTY00012345", "type EntryImporteReFact 1450", "tap btnRastrearFact", "tap rbDatosRefact",
                "type EntryRFC", "tap btnRefacturar", "type EntryRFC CNO0501", "pick pickTipoSustitucion 1", "pick pickMetodoPago 0",
                "pick pickUsoCFDI 0", "pick pickTipoPago 0", "pick pickRetIVA 0", "tap btnRefacturar", "show"));
            Assert.Contains("ALERT Validacion: Ingrese el importe total!!", salida);
            Assert.Contains("ALERT Error: El Talón proporcionado: MTY-123, no es válido favor de revisarlo.", salida);
            Assert.Contains("Label lblMensajeError: El importe no coincide con el total de la factura", salida);
            Assert.Contains("ALERT Validación: Ingrese un RFC", salida);
            Assert.Contains("Label lblMensajeError: El RFC CNO0501 no tiene un formato válido", salida);
            // After a rejected re-invoicing, the button offers a retry.
            Assert.Contains("Button btnRefacturar: [REINTENTAR REFACTURACIÓN]", salida);
        }
    }
}
