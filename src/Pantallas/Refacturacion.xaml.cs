/*
 * Drives a page for re-invoicing a shipment. When an invoice exists, the constructor fills the
 * sender, recipient, concept and total labels and the catalog pickers from a Factura; otherwise it
 * shows the service's error message. The refacturar button validates the form, maps each picker's
 * visible description back to its catalog key through the lists loadPickers builds, and posts a
 * URL-encoded form string to the re-invoice service on a background task. On the success code the
 * page switches to the download view, and DescargaFact asks which documents exist and stores their
 * URLs for the image tap handlers. On failure esReintento turns the button into a retry that
 * resends the values captured earlier, and LoginRefacturacion shows the busy indicator around each
 * call.
 */
using dorvira.Clases;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
    public partial class Refacturacion : ContentPage
    {
        /// <summary>
        /// Set after a failed re-invoice and cleared on success. While it is true, the button
        /// handler skips validation and the rebuild of the keys and entries, so the fields on the
        /// next line are resent exactly as they were captured.
        /// </summary>
        bool esReintento = false;
        /// <summary>
        /// Values captured on the first attempt: the three entries as typed, plus the key (Clave,
        /// or valor for IVA) of the entry chosen in each picker. They persist across retries and
        /// are only overwritten by a non-retry submission.
        /// </summary>
        string razon, rfc, cuentaBanc, stipoSustitucion, smetodoPago, susoCfdi, stipoPago, iva;
        /// <summary>
        /// Copied from the Formulario in the constructor and appended unchanged to every re-invoice
        /// request; the page never shows or edits them. They stay null when no invoice was found.
        /// </summary>
        string folio, talon, TTalon, IdCliente, FDocumentacion, IvaRCli, ImporteE, IvaOld;
        /// <summary>
        /// Catalog arrays as received in the Formulario; loadPickers copies them into the lists
        /// below.
        /// </summary>
        TipoSustitucion[] tipoSustitucion;
        MetodoPago[] metodoPago;
        UsoCfdi[] usoCfdi;
        TipoPago[] tipoPago;
        RetieneIva[] retieneIva;
        /// <summary>
        /// Copies of the catalogs in the same order as the picker items. The button handler scans
        /// them to turn a selected description into the key that is sent.
        /// </summary>
        List<TipoSustitucion> lstTipoSustitucion;
        List<MetodoPago> lstMetodoPago;
        List<UsoCfdi> lstUsoCfdi;
        List<TipoPago> lstTipoPago;
        List<RetieneIva> lstRetieneIva;
        /// <summary>
        /// A single instance serves the first request and every retry.
        /// </summary>
        Clases.Refacturacion oDetalleFact = new Clases.Refacturacion();
        /// <summary>
        /// Written inside the background task of DescargaFact and read on the page only after that
        /// task has been awaited.
        /// </summary>
        ExisteFacturaComplemento oValFactComp;
        /// <summary>
        /// The shipment number from the constructor, passed by DescargaFact to the document lookup.
        /// </summary>
        string TalonFact;
        /// <summary>
        /// Filled by DescargaFact only for documents the lookup reports as existing; any other URL
        /// keeps its previous value.
        /// </summary>
        string urlCartaPorte = "", urlPdfFact = "", urlXmlFact = "", urlPdfComp = "", urlXmlComp = "";

        /// <summary>
        /// Shows the invoice of the shipment with its concepts and the catalogs of the form; when
        /// the service found no invoice for that amount, shows its message instead of the form.
        /// </summary>
        public Refacturacion(string NumTalon, double Importe, Factura oFactura, bool bExisteFactura, string sMensajeError)
        {
            InitializeComponent();
            TalonFact = NumTalon;
            // Starts with the busy indicator hidden; it is shown only while a service call runs.
            LoginRefacturacion(false);
            // Every concept row uses this template. ItemsSource is assigned only in the branch
            // where an invoice exists.
            lsvConceptos.ItemTemplate = CrearPlantillaConceptos();

            // Every oFactura member below is read without a null check, so a caller that passes
            // true must also pass a complete Factura.
            if (bExisteFactura)
            {
                lblOrigenRem.Text = oFactura.remitenteFact.origen;
                lblNombreRem.Text = oFactura.remitenteFact.nombre;
                lblRfcRem.Text = oFactura.remitenteFact.rfc;
                lblCalleNumRem.Text = oFactura.remitenteFact.direccion + " " + oFactura.remitenteFact.no_exterior;
                lblColoniaRem.Text = oFactura.remitenteFact.colonia;
                lblEstadoPaisRem.Text = oFactura.remitenteFact.estado + ", " + oFactura.remitenteFact.pais;
                lblCPTelRem.Text = "C.P. " + oFactura.remitenteFact.cp + " Tel. " + oFactura.remitenteFact.telefono;

                lblOrigenDes.Text = oFactura.destinatarioFact.origen;
                lblNombreDes.Text = oFactura.destinatarioFact.nombre;
                lblRfcDes.Text = oFactura.destinatarioFact.rfc;
                lblCalleNumDes.Text = oFactura.destinatarioFact.direccion + " " + oFactura.destinatarioFact.no_exterior;
                lblColoniaDes.Text = oFactura.destinatarioFact.colonia;
                lblEstadoPaisDes.Text = oFactura.destinatarioFact.estado + ", " + oFactura.destinatarioFact.pais;
                lblCPTelDes.Text = "C.P. " + oFactura.destinatarioFact.cp + " Tel. " + oFactura.destinatarioFact.telefono;

                lsvConceptos.ItemsSource = oFactura.talonFact.servicio;
                lblSubtotal.Text = "Subtotal: " + oFactura.talonFact.subtotal;
                lblIva.Text = "IVA: " + oFactura.talonFact.iva;
                lblRetIva.Text = "IVA retenido: " + oFactura.talonFact.ivaRCliente;
                lblTotal.Text = "Total: " + oFactura.talonFact.total;

                // loadPickers must run before the button is usable, because the handler looks up
                // the selected keys in the lists it builds.
                Formulario form = oFactura.formulario;
                loadPickers(form);
                EntryRazonSocial.Text = form.razonSocial;
                EntryRFC.Text = form.rfc;
                EntryCtaBancaria.Text = form.cuentaBanco;
                // These identify the invoice being replaced and go back to the service in the
                // request string exactly as they arrived.
                folio = form.folio;
                talon = form.talon;
                TTalon = form.TTalon;
                IdCliente = form.IdCliente;
                FDocumentacion = form.FDocumentacion;
                IvaRCli = form.IvaRCli;
                ImporteE = form.ImportE;
                IvaOld = form.IvaOld;
            }
            else
            {
                // With no invoice there is nothing to submit, so the data tab, its panel and the
                // button are hidden and the error tab is selected.
                rbDatosRefact.IsVisible = false;
                panelDatosRefact.IsVisible = false;
                btnRefacturar.IsVisible = false;
                rbError.IsVisible = true;
                rbError.IsChecked = true;
                // Called directly, so the detail labels and total panels are hidden along with the
                // selection change.
                rbError_Clicked(rbError, EventArgs.Empty);
                lblMensajeError.Text = sMensajeError;
                panelMensajeError.IsVisible = true;
                panelCallCenter.IsVisible = true;
            }
        }
        /// <summary>
        /// Switches to the editable view: it hides the invoice detail labels and total panels and
        /// shows the eight input panels.
        /// </summary>
        public void rbDatosRefact_Clicked(object sender, EventArgs e)
        {
            lblOrigenRem.IsVisible = false;
            lblNombreRem.IsVisible = false;
            lblRfcRem.IsVisible = false;
            lblCalleNumRem.IsVisible = false;
            lblColoniaRem.IsVisible = false;
            lblEstadoPaisRem.IsVisible = false;
            lblCPTelRem.IsVisible = false;

            lblOrigenDes.IsVisible = false;
            lblNombreDes.IsVisible = false;
            lblRfcDes.IsVisible = false;
            lblCalleNumDes.IsVisible = false;
            lblColoniaDes.IsVisible = false;
            lblEstadoPaisDes.IsVisible = false;
            lblCPTelDes.IsVisible = false;

            panelDetalleFact.IsVisible = false;
            paneliva.IsVisible = false;
            panelretiva.IsVisible = false;
            panelSubtotal.IsVisible = false;
            paneltotal.IsVisible = false;
            panelCtaBancaria.IsVisible = true;
            panelMetodoPago.IsVisible = true;
            panelRazonSocial.IsVisible = true;
            panelRetieneIVA.IsVisible = true;
            panelRFC.IsVisible = true;
            panelTipoPago.IsVisible = true;
            panelTipoSustitucion.IsVisible = true;
            panelUsoCfdi.IsVisible = true;
        }

        /// <summary>
        /// Hides the same detail labels and panels as rbDatosRefact_Clicked but leaves the input
        /// panels as they are. The error message panel is made visible by the code that selects
        /// this tab.
        /// </summary>
        public void rbError_Clicked(object sender, EventArgs e)
        {
            lblOrigenRem.IsVisible = false;
            lblNombreRem.IsVisible = false;
            lblRfcRem.IsVisible = false;
            lblCalleNumRem.IsVisible = false;
            lblColoniaRem.IsVisible = false;
            lblEstadoPaisRem.IsVisible = false;
            lblCPTelRem.IsVisible = false;

            lblOrigenDes.IsVisible = false;
            lblNombreDes.IsVisible = false;
            lblRfcDes.IsVisible = false;
            lblCalleNumDes.IsVisible = false;
            lblColoniaDes.IsVisible = false;
            lblEstadoPaisDes.IsVisible = false;
            lblCPTelDes.IsVisible = false;

            panelDetalleFact.IsVisible = false;
            paneliva.IsVisible = false;
            panelretiva.IsVisible = false;
            panelSubtotal.IsVisible = false;
            paneltotal.IsVisible = false;
        }

        /// <summary>
        /// Same hiding as rbError_Clicked; the download panels are made visible by DescargaFact,
        /// not here.
        /// </summary>
        public void rbDescarga_Clicked(object sender, EventArgs e)
        {
            lblOrigenRem.IsVisible = false;
            lblNombreRem.IsVisible = false;
            lblRfcRem.IsVisible = false;
            lblCalleNumRem.IsVisible = false;
            lblColoniaRem.IsVisible = false;
            lblEstadoPaisRem.IsVisible = false;
            lblCPTelRem.IsVisible = false;

            lblOrigenDes.IsVisible = false;
            lblNombreDes.IsVisible = false;
            lblRfcDes.IsVisible = false;
            lblCalleNumDes.IsVisible = false;
            lblColoniaDes.IsVisible = false;
            lblEstadoPaisDes.IsVisible = false;
            lblCPTelDes.IsVisible = false;

            panelDetalleFact.IsVisible = false;
            paneliva.IsVisible = false;
            panelretiva.IsVisible = false;
            panelSubtotal.IsVisible = false;
            paneltotal.IsVisible = false;
        }

        /// <summary>
        /// Valida la refacturación de las facturas según los parámetros dados
        /// </summary>
        /// <returns>Mensaje de refactura correctamente o mensaje de porque no se pudo realizar la refactura</returns>
        private async void btnRefacturar_Clicked(object sender, System.EventArgs e)
        {
            string datosEnviar;
            ValidaRefacturacion oValidaRefacturacion;

            #region "validaciones"
            // Validation runs only on the first attempt. After a failure, esReintento is set and
            // the data panel is hidden, so the retry button resubmits without asking again.
            if (!esReintento)
            {
                // Null or whitespace-only text fails the check. The checks run in order, and the
                // first missing field gets an alert and focus before the handler returns.
                if (EntryRazonSocial.Text == null || EntryRazonSocial.Text.Trim() == "")
                {
                    await DisplayAlert("Validación", "Ingrese una razon social", "Aceptar");
                    EntryRazonSocial.Focus();
                    return;
                }
                if (EntryRFC.Text == null || EntryRFC.Text.Trim() == "")
                {
                    await DisplayAlert("Validación", "Ingrese un RFC", "Aceptar");
                    EntryRFC.Focus();
                    return;
                }
                // A null SelectedItem means nothing is chosen. Passing all five picker checks
                // therefore guarantees that no SelectedIndex is -1 when the keys are read below.
                if (pickTipoSustitucion.SelectedItem == null)
                {
                    await DisplayAlert("Validación", "Ingrese el tipo de sustitución", "Aceptar");
                    pickTipoSustitucion.Focus();
                    return;
                }

                if (pickMetodoPago.SelectedItem == null)
                {
                    await DisplayAlert("Validación", "Ingrese el método de pago", "Aceptar");
                    pickMetodoPago.Focus();
                    return;
                }
                if (pickUsoCFDI.SelectedItem == null)
                {
                    await DisplayAlert("Validación", "Ingrese el uso de CFDI", "Aceptar");
                    pickUsoCFDI.Focus();
                    return;
                }
                if (pickTipoPago.SelectedItem == null)
                {
                    await DisplayAlert("Validación", "Ingrese el tipo de pago", "Aceptar");
                    pickTipoPago.Focus();
                    return;
                }
                if (pickRetIVA.SelectedItem == null)
                {
                    await DisplayAlert("Validación", "Ingrese si habrá o no retención de IVA", "Aceptar");
                    pickRetIVA.Focus();
                    return;
                }

                // Positions 1, 3 and 4 of the tipo de pago picker require a bank account. These
                // positions follow the order of form.tipoPago, because loadPickers adds the items
                // in that order, so reordering that catalog changes which choices need the
                // account.
                if (pickTipoPago.SelectedIndex == 1 || pickTipoPago.SelectedIndex == 4 || pickTipoPago.SelectedIndex == 3)
                {
                    if (EntryCtaBancaria.Text == null || EntryCtaBancaria.Text.Trim() == "")
                    {
                        await DisplayAlert("Validación", "Ingrese una cuenta bancaria para el tipo de pago seleccionado", "Aceptar");
                        EntryCtaBancaria.Focus();
                        return;
                    }
                }
            }

            #endregion

            #region "Parámetros"

            try
            {
                // On a retry after a failed re-invoice (esReintento true), validation and this
                // block are skipped. The keys and entries captured on the first attempt are resent
                // unchanged, and edits made to the form since then are ignored.
                if (!esReintento)
                {
                    // Reset so that a selection whose description matches no list entry sends an
                    // empty key rather than one left over from an earlier submission.
                    stipoSustitucion = "";
                    smetodoPago = "";
                    susoCfdi = "";
                    stipoPago = "";
                    iva = "";

                    razon = EntryRazonSocial.Text;
                    rfc = EntryRFC.Text;
                    cuentaBanc = EntryCtaBancaria.Text;

                    // Matching is by description text. The loop does not stop at the first match,
                    // so when two entries share a description, the key of the last one is sent.
                    string seleccion = pickTipoSustitucion.Items[pickTipoSustitucion.SelectedIndex];
                    foreach (TipoSustitucion ts in lstTipoSustitucion)
                    {
                        if (ts.Descripcion == seleccion)
                        {
                            stipoSustitucion = ts.Clave;
                        }
                    }
                    seleccion = pickMetodoPago.Items[pickMetodoPago.SelectedIndex];
                    foreach (MetodoPago mp in lstMetodoPago)
                    {
                        if (mp.Descripcion == seleccion)
                        {
                            smetodoPago = mp.Clave;
                        }
                    }
                    seleccion = pickUsoCFDI.Items[pickUsoCFDI.SelectedIndex];
                    foreach (UsoCfdi uc in lstUsoCfdi)
                    {
                        if (uc.Descripcion == seleccion)
                        {
                            susoCfdi = uc.Clave;
                        }
                    }
                    seleccion = pickTipoPago.Items[pickTipoPago.SelectedIndex];
                    foreach (TipoPago tp in lstTipoPago)
                    {
                        if (tp.Descripcion == seleccion)
                        {
                            stipoPago = tp.Clave;
                        }
                    }
                    // The IVA catalog supplies valor rather than Clave, and that value is sent as
                    // the iva parameter.
                    seleccion = pickRetIVA.Items[pickRetIVA.SelectedIndex];
                    foreach (RetieneIva ri in lstRetieneIva)
                    {
                        if (ri.descripcion == seleccion)
                        {
                            iva = ri.valor;
                        }
                    }
                }

                // The typed business name, RFC and bank account are URL-encoded, so a '&' or '='
                // in them stays part of the value. The retry path also resends razon, rfc and
                // cuentaBanc from fields filled on the earlier attempt.
                datosEnviar = "razon=" + Uri.EscapeDataString(razon ?? "") + "&rfc=" + Uri.EscapeDataString(rfc ?? "") + "&tipoSustitucion="
                                    + stipoSustitucion + "&metodoPago=" + smetodoPago
                                    + "&usoCfdi=" + susoCfdi + "&tipoPago="
                                    + stipoPago + "&cuentaBanc=" + Uri.EscapeDataString(cuentaBanc ?? "") + "&iva=" + iva + "&folio=" + folio + "&talon=" + talon
                                    + "&TTalon=" + TTalon + "&IdCliente=" + IdCliente + "&FDocumentacion=" + FDocumentacion + "&IvaRCli=" + IvaRCli + "&ImportE=" + ImporteE + "&IvaOld="+IvaOld;
                #endregion

                oValidaRefacturacion = new ValidaRefacturacion();
                // Disabled while the request is in flight so a second tap cannot send a duplicate
                // re-invoice. It is re-enabled when the call completes or fails.
                btnRefacturar.IsEnabled = false;
                // Shows the busy indicator for the duration of the web call.
                LoginRefacturacion(true);
                // The web call runs on a thread-pool task. The handler then resumes on the UI
                // thread's context, so the widget updates after the await run there.
                await Task.Run(async () =>
                {
                    oValidaRefacturacion = await oDetalleFact.ProcesoRefacturacion_Ws(datosEnviar);
                });
                // Reached only when the call returns; an exception jumps to the catch, which
                // repeats these two resets.
                btnRefacturar.IsEnabled = true;
                LoginRefacturacion(false);

                #region "Validar el resultado de la refacturación"
                // Only the code 999 counts as success. Any other code, including a null one, takes
                // the error branch.
                if (oValidaRefacturacion.validaRefactForm.codigoError == "999")
                {
                    await DisplayAlert("Mensaje", "La refacturación se hizo correctamente", "Aceptar");
                    // Switches the page to the download view and hides the form, the button and
                    // the error tab. esReintento is cleared, so a later submission would validate
                    // and capture the form again.
                    rbDescarga.IsVisible = true;
                    rbDescarga.IsChecked = true;
                    rbDatosRefact.IsVisible = false;
                    panelDatosRefact.IsVisible = false;
                    btnRefacturar.IsVisible = false;
                    rbError.IsVisible = false;
                    rbError.IsChecked = false;
                    panelMensajeError.IsVisible = false;
                    esReintento = false;
                    lblDescargaMsn.Text = "* De clic sobre el icono para descargar la nueva factura";
                    panelCallCenter.IsVisible = true;
                    // The success alert has already closed; the download icons appear when the
                    // lookup finishes, and a failure ends in the catch below.
                    await DescargaFact();
                }
                else
                {
                    rbError.IsVisible = true;
                    rbError.IsChecked = true;
                    panelMensajeError.IsVisible = true;
                    // The next tap on the renamed button takes the retry path and resends the
                    // captured values without validating.
                    esReintento = true;
                    panelCallCenter.IsVisible = true;
                    rbDatosRefact.IsVisible = false;
                    panelDatosRefact.IsVisible = false;
                    // The bold and line-break tags are stripped so the plain-text label shows
                    // clean text. A null validaRefactForm or msn throws here, and the catch then
                    // shows the generic alert.
                    lblMensajeError.Text = oValidaRefacturacion.validaRefactForm.msn.Replace("<b>", "").Replace("</b>", "").Replace("<br>", "");
                    btnRefacturar.IsVisible = true;
                    btnRefacturar.Text = "REINTENTAR REFACTURACIÓN";
                    btnRefacturar.WidthRequest = 250;
                    // The button stays visible and enabled and the data panel stays hidden, so
                    // retrying is the only action left on this tab.
                    btnRefacturar.ImageSource = "@drawable/icon_continue.png";
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Restores the button and hides the busy indicator, because an exception from the
                // service call skips the lines after the await that normally do this. Exceptions
                // from DescargaFact also arrive here, after the success alert has already been
                // shown.
                btnRefacturar.IsEnabled = true;
                LoginRefacturacion(false);
                await DisplayAlert("Error", "Ocurrio un problema con el servicio!!", "Aceptar");
            }
        }

        /// <summary>
        /// Despliega el contenido de los pickers del formulario
        /// </summary>
        /// <param name="form">Formulario con los catálogos a desplegar</param>
        private void loadPickers(Formulario form)
        {
            //Load Tipo de Sustitucion
            tipoSustitucion = form.tipoSustitucion;
            // Each list is created fresh. The pickers are not cleared here, so calling this again
            // would append a second set of descriptions and break the index alignment used by the
            // button handler.
            lstTipoSustitucion = new List<TipoSustitucion>();
            //Load Metodo Pago
            metodoPago = form.metodo_pago;
            lstMetodoPago = new List<MetodoPago>();
            //Load Uso CFDI
            usoCfdi = form.usoCfdi;
            lstUsoCfdi = new List<UsoCfdi>();
            //Load Tipo Pago
            tipoPago = form.tipoPago;
            lstTipoPago = new List<TipoPago>();
            //Load Retiene IVA
            retieneIva = form.retieneIva;
            lstRetieneIva = new List<RetieneIva>();

            // Each catalog is copied entry by entry, and its descriptions are then appended to the
            // picker in the same order. This keeps picker index i aligned with list index i. A
            // null catalog array throws here and aborts the constructor.
            for (int i = 0; i <= tipoSustitucion.Length - 1; i++)
            {
                lstTipoSustitucion.Add(new TipoSustitucion()
                {
                    Clave = tipoSustitucion[i].Clave,
                    Descripcion = tipoSustitucion[i].Descripcion
                });
            }
            foreach (TipoSustitucion ts in lstTipoSustitucion)
            {
                pickTipoSustitucion.Items.Add(ts.Descripcion);
            }

            for (int i = 0; i <= metodoPago.Length - 1; i++)
            {
                // Selected is copied into the list, but no picker selection is set from it, so
                // every picker starts with nothing chosen.
                lstMetodoPago.Add(new MetodoPago()
                {
                    Clave = metodoPago[i].Clave,
                    Descripcion = metodoPago[i].Descripcion,
                    Selected = metodoPago[i].Selected
                });
            }
            foreach (MetodoPago mp in lstMetodoPago)
            {
                pickMetodoPago.Items.Add(mp.Descripcion);
            }
            for (int i = 0; i <= usoCfdi.Length - 1; i++)
            {
                lstUsoCfdi.Add(new UsoCfdi()
                {
                    Clave = usoCfdi[i].Clave,
                    Descripcion = usoCfdi[i].Descripcion,
                    Selected = usoCfdi[i].Selected
                });
            }
            foreach (UsoCfdi uc in lstUsoCfdi)
            {
                pickUsoCFDI.Items.Add(uc.Descripcion);
            }
            for (int i = 0; i <= tipoPago.Length - 1; i++)
            {
                lstTipoPago.Add(new TipoPago()
                {
                    Clave = tipoPago[i].Clave,
                    Descripcion = tipoPago[i].Descripcion,
                    Selected = tipoPago[i].Selected
                });
            }
            foreach (TipoPago tp in lstTipoPago)
            {
                pickTipoPago.Items.Add(tp.Descripcion);
            }
            for (int i = 0; i <= retieneIva.Length - 1; i++)
            {
                lstRetieneIva.Add(new RetieneIva()
                {
                    valor = retieneIva[i].valor,
                    descripcion = retieneIva[i].descripcion
                });
            }
            foreach (RetieneIva ri in lstRetieneIva)
            {
                pickRetIVA.Items.Add(ri.descripcion);
            }
        }

        /// <summary>
        /// Envía la url a descargar del pdf de la carta porte
        /// </summary>
        private async void OnImageCartaPorte(object sender, EventArgs args)
        {
            try
            {
                // The five image handlers share this pattern: the URL field filled by DescargaFact
                // goes to the system launcher, and any exception is rethrown out of an async void
                // handler, so it is not returned to any caller.
                await Launcher.OpenAsync(urlCartaPorte);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Envía la url a descargar del pdf de la factura
        /// </summary>
        private async void OnImageFactPdf(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlPdfFact);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Envía la url a descargar del xml de la factura
        /// </summary>
        private async void OnImageFactXml(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlXmlFact);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Envía la url a descargar del pdf del complemento
        /// </summary>
        private async void OnImageCompPdf(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlPdfComp);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Envía la url a descargar del xml del complemento
        /// </summary>
        private async void OnImageCompXml(object sender, EventArgs args)
        {
            try
            {
                await Launcher.OpenAsync(urlXmlComp);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Valida que documentos existen (CartaPorte,Factura,Complemento) para poder habilitar las imagenes
        /// y recibe las urls en las que se encuentran cada uno de estos dependiendo de la factura.
        /// </summary>
        private async Task DescargaFact()
        {
            // The lookup runs on a background task and stores its result in the shared field. The
            // visibility updates below run after the await, on the caller's context. A null result
            // throws at the first check and propagates to the catch in btnRefacturar_Clicked.
            await Task.Run(async () =>
            {
                Clases.Refacturacion oRefacturacion = new Clases.Refacturacion();
                oValFactComp = await oRefacturacion.ValidarExisteFacura_Ws(TalonFact);

            });
            #region "Validaciones de Carta porte, Factura, Complemento"
            // The three checks run in order, and each later block re-shows what it owns. With only
            // carta porte present, factura and complemento are hidden. With carta porte and
            // factura, the factura block shows its icons and still hides complemento. With all
            // three present, every icon ends up visible.
            if (oValFactComp.bExisteCartaPorte == true)
            {
                lblCarta.IsVisible = true;
                ImgCartaPorte.IsVisible = true;
                urlCartaPorte = oValFactComp.cartaPorte.URL;
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;
                panelDescargaFacturalbl.IsVisible = true;
                lblFactura.IsVisible = false;
                ImgFactCdfi.IsVisible = false;
                ImgFactXml.IsVisible = false;
                lblComplemento.IsVisible = false;
                ImgCompFactCdfi.IsVisible = false;
                ImgCompFactXml.IsVisible = false;
            }
            // Leaves the carta porte label and icon untouched, so they keep their earlier state
            // when carta porte is missing. When all three flags are false, no visibility changes
            // at all.
            if (oValFactComp.bExisteFactura == true)
            {
                lblFactura.IsVisible = true;
                ImgFactCdfi.IsVisible = true;
                ImgFactXml.IsVisible = true;
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;
                panelDescargaFacturalbl.IsVisible = true;
                // factura.url and complemento.url are read without null checks, so the service
                // must fill them whenever the matching flag is true.
                urlPdfFact = oValFactComp.factura.url.PDF;
                urlXmlFact = oValFactComp.factura.url.XML;
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;

                lblComplemento.IsVisible = false;
                ImgCompFactCdfi.IsVisible = false;
                ImgCompFactXml.IsVisible = false;
            }

            if (oValFactComp.bExisteComplemento == true)
            {
                lblComplemento.IsVisible = true;
                ImgCompFactCdfi.IsVisible = true;
                ImgCompFactXml.IsVisible = true;
                panelDescargaFactura.IsVisible = true;
                panelNombreFactura.IsVisible = true;
                panelDescargaFacturalbl.IsVisible = true;
                urlPdfComp = oValFactComp.complemento.url.PDF;
                urlXmlComp = oValFactComp.complemento.url.XML;
            }
            #endregion
        }

        /// <summary>
        /// Toggles the loading bar, its frame and the activity indicator as one unit. IsRunning
        /// controls the indicator's animation separately from its visibility, so both are set.
        /// </summary>
        private void LoginRefacturacion(bool IsBusy)
        {
            barLoginRefact.IsVisible = IsBusy;
            FLbarLoginRefact.IsVisible = IsBusy;
            ILbarLoginRefact.IsVisible = IsBusy;
            ILbarLoginRefact.IsRunning = IsBusy;
        }

    }
}
