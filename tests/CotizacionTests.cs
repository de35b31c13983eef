/*
 * Tests the quote flow with composed step scripts. Ruta sets origin, destination, pickup and
 * declared value. DosPaquetes adds two package lines, Guia goes on through the coupon, the quote
 * and the ground offer, and Formularios fills the request's forms in list order. Each test sends a
 * script to Telefono.Sesion and checks the text it returns. Dia builds pickup dates from today's
 * date. The last test decrypts the guide handed to the payment page, then plays back the bank's
 * return.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Xunit;

namespace Tests
{
    public class CotizacionTests
    {
        /// <summary>Monterrey (64000, OBISPADO) to Mexico City (06600, JUAREZ) with pickup.</summary>
        static readonly string[] Ruta = Telefono.Aceptar.Y(
            "tab Cotizador", "type EntryCotizadorCP_Origen 64000", "tap EntryListaCPOrigen", "pick Lista OBISPADO",
            "type EntryCotizadorCP_Destino 06600", "tap EntryListaCPDestino", "pick Lista JUAREZ", "tap CheckRecoleccion",
            "type EntryCotizador_ValorDeclarado 1000");

        static readonly string[] DosPaquetes =
        {
            "type item1_01 2", "type item1_02 5", "type item1_03 40", "type item1_04 30", "type item1_05 30",
            "type item2_01 1", "type item2_02 3", "type item2_03 20", "type item2_04 20", "type item2_05 20"
        };

        /// <summary>
        /// Takes the route past coverage with a valid coupon, quotes the two packages, chooses the
        /// ground offer and continues to the guide request.
        /// </summary>
        static readonly string[] Guia = Ruta.Y("type EntryCupon envio10", "tap btnContinuar").Y(DosPaquetes).Y("tap btnCotizar", "tap btnTerrestre", "tap btnContinuar");

        /// <summary>
        /// Looks only at the next 14 days, starting tomorrow. With no argument it takes the first
        /// weekday that is not the 25th of a month or January 1. With a day of the week it takes
        /// the first such day. For example, if today is Friday, Dia() is Monday, or Tuesday when
        /// that Monday is the 25th.
        /// </summary>
        static DateTime Dia(DayOfWeek? dia = null) => Enumerable.Range(1, 14).Select(d => DateTime.Today.AddDays(d))
            .First(d => dia == null ? d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday && d.Day != 25 && !(d.Month == 1 && d.Day == 1) : d.DayOfWeek == dia);

        /// <summary>
        /// Opens list entries by index. Entry 0 is only opened and left, and entry 1 is filled by
        /// the tests themselves. The pickup date comes from Dia().
        /// </summary>
        static readonly string[] Formularios =
        {
            "tap lsvValores 0", "tap btnRegresar",
            "tap lsvValores 2", "type Entry_Nombre Ana Lopez", "type Entry_Telefono 8112345678", "type Entry_Email ana@correo.mx",
            "type Entry_Calle Hidalgo", "type Entry_NoExt 10", "tap btnGuardar",
            "tap lsvValores 3", "type Entry_Nombre Luis Perez", "type Entry_Telefono 5512345678", "type Entry_Calle Londres",
            "type Entry_NoExt 5", "tap btnGuardar",
            "tap lsvValores 4", "type EntryPaq1 Libros", "type EntryPaq2 Ropa", "tap btnGuardar", "tap btnRegresar",
            "tap lsvValores 5", $"pick CalendarioRecoleccion {Dia():yyyy-MM-dd}", "tap btnGuardar", "wait 2"
        };

        [Fact]
        public void Cobertura_con_colonias_cupon_y_opciones_abre_el_cotizador()
        {
            // Continuing before a colony is chosen gives the coverage alert. The colony list is
            // then filtered with "ob", and two coupons are tried: the first is rejected and the
            // second accepted.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Cotizador", "type EntryCotizadorCP_Origen 64000", "tap btnContinuar",
                "tap EntryListaCPOrigen", "type busca ob", "show").Y(Ruta.Skip(4).ToArray()).Y(
                "type EntryCupon verano20", "type EntryCupon envio10", "show", "tap btnContinuar", "show"));
            Assert.Contains("ALERT Verificación de cobertura: Favor de capturar un Codigo Postal Origen y/o seleccionar la colonia", salida);
            // Cuts the output from the colony list page onward, so the checks below only see the
            // filtered list.
            var filtro = salida.Substring(salida.IndexOf("(ListadoColonias)"));
            Assert.Contains("Label: OBISPADO", filtro);
            // Stops at the list's btnSalir so that colony names printed by later dumps are not
            // counted.
            Assert.DoesNotContain("MARIA LUISA", filtro.Substring(0, filtro.IndexOf("btnSalir")));
            Assert.Contains("ALERT Verificación del cupón: El cupón no es válido.", salida);
            // The coupon typed in lowercase is shown in uppercase once it is accepted.
            Assert.Contains("Entry EntryCupon: 'ENVIO10'", salida);
            Assert.Contains("Image imgCuponValido: File: icon_checkin.png", salida);
            Assert.Contains("Label lblCp_Destino:  CP: 06600 CIUDAD DE MEXICO", salida);
            Assert.Contains("Label lblColonia_Origen: OBISPADO", salida);
        }

        [Fact]
        public void Una_ruta_sin_cobertura_muestra_el_mensaje_del_servicio()
        {
            // The first postal code has no colonies, so that list is closed with btnSalir. The
            // route is then set to one the service reports as having no ground coverage.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Cotizador", "type EntryCotizadorCP_Origen 99999", "tap EntryListaCPOrigen", "type busca ab", "tap btnSalir",
                "type EntryCotizadorCP_Origen 64000", "tap EntryListaCPOrigen", "pick Lista CENTRO",
                "type EntryCotizadorCP_Destino 97000", "tap EntryListaCPDestino", "pick Lista CENTRO", "tap btnContinuar", "show"));
            Assert.Contains("ALERT Verificación de cobertura: Sin cobertura: La ruta MONTERREY - MERIDA no tiene servicio terrestre", salida);
            Assert.Contains("ALERT Sin servicio:", salida);
            // With no coverage the items page must never open.
            Assert.DoesNotContain("(CotizadorItems)", salida);
            Assert.DoesNotContain("ERROR", salida);
        }

        [Fact]
        public void Cotizar_dos_paquetes_da_el_desglose_del_servicio()
        {
            var salida = Telefono.Sesion(true, Ruta.Y("type EntryCupon envio10", "tap btnContinuar").Y(DosPaquetes).Y(
                "tap btnCotizar", "show", "tap btnAereo", "show", "back", "tap btnTerrestre", "show", "tap btnContinuar", "show"));
            Assert.Contains("Button btnAereo: [Aéreo]", salida);
            // The air offer: freight 320 + 38 x 17.4 = 981.20, its own 10% coupon discount.
            var aerea = salida.Substring(salida.IndexOf("Cotización Aérea"), salida.IndexOf("Cotización Terrestre") - salida.IndexOf("Cotización Aérea"));
            Assert.Contains("Label: Aérea Servicio aéreo (17.4 kg)", aerea);
            // This is the 10% discount: 10% of 981.20 is 98.12.
            Assert.Contains("Label: $98.12", aerea);
            // 2 x 40x30x30 cm weigh 14.4 kg by volume, more than their 10 kg; with the 3 kg box:
            // 17.4 kg, freight 150 + 12.5 x 17.4 = 367.50, pickup 90, insurance 1% of 1000, 10% coupon.
            Assert.Contains("Label: Terrestre Servicio terrestre (17.4 kg)", salida);
            Assert.Contains("Label: $367.50", salida);
            // 10% of 367.50 is 36.75.
            Assert.Contains("Label: $36.75", salida);
            // 367.50 + 90 + 10 - 36.75 gives 430.75.
            Assert.Contains("Label lbl_SubTotal: 430.75", salida);
            // 16% of 430.75, rounded, gives 68.92, and 430.75 + 68.92 gives the 499.67 total.
            Assert.Contains("Label lbl_IVA: 68.92", salida);
            Assert.Contains("Label lbl_Total: 499.67", salida);
            Assert.Contains("Label: Fecha de Recolección", salida);
        }

        [Fact]
        public void Una_ruta_solo_terrestre_pasa_directo_a_su_oferta()
        {
            // The first btnCotizar runs after btnLimpiar with no packages, so it gives the alert.
            // One 4 kg box of 10x10x10 cm is then quoted, and this route goes straight to its
            // ground offer.
            var salida = Telefono.Sesion(true, Telefono.Aceptar.Y(
                "tab Cotizador", "type EntryCotizadorCP_Origen 64000", "tap EntryListaCPOrigen", "pick Lista CENTRO",
                "type EntryCotizadorCP_Destino 44100", "tap EntryListaCPDestino", "pick Lista AMERICANA", "tap btnContinuar",
                "tap btnLimpiar", "tap btnCotizar", "type item1_01 1", "type item1_02 4", "type item1_03 10", "type item1_04 10", "type item1_05 10", "tap btnCotizar", "show",
                "tap btnContinuar", "tap CheckTerminos", "show"));
            Assert.Contains("ALERT Cotizador: Debe ingresar al menos un paquete para enviar para poder cotizar.", salida);
            Assert.Contains("Cotización Terrestre (DetalleCotizacion)", salida);
            Assert.Contains("Label: $232.00", salida);
            // Without pickup the service's flag blocks registering, and the terms do not lift it.
            Assert.Contains("Button btnRegistrarGuia: [Pagar] [disabled]", salida.Substring(salida.LastIndexOf("> show")));
        }

        [Fact]
        public void La_solicitud_de_guia_marca_cada_formulario_y_pide_lo_que_falta()
        {
            // The request is left once and opened again: only the open page takes the forms' data.
            var salida = Telefono.Sesion(true, Guia.Y("back", "tap btnContinuar",
                "show", "tap CheckTerminos", "tap btnRegistrarGuia",
                "tap lsvValores 1", "type EntryRazonSocial ACME SA", "type EntryRFC XYZ", "tap btnGuardar", "show",
                "type EntryRFC ACM010101AB1", "tap btnGuardar",
                "tap lsvValores 5", $"pick CalendarioRecoleccion {Dia(DayOfWeek.Saturday):yyyy-MM-dd}", "tap btnRegresar").Y(Formularios).Y(
                "tap lsvValores 4", "show", "tap btnRegresar", "tap lsvValores 5", "tap btnGuardar", "wait 2", "tap lsvValores 5", "show", "tap btnRegresar",
                "tap lsvValores 6", "tap CheckORecolectada", "type Entry_EmailNotificaciones ana@correo.mx", "tap btnGuardar", "wait 2",
                "tap lsvValores 6", "tap CheckORecolectada", "tap btnGuardar", "wait 2",
                "show", "tap btnRegistrarGuia", "show"));
            // Before any form is filled, the pay button is shown disabled.
            Assert.Contains("Button btnRegistrarGuia: [Pagar] [disabled]", salida);
            Assert.Contains("ALERT Solicitud Guia: Información incompleta", salida);
            Assert.Contains("Label lblErrorRFC: Clave de RFC inválida", salida);
            // The Saturday from Dia(DayOfWeek.Saturday) is listed as a blocked calendar day.
            Assert.Contains($"DISABLED {Dia(DayOfWeek.Saturday):yyyy-MM-dd}", salida);
            // Reopened forms show what was saved, and saving them again keeps it.
            Assert.Contains("Entry item1_01: '1' (Pza)", salida);
            Assert.Contains($"-> {Dia():yyyy-MM-dd}", salida);
            // Only the last dump of the request page counts, so an earlier pending mark does not
            // fail the check.
            var lista = salida.Substring(salida.LastIndexOf("(SolicitudGuia)"));
            Assert.DoesNotContain("Pendiente", lista);
            // Once every form is complete, registering the guide opens the payment page with the
            // guide in its data parameter.
            Assert.Contains("HybridWebView hybridWebView: https://pagos.example/3G/pay/BancApp.php?action=Index&data=", salida);
        }

        [Fact]
        public void Pagar_cifra_la_guia_y_al_volver_el_banco_la_guarda_y_regresa_a_home()
        {
            // The first session, opened with true, only taps btnAceptar. The next call passes
            // false and drops Guia's first step.
            Telefono.Sesion(true, "tap btnAceptar");
            var salida = Telefono.Sesion(false, Guia.Skip(1).ToArray().Y("tap CheckTerminos").Y(Formularios).Y("tap btnRegistrarGuia", "show"));
            // The payment page is the top page after btnRegistrarGuia, and its web view holds the
            // URL to decode.
            var pagina = (dorvira.Pantallas.PagoGuia)Telefono.Actual.Top;
            var web = (dorvira.Pantallas.HybridWebView)pagina.FindByName("hybridWebView");
            // The data value has '+', '/' and '=' swapped for '_', ',' and '-'. They are restored
            // before Base64 decoding.
            var datos = HttpUtility.ParseQueryString(new Uri(web.Uri).Query)["data"].Replace("_", "+").Replace(",", "/").Replace("-", "=");
            // Decrypts with AES-CBC using these UTF-8 key and IV bytes. With any other bytes the
            // decryption fails or the JSON checks below fail.
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes("YOUR_32_CHARACTER_AES_KEY_HERE!!");
            aes.IV = Encoding.UTF8.GetBytes("YOUR_16_CHAR_IV!");
            var guia = Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(datos), aes.IV));
            Assert.Contains("\"Nombre\":\"Ana Lopez\"", guia);
            // The encrypted guide carries the same total as the ground quote.
            Assert.Contains("\"Total\":\"499.67\"", guia);

            // Plays back the bank's return by passing the receipt JSON to the web view's action.
            // The text returned holds the alert raised by it.
            var regreso = Telefono.EnUi(p => web.InvokeAction("{\"talon\":\"MTY00099999\",\"origen\":\"MONTERREY\",\"destino\":\"CIUDAD DE MEXICO\",\"fecha\":\"20/12/2026\"}"));
            Assert.Contains("ALERT Mensaje: Guadado exitósamente en lista de favoritos", regreso);
            // After the return, the top page belongs to home.
            Assert.IsType<dorvira.home>(Telefono.Actual.Top.Parent);
            // The returned talón now shows in the tracking list.
            Assert.Contains("Label: MTY00099999", Telefono.Sesion(false, "tap btnListaRastreo", "show"));
        }
    }
}
