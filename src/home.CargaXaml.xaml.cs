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
        /// Loads the page's XAML and then binds every named element to its field; all lookups must
        /// run after LoadFromXaml, because FindByName only sees names once the XAML tree has been
        /// built into this page's name scope.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Builds the visual tree from the XAML embedded for this type; every FindByName below
            // depends on this call having succeeded first.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml((global::Xamarin.Forms.BindableObject)this, typeof(home));

            // Each lookup is by the x:Name string in the XAML, so renaming an element there
            // without changing the matching string here leaves the field null and fails only when
            // the field is used.
            this.tpPrincipal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.TabbedPage>((global::Xamarin.Forms.Element)this, "tpPrincipal");
            // The lookups are grouped by tab in page order: tracking, quotes, invoicing, branches,
            // contact and services, so a new element's field belongs with its tab's group.
            this.tabRastreo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabRastreo");
            // The generic type on each lookup has to match the element type declared in the XAML;
            // a mismatch makes FindByName fail at load time rather than at first use.
            this.EntryTalon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryTalon");
            this.btnConsultarTalon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnConsultarTalon");
            this.btnConsultarTalonScanner = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnConsultarTalonScanner");
            this.btnListaRastreo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnListaRastreo");
            // Each tab has its own overlay set (ContentView, Frame, ActivityIndicator and Label)
            // so a busy state on one tab leaves the others usable.
            this.barLoginRastreo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>((global::Xamarin.Forms.Element)this, "barLoginRastreo");
            this.FLbarLoginRastreo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>((global::Xamarin.Forms.Element)this, "FLbarLoginRastreo");
            this.ILbarLoginRastreo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>((global::Xamarin.Forms.Element)this, "ILbarLoginRastreo");
            this.lblTextIndicadorLoad = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblTextIndicadorLoad");
            this.tabcotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabcotizador");
            this.stCPOrigen = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stCPOrigen");
            this.EntryCotizadorCP_Origen = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryCotizadorCP_Origen");
            // The list fields for origin and destination postal codes use the custom Entry
            // subclass declared in this app, so their XAML must declare that type for the lookup
            // to match.
            this.EntryListaCPOrigen = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::dorvira.NoKeyboadEntryControl>((global::Xamarin.Forms.Element)this, "EntryListaCPOrigen");
            this.stCPDestino = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stCPDestino");
            this.EntryCotizadorCP_Destino = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryCotizadorCP_Destino");
            this.EntryListaCPDestino = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::dorvira.NoKeyboadEntryControl>((global::Xamarin.Forms.Element)this, "EntryListaCPDestino");
            // These checkbox-like options are Image elements, not switches, so their checked state
            // has to be tracked outside the control.
            this.CheckRecoleccion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "CheckRecoleccion");
            this.CheckEntregaDomicilio = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "CheckEntregaDomicilio");
            this.CheckRetencionIVA = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "CheckRetencionIVA");
            this.stValAgregado = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stValAgregado");
            this.EntryCotizador_ValorDeclarado = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryCotizador_ValorDeclarado");
            this.stlblCupon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stlblCupon");
            this.EntryCupon = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryCupon");
            this.imgCuponValido = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "imgCuponValido");
            // The quote tab has a standalone ActivityIndicator in addition to its overlay
            // indicator; both are looked up separately.
            this.overloadCotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>((global::Xamarin.Forms.Element)this, "overloadCotizador");
            this.btnLimpiar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnLimpiar");
            this.btnContinuar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnContinuar");
            this.barLoginCotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>((global::Xamarin.Forms.Element)this, "barLoginCotizador");
            this.FLbarLoginCotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>((global::Xamarin.Forms.Element)this, "FLbarLoginCotizador");
            this.ILbarLoginCotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>((global::Xamarin.Forms.Element)this, "ILbarLoginCotizador");
            this.lblTextIndicadorLoadCotizador = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblTextIndicadorLoadCotizador");
            this.tabFacturacion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabFacturacion");
            this.stPanelFacturacion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stPanelFacturacion");
            this.stTalonFolio = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stTalonFolio");
            this.EntryFolioFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryFolioFact");
            this.btnDescargaFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnDescargaFact");
            this.btnConsultarTalonScannerFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnConsultarTalonScannerFact");
            // The invoice tab holds separate panels for document names, download icons and error
            // text, each shown or hidden on its own.
            this.panelNombreFactura = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "panelNombreFactura");
            this.lblCarta = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblCarta");
            this.lblFactura = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblFactura");
            this.lblComplemento = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblComplemento");
            this.panelDescargaFactura = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "panelDescargaFactura");
            // One Image per downloadable document; each name must match its icon in the XAML or
            // the tap target stays unbound.
            this.ImgCartaPorte = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgCartaPorte");
            this.ImgFactCdfi = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgFactCdfi");
            this.ImgFactXml = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgFactXml");
            this.ImgCompFactCdfi = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgCompFactCdfi");
            this.ImgCompFactXml = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgCompFactXml");
            this.panelErrorFactura = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "panelErrorFactura");
            this.lblErrorFacturas = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblErrorFacturas");
            // Re-invoicing has its own panel and entries, separate from the invoice download
            // panel, though both live on the same tab.
            this.stPanelReFacturacion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stPanelReFacturacion");
            this.stRefacturacion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stRefacturacion");
            this.EntryTalonReFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryTalonReFact");
            this.EntryImporteReFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryImporteReFact");
            this.btnRastrearFact = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnRastrearFact");
            this.tabSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabSucursales");
            // The branch picker sits outside the branch list layout, so it can be bound before the
            // list panels below it.
            this.PickerSucursales_sucursal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>((global::Xamarin.Forms.Element)this, "PickerSucursales_sucursal");
            this.stPrincipalSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stPrincipalSucursales");
            this.stSucursales_sucursal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stSucursales_sucursal");
            this.lbl_Susursales_entidad = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lbl_Susursales_entidad");
            this.stSucursales_Maps = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stSucursales_Maps");
            this.stSucursales_GoogleMaps = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stSucursales_GoogleMaps");
            this.btnRecargarMapaGPS = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnRecargarMapaGPS");
            this.lbl_Susursales_GPS = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lbl_Susursales_GPS");
            // The map field uses the app's own CustomMap type rather than the stock
            // Xamarin.Forms.Maps Map, so the XAML must declare that type.
            this.customMap = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::dorvira.CustomMap>((global::Xamarin.Forms.Element)this, "customMap");
            this.barLoginSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>((global::Xamarin.Forms.Element)this, "barLoginSucursales");
            this.FLbarLoginSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>((global::Xamarin.Forms.Element)this, "FLbarLoginSucursales");
            this.ILbarLoginSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>((global::Xamarin.Forms.Element)this, "ILbarLoginSucursales");
            this.lblTextIndicadorLoadSucursales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "lblTextIndicadorLoadSucursales");
            this.tabContacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabContacto");
            this.stTelefono_Contacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stTelefono_Contacto");
            this.CallCenter = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "CallCenter");
            // The phone number is an app-defined hyperlink label type, not a plain Label.
            this.Number = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::dorvira.AwesomeHyperLinkLabel>((global::Xamarin.Forms.Element)this, "Number");
            this.stHorario_lblContacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stHorario_lblContacto");
            this.horarioAtencion = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "horarioAtencion");
            this.stHorario_Contacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stHorario_Contacto");
            this.horario = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>((global::Xamarin.Forms.Element)this, "horario");
            this.ImgFace = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgFace");
            this.ImgTwitter = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgTwitter");
            this.ImgWhats = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgWhats");
            this.ImgMessenger = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgMessenger");
            this.ImgWebPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>((global::Xamarin.Forms.Element)this, "ImgWebPage");
            this.stlPanelContacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stlPanelContacto");
            this.stContacto_Nombre = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Nombre");
            this.EntryContacto_Nombre = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryContacto_Nombre");
            this.stContacto_Email = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Email");
            this.EntryContacto_Email = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryContacto_Email");
            this.stContacto_Telefono = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Telefono");
            this.EntryContacto_Telefono = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryContacto_Telefono");
            this.stContacto_Ciudad = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Ciudad");
            this.EntryContacto_Ciudad = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>((global::Xamarin.Forms.Element)this, "EntryContacto_Ciudad");
            this.stContacto_Asunto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Asunto");
            this.PickerContacto_Asunto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>((global::Xamarin.Forms.Element)this, "PickerContacto_Asunto");
            this.stContacto_Comentarios = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "stContacto_Comentarios");
            // Comments use an Editor rather than an Entry so the user can type several lines; the
            // type here must match.
            this.EntryContacto_Comentarios = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Editor>((global::Xamarin.Forms.Element)this, "EntryContacto_Comentarios");
            this.btnEnviarEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnEnviarEmail");
            this.overloadContacto = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>((global::Xamarin.Forms.Element)this, "overloadContacto");
            this.tabServicios = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>((global::Xamarin.Forms.Element)this, "tabServicios");
            // Service buttons, one per service line plus conditions and FAQ, each need their own
            // field because each has its own handler.
            this.btnServicioPaqueteria = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioPaqueteria");
            this.btnServicioCarga = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioCarga");
            this.btnServicioAereo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioAereo");
            this.btnServicioInter = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioInter");
            this.btnServicioCentroa = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioCentroa");
            this.btnServicioNortea = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioNortea");
            this.btnServicioComplementos = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioComplementos");
            this.btnServicioDigitales = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioDigitales");
            this.btnServicioPallet = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnServicioPallet");
            this.btnCondicionesServicio = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnCondicionesServicio");
            this.btnPreguntasFrecuentes = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>((global::Xamarin.Forms.Element)this, "btnPreguntasFrecuentes");
        }
    }

}
