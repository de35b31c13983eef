/*
 * Plain classes that Newtonsoft.Json fills from web-service JSON: invoice data and its form
 * catalogs, checks for whether an invoice, complement or carta porte exists, re-invoicing replies,
 * and tracking, quote and evidence replies. A JsonProperty attribute maps a JSON key to a
 * differently named C# property; other properties are bound by their own names, so a missing key
 * leaves the property at its default (null, false or 0). Refacturacion deserializes Factura,
 * ExisteFacturaComplemento, ValidaFactura and ValidaRefacturacion, then reads nested objects such
 * as formulario.retorno and factura.bError. When such a nested object is absent, that read throws,
 * and the calling method's catch treats the reply as a failure.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace dorvira.Clases
{
    /// <summary>
    /// Root object of the "Datos" reply read by ObtenerInformacionFactura_Ws. Party, amount and
    /// form data each sit in their own nested object, so any of them can be null on its own when
    /// its key is absent.
    /// </summary>
    public class Factura
    {

        public bool bExisteFactura { get; set; }

        /// <summary>
        /// Filled from the JSON key "remitente". It stays null when the reply omits that key.
        /// </summary>
        [JsonProperty("remitente")]
        public RemitenteFact remitenteFact { get; set; }

        [JsonProperty("destinatario")]
        public DestinatarioFact destinatarioFact { get; set; }

        /// <summary>
        /// The talon totals and the service lines come from the "talon" object.
        /// </summary>
        [JsonProperty("talon")]
        public TalonFact talonFact { get; set; }

        /// <summary>
        /// This property has no attribute, so it binds to a "formulario" key.
        /// ObtenerInformacionFactura_Ws reads formulario.retorno.success straight after
        /// deserializing, so a reply without this object, or without its "return" object, falls
        /// into that method's catch.
        /// </summary>
        public Formulario formulario { get; set; }

    }


    /// <summary>
    /// The first three properties come from the "Download" reply. The flags and messages are then
    /// filled in by ValidarExisteFacura_Ws from each nested object's bError and errorMsn.
    /// </summary>
    public class ExisteFacturaComplemento
    {

        public ExisteCartaPorte cartaPorte { get; set; }
        public ExisteFactura factura { get; set; }
        public ExisteComplemento complemento { get; set; }

        /// <summary>
        /// Each flag is true exactly when the matching nested object reports bError false. After an
        /// exception or an empty reply, all three flags are false.
        /// </summary>
        public bool bExisteCartaPorte { get; set; }
        public bool bExisteFactura { get; set; }
        public bool bExisteComplemento { get; set; }

        /// <summary>
        /// A message is copied from the nested errorMsn only when that document reports an error.
        /// Otherwise it stays null, except after an exception, when all three get the same "no
        /// response" text.
        /// </summary>
        public string sMensajeErrorCarta { get; set; }
        public string sMensajeErrorFact { get; set; }
        public string sMensajeErrorComp { get; set; }


    }


    /// <summary>
    /// Reply from the "Validar" action. A blank reply gives a new instance with bError false and
    /// null strings.
    /// </summary>
    public class ValidaFactura
    {

        [JsonProperty("Error")]
        public bool bError { get; set; }

        [JsonProperty("talon")]
        public string talonFact { get; set; }

        [JsonProperty("folio")]
        public string folioFact { get; set; }

        [JsonProperty("ErrorMsn")]
        public string errorMsn { get; set; }

    }



    /// <summary>
    /// Invoice part of the "Download" reply. The amount stays the string sent by the service and is
    /// not parsed.
    /// </summary>
    public class ExisteFactura
    {

        [JsonProperty("talon")]
        public string talonFact { get; set; }

        [JsonProperty("folio")]
        public string folioFact { get; set; }

        [JsonProperty("importe")]
        public string ImporteFact { get; set; }

        [JsonProperty("Error")]
        public bool bError { get; set; }

        [JsonProperty("ErrorMsn")]
        public string errorMsn { get; set; }

        /// <summary>
        /// Holds the PDF and XML links under the JSON key "URL".
        /// </summary>
        [JsonProperty("URL")]
        public UrlFact url { get; set; }




    }


    /// <summary>
    /// Same shape and JSON keys as ExisteFactura, but a separate type so the complement is read on
    /// its own.
    /// </summary>
    public class ExisteComplemento
    {

        [JsonProperty("talon")]
        public string talonFact { get; set; }

        [JsonProperty("folio")]
        public string folioFact { get; set; }

        [JsonProperty("importe")]
        public string ImporteFact { get; set; }

        [JsonProperty("Error")]
        public bool bError { get; set; }

        [JsonProperty("ErrorMsn")]
        public string errorMsn { get; set; }

        [JsonProperty("URL")]
        public UrlFact url { get; set; }


    }



    /// <summary>
    /// Unlike the invoice and complement types, this one keeps URL as a single string rather than a
    /// UrlFact, and talon and URL are bound by name.
    /// </summary>
    public class ExisteCartaPorte
    {

        public string talon { get; set; }

        [JsonProperty("Error")]
        public bool bError { get; set; }

        [JsonProperty("ErrorMsn")]
        public string errorMsn { get; set; }

        public string URL { get; set; }

    }


    public class UrlFact
    {

        public string PDF { get; set; }

        public string XML { get; set; }

    }



    /// <summary>
    /// The JSON key "Case" maps to codigoError, and "folio" maps to folioNuevoFact.
    /// </summary>
    public class ValidaRefacturacionForm
    {

        public string msn { get; set; }
        public bool success { get; set; }
        [JsonProperty("Case")]
        public string codigoError { get; set; }

        [JsonProperty("talon")]
        public string talonFact { get; set; }

        [JsonProperty("folio")]
        public string folioNuevoFact { get; set; }

        [JsonProperty("importe")]
        public string importeFact { get; set; }

        public string serie { get; set; }

    }

    /// <summary>
    /// Reply from the "Guardar" action. Its "formulario" object maps to validaRefactForm.
    /// </summary>
    public class ValidaRefacturacion
    {

        public string val { get; set; }

        [JsonProperty("formulario")]
        public ValidaRefacturacionForm validaRefactForm { get; set; }

        public string OPCION { get; set; }

    }

    

    /// <summary>
    /// Aggregate reply whose property names match the JSON keys directly, since none carry
    /// JsonProperty. The property Error reuses the name of the class Error, which C# allows.
    /// </summary>
    public class Respuesta
    {
        public string rastrear { get; set; }
        public string talon { get; set; }
        public string servicio { get; set; }
        public Error Error { get; set; }
        public UltimoEstado ultimo_estado { get; set; }
        public Detalle detalle { get; set; }
        public Estados estados { get; set; }
        public Terrestre terrestre { get; set; }
        public Aereo aereo { get; set; }

        public OrigenCP Origen { get; set; }
        public DestinoCP Destino { get; set; }

        public List<CotizadorColoniasCP> lstColonias { get; set; }  

        //Datos facturación
        public Remitente remitente { get; set; }
        public Destinatario destinatario { get; set; }

        public Firma firma { get; set; }
        public Evidencia evidencia { get; set; }





    }

    /// <summary>
    /// Every field is a string, including fecha and porcentaje, so no date or number parsing
    /// happens here.
    /// </summary>
    public class UltimoEstado
    {

        public string estado { get; set; }
        public string sucursal { get; set; }
        public string referencia { get; set; }
        public string entrega { get; set; }
        public string fecha { get; set; }
        public string numero { get; set; }
        public string porcentaje { get; set; }
        public string recibio { get; set; }
       
    }
    public class Detalle
    {

        public ItemDetalle item { get; set; }

    }

    public class ItemDetalle
    {

        public string TALON { get; set; }
        public string FECHA_DE_EMBARQUE { get; set; }
        public string PESO { get; set; }
        public string PIEZAS { get; set; }
        public string ESTADO_TALON { get; set; }
        public string RECIBIO { get; set; }
        public string ORDEN_DOCUMENTACION { get; set; }
        public string ORIGEN { get; set; }
        public string DESTINO { get; set; }
        public string BANDERA_RECOLECCION { get; set; }
        public string BANDERA_EAD { get; set; }
        public string FACTURA { get; set; }
        public string TALON_COMPLEMENTARIO { get; set; }

        public string  documento { get; set; }

    }

    /// <summary>
    /// The status history arrives as an array under "item". It stays null when that key is missing.
    /// </summary>
    public class Estados
    {
        public ItemEstado[] item { get; set; }
    }

    public class ItemEstado
    {
        public string MensajeUsuario { get; set; }
        /// <summary>
        /// The "" defaults mean that fields the JSON omits read as empty strings, not null.
        /// MensajeUsuario has no default and can be null.
        /// </summary>
        public string estado { get; set; } = "";
        public string sucursal { get; set; } = "";
        public string fecha { get; set; } = "";
        public string entrega { get; set; } = "";
        public string estadoembarque { get; set; } = "";
    }

    /// <summary>
    /// The error can arrive as a nested item message or as flat msg and error strings, so callers
    /// may need to check both forms.
    /// </summary>
    public class Error
    {
        public ItemError item { get; set; }
        public string msg { get; set; }
        public string error { get; set; }
    }

    public class ItemError
    {
        public string msg { get; set; }
    }

    /// <summary>
    /// Amounts are decimal, so a JSON null or non-numeric text in them makes deserialization throw.
    /// dias_entrega_ead, by contrast, is kept as a string.
    /// </summary>
    public class Terrestre
    {
        public string origen { get; set; }
        public string OrigenName { get; set; }
        public string destino { get; set; }
        public string DestinoName { get; set; }
        public int ERRORES { get; set; }
        public bool ERROR_FUERA_RUTA { get; set; }
        public bool ERROR_SIN_OCURRE { get; set; }
        public bool ERROR_SIN_EAD { get; set; }
        public Error Error { get; set; }
        public bool tarifaunica { get; set; }
        public bool Existe { get; set; }
        public string Descripcion { get; set; }
        public decimal Costo { get; set; }
        public decimal flete { get; set; }
        public decimal recoleccion { get; set; }
        public decimal entrega_ad { get; set; }
        public decimal maniobras_ocurre { get; set; }
        public decimal seguro { get; set; }
        public decimal dfc { get; set; }
        public decimal otros { get; set; }
        public decimal ead_foranea { get; set; }
        public decimal recoleccion_foranea { get; set; }
        public decimal t_importe { get; set; }
        public decimal t_descuento { get; set; }
        public decimal iva { get; set; }
        public decimal iva_r_cliente { get; set; }
        public decimal total { get; set; }
        public decimal dias_transito { get; set; }
        public string dias_entrega_ead { get; set; }
        public string ErrorTitulo { get; set; }
        public string ErrorMensaje { get; set; }
    }

    /// <summary>
    /// Same fields as Terrestre plus ERROR_RUTA_NO_PERMITIDA. The two are separate types, so a new
    /// field must be added to both.
    /// </summary>
    public class Aereo
    {
        public string origen { get; set; }
        public string OrigenName { get; set; }
        public string destino { get; set; }
        public string DestinoName { get; set; }
        public int ERRORES { get; set; }
        public bool ERROR_FUERA_RUTA { get; set; }
        public bool ERROR_SIN_OCURRE { get; set; }
        public bool ERROR_SIN_EAD { get; set; }
        public bool ERROR_RUTA_NO_PERMITIDA { get; set; }
        public Error Error { get; set; }
        public bool tarifaunica { get; set; }
        public bool Existe { get; set; }
        public string Descripcion { get; set; }
        public decimal Costo { get; set; }
        public decimal flete { get; set; }
        public decimal recoleccion { get; set; }
        public decimal entrega_ad { get; set; }
        public decimal maniobras_ocurre { get; set; }
        public decimal seguro { get; set; }
        public decimal dfc { get; set; }
        public decimal otros { get; set; }
        public decimal ead_foranea { get; set; }
        public decimal recoleccion_foranea { get; set; }
        public decimal t_importe { get; set; }
        public decimal t_descuento { get; set; }
        public decimal iva { get; set; }
        public decimal iva_r_cliente { get; set; }
        public decimal total { get; set; }
        public decimal dias_transito { get; set; }
        public string dias_entrega_ead { get; set; }
        public string ErrorTitulo { get; set; }
        public string ErrorMensaje { get; set; }

    }
    /// <summary>
    /// One element of SolicitudGuiaWs.result. It carries both transport quotes, the office list and
    /// the saved-guide result.
    /// </summary>
    public class Result
    {
        public Terrestre terrestre { get; set; }
        public Aereo aereo { get; set; }
        public Oficialias[] Oficialias { get; set; }
        public RestGuia restguia { get; set; }
    }
    
    public class Oficialias
    {
        public string Nombre { get; set; }
        public string Mapa { get; set; }
        public string Estado { get; set; }
    }
    public class OrigenCP
    {
        public CotizadorColoniasCP[] colonias { get; set; }
    }
    public class DestinoCP
    {
        public CotizadorColoniasCP[] colonias { get; set; }
    }
    /// <summary>
    /// Remitente and Destinatario have identical fields but are distinct types.
    /// </summary>
    public class Remitente
    {
        public string Poblacion { get; set; }
        public string estado { get; set; }
        public string pais { get; set; }
        public string clave_sucursal { get; set; }
        public string nombre_sucursal { get; set; }
    }
    public class Destinatario
    {
        public string Poblacion { get; set; }
        public string estado { get; set; }
        public string pais { get; set; }
        public string clave_sucursal { get; set; }
        public string nombre_sucursal { get; set; }

    }

    public class RestGuia
    {
        public string estado_guardado { get; set; }
        public string guia { get; set; }
        public string ErrorTitulo { get; set; }
        public string ErrorMensaje { get; set; }
    }



    /// <summary>
    /// cantidad is an int count, and the links themselves sit in an Urls object.
    /// </summary>
    public class Firma
    {
        public int cantidad { get; set; }
        public Urls firma { get; set; }
    }

    /// <summary>
    /// Both counters reuse CantidadEvi, which splits the count into PDF and IMG.
    /// </summary>
    public class Evidencia
    {
        public EvidenciaUrl evidencia { get; set; }
        public AcuseUrl acuse { get; set; }
        public CantidadEvi cantidad_evi { get; set; }
        public CantidadEvi cantidad_acu { get; set; }
    }

    public class CantidadEvi
    {
        public int PDF { get; set; }
        public int IMG { get; set; }
    }

    public class AcuseUrl
    {
        public Urls PDF { get; set; }
        public Urls IMG { get; set; }
    }

    public class EvidenciaUrl
    {
        public Urls PDF { get; set; }
        public Urls IMG { get; set; }
    }

    /// <summary>
    /// Links arrive as two string arrays, url and download. Either can be null when its key is
    /// absent.
    /// </summary>
    public class Urls
    {
        public string[] url { get; set; }
        public string[] download { get; set; }
    }







    /// <summary>
    /// Same keys as Respuesta, minus the colonias list, signature and evidence.
    /// </summary>
    public class RespuestaFact
    {
        public string rastrear { get; set; }
        public string talon { get; set; }
        public string servicio { get; set; }
        public Error Error { get; set; }
        public UltimoEstado ultimo_estado { get; set; }

        public Detalle detalle { get; set; }

        public Estados estados { get; set; }

        public Terrestre terrestre { get; set; }
        public Aereo aereo { get; set; }

        public OrigenCP Origen { get; set; }
        public DestinoCP Destino { get; set; }

        //Datos facturación
        public Remitente remitente { get; set; }
        public Destinatario destinatario { get; set; }




    }


    /// <summary>
    /// Totals are strings here rather than decimals. The JSON key "Detalle" maps to the servicio
    /// array of invoice lines.
    /// </summary>
    public class TalonFact
    {

        public string subtotal { get; set; }

        public string iva { get; set; }

        [JsonProperty("iva_r_cliente")]
        public string ivaRCliente { get; set; }

        public string total { get; set; }

        [JsonProperty("Detalle")]
        public Servicio[] servicio { get; set; }

    }


    /// <summary>
    /// RemitenteFact and DestinatarioFact share the same fields.
    /// </summary>
    public class RemitenteFact
    {

        public string origen { get; set; }
        public string nombre { get; set; }
        public string rfc { get; set; }
        public string direccion { get; set; }
        public string no_exterior { get; set; }
        public string colonia { get; set; }
        public string estado { get; set; }
        public string pais { get; set; }
        public string cp { get; set; }
        public string telefono { get; set; }

    }

    public class DestinatarioFact
    {

        public string origen { get; set; }
        public string nombre { get; set; }
        public string rfc { get; set; }
        public string direccion { get; set; }
        public string no_exterior { get; set; }
        public string colonia { get; set; }
        public string estado { get; set; }
        public string pais { get; set; }
        public string cp { get; set; }
        public string telefono { get; set; }

    }


    /// <summary>
    /// Binds the same Servicio array by the name "servicio", whereas TalonFact reads it from
    /// "Detalle".
    /// </summary>
    public class DetalleFactura
    {

        public Servicio[] servicio { get; set; }

    }


    public class Servicio
    {

        public string cantidad { get; set; }
        public string medida { get; set; }
        public string descripcion { get; set; }
        public string unitario { get; set; }
        public string importe { get; set; }
    }



    /// <summary>
    /// Form data for re-invoicing. Plain fields are strings, and each catalog arrives as an array
    /// of options.
    /// </summary>
    public class Formulario
    {
        public string cuentaBanco { get; set; }
        public string razonSocial { get; set; }
        public string rfc { get; set; }
        public string folio { get; set; }
        public string talon { get; set; }
        public string TTalon { get; set; }
        public string IdCliente { get; set; }
        public string FDocumentacion { get; set; }
        public string IvaRCli { get; set; }
        public string ImportE { get; set; }
        public string IvaOld { get; set; }

        public TipoSustitucion[] tipoSustitucion { get; set; }

        public MetodoPago[] metodo_pago { get; set; }

        public UsoCfdi[] usoCfdi { get; set; }

        public TipoPago[] tipoPago { get; set; }

        public RetieneIva[] retieneIva { get; set; }

        /// <summary>
        /// The JSON key "return" is a C# keyword, so it is mapped onto retorno.
        /// </summary>
        [JsonProperty("return")]
        public Return retorno { get; set; }

    }


    /// <summary>
    /// This wrapper and the other *CP classes hold just one catalog array each.
    /// </summary>
    public class TipoSustitucionCP
    {

        public TipoSustitucion[] tipoSustitucion { get; set; }

    }

    public class TipoSustitucion
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }

    }

    public class MetodoPagoCP
    {
        public MetodoPago[] metodoPago { get; set; }
    }

    public class MetodoPago
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        /// <summary>
        /// Selected marks which option the service pre-selects in the catalog.
        /// </summary>
        public bool Selected { get; set; }
    }

    public class UsoCfdiCP
    {
        public UsoCfdi[] usoCfdi { get; set; }
    }

    public class UsoCfdi
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public bool Selected { get; set; }
    }

    public class TipoPagoCP
    {
        public TipoPago[] tipoPago { get; set; }
    }
    public class TipoPago
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public bool Selected { get; set; }

    }
    public class RetieneIvaCP
    {
        public RetieneIva[] retieneIva { get; set; }
    }

    /// <summary>
    /// Uses lowercase valor/descripcion, unlike the Clave/Descripcion pairs of the other catalogs.
    /// </summary>
    public class RetieneIva
    {
        public string valor { get; set; }
        public string descripcion { get; set; }
      
    }
    /// <summary>
    /// success and msn are read by ObtenerInformacionFactura_Ws to set bExisteFactura and
    /// sMensajeError.
    /// </summary>
    public class Return
    {
        public string msn { get; set; }
        public bool success { get; set; }
        [JsonProperty("Case")]
        public string Case { get; set; }
    }






}
