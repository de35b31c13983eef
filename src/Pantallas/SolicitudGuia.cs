/*
 * Shows the summary of a shipment request and a menu of capture sections. Choosing a row opens a
 * modal form that receives the matching sub-object of oPreGuia. A 2-second timer copies what each
 * form stored in static App fields back into oPreGuia and marks that menu row complete. The
 * register button checks the required sections, fills billing and notification defaults, and
 * pushes the payment page with the same oPreGuia. A background pickup check and the terms checkbox
 * together decide whether the register button is enabled.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dorvira.Clases;
using Newtonsoft.Json;
using Plugin.Geolocator;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudGuia : ContentPage
    {
        /// <summary>
        /// Menu rows built by ConstruirMenu. The timer finds rows by Identificador "1" to "7", the
        /// same keys that MostrarVentanaListaSeleccionada switches on.
        /// </summary>
        private ItemList items;
        /// <summary>
        /// The request shared with every modal form. Each form gets one of its sub-objects, and the
        /// payment page gets the whole object.
        /// </summary>
        private PreGuia oPreGuia;
        /// <summary>
        /// Terms acceptance, false until the user taps the checkbox image.
        /// </summary>
        private bool cbxTerminos = false;
        /// <summary>
        /// Set by ValidaRecoleccion when the service flags the pickup and App.bRecoleccion is
        /// false. Once true, ticking the terms no longer enables the register button.
        /// </summary>
        private bool bRecoleccionBloqueada = false;
        /// <summary>
        /// Icon that replaces a row's image when its section is reported complete.
        /// </summary>
        private string ImagenConInfoCompleta = "icon_checkin.png";
        /// <summary>
        /// Filled in the constructor from oPreGuia and opened by btnTerminos_Clicked.
        /// </summary>
        private string UrlTerminos = "";

        public SolicitudGuia(Object objPreGuia)
        {
            // ConstruirMenu needs the XAML controls to exist, and it must run before the timer or
            // ActualizarLista touch items.
            InitializeComponent();
            ConstruirMenu();
            // With the page as binding context, XAML bindings such as TapCommand resolve against
            // this class.
            BindingContext = this;
            
            // The argument must be a PreGuia, or this cast throws InvalidCastException.
            oPreGuia = (PreGuia)objPreGuia;
            oPreGuia.oFacturacion.FacturarA = "P";

            lblTipoGuia.Text = oPreGuia.TipoPaquete;

            if (oPreGuia.Recoleccion)
            {
                lbl_ConRecoleccion.Text = "SI";
            }
            else
            {
                lbl_ConRecoleccion.Text = "NO";
            }

            if(oPreGuia.EntregaDomicilio)
            {
                lbl_TipoEntrega.Text = "Entega a domicilio";
            }
            else
            {
                lbl_TipoEntrega.Text = "Ocurre";
            }

            lbl_SucOrigen.Text = oPreGuia.SucursalOrigen;
            lbl_SucDestino.Text = oPreGuia.SucursalDestino;

            lbl_SubTotal.Text = oPreGuia.SubTotal;
            lbl_IVA.Text = oPreGuia.IVA;
            lbl_Total.Text = oPreGuia.Total;
            
            // A non-empty billing status lets the timer's billing branch pass its outer test.
            // Billing is not among the sections the register button requires.
            oPreGuia.oFacturacion.EstatusCaptura = "Completo";
            // Polls every 2 seconds while the page is in the navigation; once it is popped (its
            // Parent is cleared) the timer stops without reading the App flags. Each modal form
            // writes its values into static App fields and sets its App.*_EstadoCaptura flag to
            // "Completo". This callback copies them into oPreGuia and marks the matching menu row.
            Device.StartTimer(TimeSpan.FromSeconds(2), () => {
                if (Parent == null) return false;
                // In each branch, the outer test passes whenever the section status is a non-empty
                // string. Clearing the App flag after copying makes each form save be applied
                // once.
                if (oPreGuia.oFacturacion.EstatusCaptura != "" || oPreGuia.oFacturacion.EstatusCaptura == "Pendiente")
                {
                    if (App.Factura_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oFacturacion.EstatusCaptura = "Completo";
                        App.Factura_EstadoCaptura = "";
                        oPreGuia.oFacturacion.RazonSocial = App.Factura_RazonSocial;
                        oPreGuia.oFacturacion.RFC = App.Factura_RFC;

                        // Relies on ConstruirMenu having produced a row with this identifier.
                        MenuPreGuias oFactura = items.Items.Where(itm => itm.Identificador == "1").FirstOrDefault();
                        oFactura.UrlImagen = ImagenConInfoCompleta;
                        oFactura.Estatus = "Completo";

                        // Rebinds the list so the changed image and status are drawn again.
                        ActualizarLista();
                    }
                }
                if (oPreGuia.oRemitente.EstatusCaptura != "" || oPreGuia.oRemitente.EstatusCaptura == "Pendiente")
                {
                    if (App.Remitente_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oRemitente.EstatusCaptura = "Completo";
                        App.Remitente_EstadoCaptura = "";
                        oPreGuia.oRemitente.Nombre = App.Remitente_Nombre;
                        oPreGuia.oRemitente.Telefono = App.Remitente_Telefono;
                        oPreGuia.oRemitente.Email = App.Remitente_Email;
                        oPreGuia.oRemitente.Calle = App.Remitente_Calle;
                        oPreGuia.oRemitente.No_Exterior = App.Remitente_NoExt;
                        oPreGuia.oRemitente.No_Interior = App.Remitente_NoInt;

                        MenuPreGuias oRemitente = items.Items.Where(itm => itm.Identificador == "2").FirstOrDefault();
                        oRemitente.UrlImagen = ImagenConInfoCompleta;
                        oRemitente.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                if (oPreGuia.oDestinatario.EstatusCaptura != "" || oPreGuia.oDestinatario.EstatusCaptura == "Pendiente")
                {
                    if (App.Destinatario_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oDestinatario.EstatusCaptura = "Completo";
                        App.Destinatario_EstadoCaptura = "";
                        oPreGuia.oDestinatario.Nombre = App.Destinatario_Nombre;
                        oPreGuia.oDestinatario.Telefono = App.Destinatario_Telefono;
                        oPreGuia.oDestinatario.Email = App.Destinatario_Email;
                        oPreGuia.oDestinatario.Calle = App.Destinatario_Calle;
                        oPreGuia.oDestinatario.No_Exterior = App.Destinatario_NoExt;
                        oPreGuia.oDestinatario.No_Interior = App.Destinatario_NoInt;

                        MenuPreGuias oDestinatario = items.Items.Where(itm => itm.Identificador == "3").FirstOrDefault();
                        oDestinatario.UrlImagen = ImagenConInfoCompleta;
                        oDestinatario.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                if (oPreGuia.oDescripcionPaq.EstatusCaptura != "" || oPreGuia.oDescripcionPaq.EstatusCaptura == "Pendiente")
                {
                    if (App.Contenido_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oDescripcionPaq.EstatusCaptura = "Completo";
                        App.Contenido_EstadoCaptura = "";
                        oPreGuia.oDescripcionPaq.Descripcion1 = App.Contenido_Contenido1;
                        oPreGuia.oDescripcionPaq.Descripcion2 = App.Contenido_Contenido2;
                        oPreGuia.oDescripcionPaq.Descripcion3 = App.Contenido_Contenido3;
                        oPreGuia.oDescripcionPaq.Descripcion4 = App.Contenido_Contenido4;

                        MenuPreGuias oInfoEnvio = items.Items.Where(itm => itm.Identificador == "4").FirstOrDefault();
                        oInfoEnvio.UrlImagen = ImagenConInfoCompleta;
                        oInfoEnvio.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                if (oPreGuia.oRecoleccionPaq.EstatusCaptura != "" || oPreGuia.oRecoleccionPaq.EstatusCaptura == "Pendiente")
                {
                    if (App.Recoleccion_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oRecoleccionPaq.EstatusCaptura = "Completo";
                        App.Recoleccion_EstadoCaptura = "";
                        // Only the pickup date is carried over for this section.
                        oPreGuia.oRecoleccionPaq.FechaRecoleccion = App.Recoleccion_Fecha;

                        MenuPreGuias oFechaRecoleccion = items.Items.Where(itm => itm.Identificador == "5").FirstOrDefault();
                        oFechaRecoleccion.UrlImagen = ImagenConInfoCompleta;
                        oFechaRecoleccion.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                if (oPreGuia.oNotificaciones.EstatusCaptura != "" || oPreGuia.oNotificaciones.EstatusCaptura == "Pendiente")
                {
                    if (App.Notificaciones_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oNotificaciones.EstatusCaptura = "Completo";
                        App.Notificaciones_EstadoCaptura = "";
                        oPreGuia.oNotificaciones.Email = App.Notificaciones_Email;
                        oPreGuia.oNotificaciones.OrdenDestino = App.Notificaciones_Destino;
                        oPreGuia.oNotificaciones.OrdenDesviacionServicio = App.Notificaciones_Desviacion;
                        oPreGuia.oNotificaciones.OrdenDocumentada = App.Notificaciones_Documentada;
                        oPreGuia.oNotificaciones.OrdenEntregada = App.Notificaciones_Entregada;
                        oPreGuia.oNotificaciones.OrdenEnviada = App.Notificaciones_Enviada;
                        oPreGuia.oNotificaciones.OrdenProblema = App.Notificaciones_Problema;
                        oPreGuia.oNotificaciones.OrdenRecolectada = App.Notificaciones_Recolectada;
                        oPreGuia.oNotificaciones.OrdenRutaEntrega = App.Notificaciones_Ruta;
                        oPreGuia.oNotificaciones.OrdenTransito = App.Notificaciones_Transito;
                        oPreGuia.oNotificaciones.Celular = App.Notificaciones_Celular;

                        MenuPreGuias oNotificaciones = items.Items.Where(itm => itm.Identificador == "6").FirstOrDefault();
                        oNotificaciones.UrlImagen = ImagenConInfoCompleta;
                        oNotificaciones.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                // For the address section, only the status and the menu row change; no App values
                // are copied here.
                if (oPreGuia.oDireccion.EstatusCaptura != "" || oPreGuia.oDireccion.EstatusCaptura == "Pendiente")
                {
                    if (App.Direccion_EstadoCaptura == "Completo")
                    {
                        oPreGuia.oDireccion.EstatusCaptura = "Completo";
                        App.Direccion_EstadoCaptura = "";

                        MenuPreGuias oDireccion = items.Items.Where(itm => itm.Identificador == "7").FirstOrDefault();
                        oDireccion.UrlImagen = ImagenConInfoCompleta;
                        oDireccion.Estatus = "Completo";

                        ActualizarLista();
                    }
                }
                // Returning true keeps the timer running until the page loses its Parent.
                return true;
            });

            // ItemSelected fires only when the selection changes, so tapping the row that is
            // already selected raises no event. Errors from reading the item are shown as an
            // alert.
            lsvValores.ItemSelected += async (sender, e) =>
            {
                try
                {
                    MenuPreGuias selectedItem = (MenuPreGuias)e.SelectedItem;
                    MostrarVentanaListaSeleccionada(selectedItem.Identificador);
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Ups ocurrio un problema", ex.Message, "OK");
                }
            };

            // Starts the checks in btnRegistrarGuia_Clicked that come before the payment page.
            btnRegistrarGuia.Clicked += btnRegistrarGuia_Clicked;

            ActualizarLista();

            // Not awaited, so the page appears while the service call runs. The register button
            // can be disabled later, when the result arrives.
            ValidaRecoleccion();

            UrlTerminos = oPreGuia.UrlTerminosCondiciones;
            // Tapping the link label opens the terms popup.
            link.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    btnTerminos_Clicked();
                })
            });
            // Tapping the checkbox image toggles acceptance and the button state.
            CheckTerminos.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    CheckTerminos_Clicked();
                })
            });
        }

        /// <summary>
        /// Bindable through the page's binding context. It opens the URL passed as the command
        /// parameter with the system launcher.
        /// </summary>
        public ICommand TapCommand => new Command<string>(async (string url) => await Launcher.OpenAsync(url));

        /// <summary>
        /// The button's CommandParameter carries a row identifier. A null parameter does nothing.
        /// </summary>
        public void AccederMenu_ListView_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            if (btn.CommandParameter != null)
            {
                MostrarVentanaListaSeleccionada(btn.CommandParameter.ToString());
            }
        }

        /// <summary>
        /// Checks run in order, and the first failing one shows its alert and stops. Recipient,
        /// sender and contents are always required. The pickup date is required only when
        /// App.bRecoleccion is true. The address is required unless both App.bEAD and
        /// App.bRecoleccion are true. For example, bEAD true with bRecoleccion false still requires
        /// it.
        /// </summary>
        private async void btnRegistrarGuia_Clicked(object sender, EventArgs e)
        {
            if (oPreGuia.oDestinatario.EstatusCaptura != "Completo" || oPreGuia.oRemitente.EstatusCaptura != "Completo" || oPreGuia.oDescripcionPaq.EstatusCaptura != "Completo")
            {
                await DisplayAlert("Solicitud Guia", "Información incompleta", "OK");
                return;
            }
            else if (App.bRecoleccion && oPreGuia.oRecoleccionPaq.EstatusCaptura != "Completo")
            {
                await DisplayAlert("Solicitud Guia", "Información incompleta. Falta la Fecha de Recolección.", "OK");
                return;
            }
            else if (!App.bEAD || !App.bRecoleccion)
            {
                if (oPreGuia.oDireccion.EstatusCaptura != "Completo")
                {
                    await DisplayAlert("Solicitud Guia", "Favor de revisar la Dirección de Recolección / Ocurre", "OK");
                    return;
                }
            }

            // When no RFC was captured, fixed generic billing values are sent instead.
            if (oPreGuia.oFacturacion.RFC == null)
            {
                oPreGuia.oFacturacion.RFC = "XAXX010101000";
                oPreGuia.oFacturacion.RazonSocial = "PUBLICO EN GENERAL";
            }

            // Without a notification email, every order notification flag is turned off. Celular
            // is left as captured.
            if (oPreGuia.oNotificaciones.Email == null)
            {
                oPreGuia.oNotificaciones.OrdenDestino = false;
                oPreGuia.oNotificaciones.OrdenDesviacionServicio = false;
                oPreGuia.oNotificaciones.OrdenDocumentada = false;
                oPreGuia.oNotificaciones.OrdenEntregada = false;
                oPreGuia.oNotificaciones.OrdenEnviada = false;
                oPreGuia.oNotificaciones.OrdenProblema = false;
                oPreGuia.oNotificaciones.OrdenRecolectada = false;
                oPreGuia.oNotificaciones.OrdenRutaEntrega = false;
                oPreGuia.oNotificaciones.OrdenTransito = false;
            }

            await EnviarSolicitudGuia();
        }

        /// <summary>
        /// An async void method, so any exception must be caught here or it would not reach the
        /// caller. An unknown identifier opens nothing.
        /// </summary>
        private async void MostrarVentanaListaSeleccionada(String Identificador)
        {
            try
            {
                switch (Identificador)
                {
                    case "1": //Facturacion
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosFacturacion(oPreGuia.oFacturacion));
                        break;
                    case "2": //Remitente
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosRemitente(oPreGuia.oRemitente));
                        break;
                    case "3": //Destinatario
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosDestinatario(oPreGuia.oDestinatario));
                        break;
                    case "4": //ContenidoEnvio
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosContenido(oPreGuia.oDescripcionPaq));
                        break;
                    case "5": //FechaRecoleccion
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosFechaRecoleccion(oPreGuia.oRecoleccionPaq));
                        break;
                    case "6": //Notificaciones
                        await Navigation.PushModalAsync(new SolicitudGuiaDatosNotificaciones(oPreGuia.oNotificaciones));
                        break;
                    case "7": //DatosRecoleccionOcurre
                        await Navigation.PushModalAsync(new SolicitudGuiaDireccionRecoleccionOcurre(oPreGuia.oDireccion));
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Ups ocurrió un problema", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sets items and binds the list once. Later refreshes go through ActualizarLista.
        /// </summary>
        public void ConstruirMenu()
        {
            var MenuPreGuia = PreGuias.ObtenerMenuPreGuias();
            items = new ItemList(MenuPreGuia);
            lsvValores.ItemsSource = items.Items;
        }

        /// <summary>
        /// Clearing ItemsSource before assigning the same collection again makes the ListView
        /// rebuild its cells and show the changed row properties.
        /// </summary>
        private void ActualizarLista()
        {
            lsvValores.ItemsSource = null;
            lsvValores.ItemsSource = items.Items;
        }

        /// <summary>
        /// Pushes the payment page onto the normal navigation stack, not as a modal, with the same
        /// oPreGuia instance.
        /// </summary>
        private async Task EnviarSolicitudGuia()
        {
            await Navigation.PushAsync(new PagoGuia(oPreGuia));
        }

        /// <summary>
        /// The web call runs inside Task.Run. Only when the service sets bandera and
        /// App.bRecoleccion is false is the button disabled and greyed, and the lock is recorded
        /// for CheckTerminos_Clicked.
        /// </summary>
        private async Task ValidaRecoleccion()
        {
            ValidaRecoleccion oValidaRecoleccion = new ValidaRecoleccion();
            await Task.Run(async () =>
            {
                oValidaRecoleccion = await oPreGuia.ValidarRecoleccion_Ws();
            });

            if (oValidaRecoleccion.bandera && !App.bRecoleccion)
            {
                bRecoleccionBloqueada = true;
                btnRegistrarGuia.IsEnabled = false;
                btnRegistrarGuia.BackgroundColor = Color.Gray;
            }
        }

        /// <summary>
        /// The terms checkbox and the register button move together. Ticking enables the button
        /// with the brand color unless the pickup validation blocked it, and unticking disables it
        /// and greys it out.
        /// </summary>
        private void CheckTerminos_Clicked()
        {
            if (cbxTerminos)
            {
                cbxTerminos = false;
                CheckTerminos.Source = "checkout.png";
                btnRegistrarGuia.IsEnabled = false;
                btnRegistrarGuia.BackgroundColor = Color.Gray;
            }
            else
            {
                cbxTerminos = true;
                CheckTerminos.Source = "checkin.png";
                if (!bRecoleccionBloqueada)
                {
                    btnRegistrarGuia.IsEnabled = true;
                    btnRegistrarGuia.BackgroundColor = Color.FromHex("#c7002a");
                }
            }
        }

        /// <summary>
        /// Opens the terms URL in a popup page with animation.
        /// </summary>
        private async void btnTerminos_Clicked()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WebViewPagePop(UrlTerminos, true, UrlTerminos), true);
        }
    }
}
