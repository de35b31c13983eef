/*
 * Loads the home tabbed page's layout from XAML at runtime, then looks up each named element and
 * stores it in a field of this page so the page's other code can reach it. The lookups only work
 * once LoadFromXaml has run, because element names are registered while the markup loads. The
 * fields are assigned tab by tab: the tpPrincipal page, then the tabRastreo, tabcotizador,
 * tabFacturacion, tabSucursales, tabContacto and tabServicios pages, each followed by the controls
 * inside it.
 */
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

using System.Net.NetworkInformation;

using dorvira.Clases;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials;

using System.ComponentModel;
using Xamarin.Forms.Maps;



using ZXing;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Interfaces;

using Plugin.Connectivity;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using dorvira;
using System.Windows;

namespace dorvira
{
    // formularios home
    public partial class home : TabbedPage
    {
        /// <summary>
        /// Until this method has run, every control field is still null, so nothing that touches
        /// them may run first.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // If the XAML fails to load, this call throws before any lookup below runs, and all
            // the fields keep their null default.
            this.LoadFromXaml(typeof(home));

            // Each lookup casts to the type requested here, so a XAML element of another type
            // makes FindByName throw. A name that is absent from the XAML leaves its field null.
            this.tpPrincipal = this.FindByName<TabbedPage>("tpPrincipal");
            this.tabRastreo = this.FindByName<ContentPage>("tabRastreo");
            this.EntryTalon = this.FindByName<Entry>("EntryTalon");
            this.btnConsultarTalon = this.FindByName<Button>("btnConsultarTalon");
            this.btnConsultarTalonScanner = this.FindByName<Button>("btnConsultarTalonScanner");
            this.btnListaRastreo = this.FindByName<Button>("btnListaRastreo");
            // A group of ContentView, Frame, ActivityIndicator and Label; the same four types
            // recur at the end of the tabcotizador and tabSucursales blocks.
            this.barLoginRastreo = this.FindByName<ContentView>("barLoginRastreo");
            this.FLbarLoginRastreo = this.FindByName<Frame>("FLbarLoginRastreo");
            this.ILbarLoginRastreo = this.FindByName<ActivityIndicator>("ILbarLoginRastreo");
            this.lblTextIndicadorLoad = this.FindByName<Label>("lblTextIndicadorLoad");
            this.tabcotizador = this.FindByName<ContentPage>("tabcotizador");
            this.stCPOrigen = this.FindByName<StackLayout>("stCPOrigen");
            this.EntryCotizadorCP_Origen = this.FindByName<Entry>("EntryCotizadorCP_Origen");
            // EntryListaCPOrigen and EntryListaCPDestino are requested as NoKeyboadEntryControl,
            // so the XAML must declare them with that subclass, not a plain Entry, or the cast
            // fails.
            this.EntryListaCPOrigen = this.FindByName<NoKeyboadEntryControl>("EntryListaCPOrigen");
            this.stCPDestino = this.FindByName<StackLayout>("stCPDestino");
            this.EntryCotizadorCP_Destino = this.FindByName<Entry>("EntryCotizadorCP_Destino");
            this.EntryListaCPDestino = this.FindByName<NoKeyboadEntryControl>("EntryListaCPDestino");
            // These three are looked up as Image elements, not as any toggle control.
            this.CheckRecoleccion = this.FindByName<Image>("CheckRecoleccion");
            this.CheckEntregaDomicilio = this.FindByName<Image>("CheckEntregaDomicilio");
            this.CheckRetencionIVA = this.FindByName<Image>("CheckRetencionIVA");
            this.stValAgregado = this.FindByName<StackLayout>("stValAgregado");
            this.EntryCotizador_ValorDeclarado = this.FindByName<Entry>("EntryCotizador_ValorDeclarado");
            this.stlblCupon = this.FindByName<StackLayout>("stlblCupon");
            this.EntryCupon = this.FindByName<Entry>("EntryCupon");
            this.imgCuponValido = this.FindByName<Image>("imgCuponValido");
            this.overloadCotizador = this.FindByName<ActivityIndicator>("overloadCotizador");
            this.btnLimpiar = this.FindByName<Button>("btnLimpiar");
            this.btnContinuar = this.FindByName<Button>("btnContinuar");
            this.barLoginCotizador = this.FindByName<ContentView>("barLoginCotizador");
            this.FLbarLoginCotizador = this.FindByName<Frame>("FLbarLoginCotizador");
            this.ILbarLoginCotizador = this.FindByName<ActivityIndicator>("ILbarLoginCotizador");
            this.lblTextIndicadorLoadCotizador = this.FindByName<Label>("lblTextIndicadorLoadCotizador");
            // The folio entry and its buttons come first, then the label group and the image group
            // in separate panels, and panelErrorFactura with lblErrorFacturas as a pair of their
            // own.
            this.tabFacturacion = this.FindByName<ContentPage>("tabFacturacion");
            this.stPanelFacturacion = this.FindByName<StackLayout>("stPanelFacturacion");
            this.stTalonFolio = this.FindByName<StackLayout>("stTalonFolio");
            this.EntryFolioFact = this.FindByName<Entry>("EntryFolioFact");
            this.btnDescargaFact = this.FindByName<Button>("btnDescargaFact");
            this.btnConsultarTalonScannerFact = this.FindByName<Button>("btnConsultarTalonScannerFact");
            this.panelNombreFactura = this.FindByName<StackLayout>("panelNombreFactura");
            this.lblCarta = this.FindByName<Label>("lblCarta");
            this.lblFactura = this.FindByName<Label>("lblFactura");
            this.lblComplemento = this.FindByName<Label>("lblComplemento");
            this.panelDescargaFactura = this.FindByName<StackLayout>("panelDescargaFactura");
            this.ImgCartaPorte = this.FindByName<Image>("ImgCartaPorte");
            this.ImgFactCdfi = this.FindByName<Image>("ImgFactCdfi");
            this.ImgFactXml = this.FindByName<Image>("ImgFactXml");
            this.ImgCompFactCdfi = this.FindByName<Image>("ImgCompFactCdfi");
            this.ImgCompFactXml = this.FindByName<Image>("ImgCompFactXml");
            this.panelErrorFactura = this.FindByName<StackLayout>("panelErrorFactura");
            this.lblErrorFacturas = this.FindByName<Label>("lblErrorFacturas");
            // A second panel on the same tab, with two entries and one button of its own.
            this.stPanelReFacturacion = this.FindByName<StackLayout>("stPanelReFacturacion");
            this.stRefacturacion = this.FindByName<StackLayout>("stRefacturacion");
            this.EntryTalonReFact = this.FindByName<Entry>("EntryTalonReFact");
            this.EntryImporteReFact = this.FindByName<Entry>("EntryImporteReFact");
            this.btnRastrearFact = this.FindByName<Button>("btnRastrearFact");
            // customMap is requested as CustomMap, so the map element declared in the XAML must be
            // of that type for the cast to succeed.
            this.tabSucursales = this.FindByName<ContentPage>("tabSucursales");
            this.PickerSucursales_sucursal = this.FindByName<Picker>("PickerSucursales_sucursal");
            this.stPrincipalSucursales = this.FindByName<StackLayout>("stPrincipalSucursales");
            this.stSucursales_sucursal = this.FindByName<StackLayout>("stSucursales_sucursal");
            this.lbl_Susursales_entidad = this.FindByName<Label>("lbl_Susursales_entidad");
            this.stSucursales_Maps = this.FindByName<StackLayout>("stSucursales_Maps");
            this.stSucursales_GoogleMaps = this.FindByName<StackLayout>("stSucursales_GoogleMaps");
            this.btnRecargarMapaGPS = this.FindByName<Button>("btnRecargarMapaGPS");
            this.lbl_Susursales_GPS = this.FindByName<Label>("lbl_Susursales_GPS");
            this.customMap = this.FindByName<CustomMap>("customMap");
            this.barLoginSucursales = this.FindByName<ContentView>("barLoginSucursales");
            this.FLbarLoginSucursales = this.FindByName<Frame>("FLbarLoginSucursales");
            this.ILbarLoginSucursales = this.FindByName<ActivityIndicator>("ILbarLoginSucursales");
            this.lblTextIndicadorLoadSucursales = this.FindByName<Label>("lblTextIndicadorLoadSucursales");
            this.tabContacto = this.FindByName<ContentPage>("tabContacto");
            this.stTelefono_Contacto = this.FindByName<StackLayout>("stTelefono_Contacto");
            this.CallCenter = this.FindByName<Label>("CallCenter");
            // Number is requested as AwesomeHyperLinkLabel rather than Label, so its XAML element
            // must be of that type.
            this.Number = this.FindByName<AwesomeHyperLinkLabel>("Number");
            this.stHorario_lblContacto = this.FindByName<StackLayout>("stHorario_lblContacto");
            this.horarioAtencion = this.FindByName<Label>("horarioAtencion");
            this.stHorario_Contacto = this.FindByName<StackLayout>("stHorario_Contacto");
            this.horario = this.FindByName<Label>("horario");
            this.ImgFace = this.FindByName<Image>("ImgFace");
            this.ImgTwitter = this.FindByName<Image>("ImgTwitter");
            this.ImgWhats = this.FindByName<Image>("ImgWhats");
            this.ImgMessenger = this.FindByName<Image>("ImgMessenger");
            this.ImgWebPage = this.FindByName<Image>("ImgWebPage");
            // Each form field sits in its own StackLayout; all of them are Entry except
            // PickerContacto_Asunto, a Picker, and EntryContacto_Comentarios, which despite its
            // name is an Editor.
            this.stlPanelContacto = this.FindByName<StackLayout>("stlPanelContacto");
            this.stContacto_Nombre = this.FindByName<StackLayout>("stContacto_Nombre");
            this.EntryContacto_Nombre = this.FindByName<Entry>("EntryContacto_Nombre");
            this.stContacto_Email = this.FindByName<StackLayout>("stContacto_Email");
            this.EntryContacto_Email = this.FindByName<Entry>("EntryContacto_Email");
            this.stContacto_Telefono = this.FindByName<StackLayout>("stContacto_Telefono");
            this.EntryContacto_Telefono = this.FindByName<Entry>("EntryContacto_Telefono");
            this.stContacto_Ciudad = this.FindByName<StackLayout>("stContacto_Ciudad");
            this.EntryContacto_Ciudad = this.FindByName<Entry>("EntryContacto_Ciudad");
            this.stContacto_Asunto = this.FindByName<StackLayout>("stContacto_Asunto");
            this.PickerContacto_Asunto = this.FindByName<Picker>("PickerContacto_Asunto");
            this.stContacto_Comentarios = this.FindByName<StackLayout>("stContacto_Comentarios");
            this.EntryContacto_Comentarios = this.FindByName<Editor>("EntryContacto_Comentarios");
            this.btnEnviarEmail = this.FindByName<Button>("btnEnviarEmail");
            // overloadContacto is this tab's only ActivityIndicator; it has no ContentView, Frame
            // and Label group like the other tabs.
            this.overloadContacto = this.FindByName<ActivityIndicator>("overloadContacto");
            // The method ends with eleven Button lookups for this tab; any button missing from the
            // XAML leaves its field null.
            this.tabServicios = this.FindByName<ContentPage>("tabServicios");
            this.btnServicioPaqueteria = this.FindByName<Button>("btnServicioPaqueteria");
            this.btnServicioCarga = this.FindByName<Button>("btnServicioCarga");
            this.btnServicioAereo = this.FindByName<Button>("btnServicioAereo");
            this.btnServicioInter = this.FindByName<Button>("btnServicioInter");
            this.btnServicioCentroa = this.FindByName<Button>("btnServicioCentroa");
            this.btnServicioNortea = this.FindByName<Button>("btnServicioNortea");
            this.btnServicioComplementos = this.FindByName<Button>("btnServicioComplementos");
            this.btnServicioDigitales = this.FindByName<Button>("btnServicioDigitales");
            this.btnServicioPallet = this.FindByName<Button>("btnServicioPallet");
            this.btnCondicionesServicio = this.FindByName<Button>("btnCondicionesServicio");
            this.btnPreguntasFrecuentes = this.FindByName<Button>("btnPreguntasFrecuentes");
        }
    }

}
