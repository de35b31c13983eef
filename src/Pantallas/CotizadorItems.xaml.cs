/*
 * Collects up to four package rows (quantity, weight, length, width, height) for a shipment and
 * requests a quote for them. The origin, destination and options arrive through the constructor.
 * The constructor copies those route details into a Cotizador, into the passed PreGuia and into
 * static App fields, then wires the buttons. Pressing Cotizar rebuilds the request string and the
 * PreGuia concept list from scratch, checks each row, and then awaits LoadCotizador, which stores
 * the service response in oCotizadorItemsWS for the code after it to read. Limpiar empties every
 * entry and hides the result sections so a new quote can be entered.
 */
using dorvira.Clases;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CotizadorItems : ContentPage
    {
        /// <summary>
        /// Holds the response of the latest quote request. LoadCotizador assigns it on each call
        /// that completes, and btnCotizar_Clicked reads result[0] from it to decide which service
        /// sections to show.
        /// </summary>
        private CotizadorWs oCotizadorItemsWS;
        /// <summary>
        /// Carries the route, the options and the request string built in btnCotizar_Clicked.
        /// datosForm is reassigned at the start of every Cotizar press, so rows from an earlier
        /// attempt are not sent twice.
        /// </summary>
        private Cotizador oCotizador;
        private String[] DatosCotizacion;
        /// <summary>
        /// Number of rows accepted in the current Cotizar press. It is reset to 0 at the start and
        /// copied into oDescripcionPaq.CantidadItems once all four rows are checked. Example: rows
        /// 1 and 3 filled gives 2.
        /// </summary>
        private Int32 Num_Items;
        /// <summary>
        /// Shipment draft received from the caller. The constructor writes the route into it, and
        /// each Cotizar press replaces its concept list.
        /// </summary>
        private PreGuia oPreGuia;

        /// <summary>
        /// Expects objPreGuia to be a PreGuia, since the cast throws otherwise. ConRecoleccion,
        /// ConEntregaDomicilio and ConRetencionIVA are compared with "S" case-insensitively when
        /// the request is built. Any other value leaves that option off, while a null value throws
        /// at that point and ends in the generic error alert.
        /// </summary>
        public CotizadorItems(string origen, string CP_Origen, string DescripcionOrigen, string ClaveColoniaOrigen, string NombreColoniaOrigen,
                              string destino, string CP_Destino, string DescripcionDestino, string ClaveColoniaDestino, string NombreColoniaDestino,
                              string ConRecoleccion, string ConEntregaDomicilio, string ConRetencionIVA, double ValorAdicional, string CuponDescuento,
                              Boolean DisponibilidadTerrestre, Boolean DisponibilidadAereo, Object objPreGuia)
        {
            InitializeComponent();
            Login(false);
            this.oPreGuia = (PreGuia)objPreGuia;
            oCotizador = new Cotizador();
            oCotizador.origen = origen;
            // App.Recoleccion_Origen and the App.Remitente_ and App.Destinatario_ values below are
            // static. They outlive this page and are replaced whenever another instance is
            // constructed.
            App.Recoleccion_Origen = origen;
            oCotizador.CP_Origen = CP_Origen;
            oCotizador.OrigenName = DescripcionOrigen;
            oCotizador.ClaveColoniaOrigen = ClaveColoniaOrigen;
            oCotizador.NombreColoniaOrigen = NombreColoniaOrigen;

            // The route is mirrored into the PreGuia here, while its package concepts are filled
            // in only by btnCotizar_Clicked.
            this.oPreGuia.CPOrigen = CP_Origen;
            this.oPreGuia.CiudadOrigen = DescripcionOrigen;
            this.oPreGuia.ClaveColoniaOrigen = ClaveColoniaOrigen;
            this.oPreGuia.ColoniaOrigen = NombreColoniaOrigen;

            this.oPreGuia.CPDestino = CP_Destino;
            this.oPreGuia.CiudadDestino = DescripcionDestino;
            this.oPreGuia.ClaveColoniaDestino = ClaveColoniaDestino;
            this.oPreGuia.ColoniaDestino = NombreColoniaDestino;

            oCotizador.destino = destino;
            oCotizador.CP_destino = CP_Destino;
            oCotizador.DestinoName = DescripcionDestino;
            oCotizador.ClaveColoniaDestino = ClaveColoniaDestino;
            oCotizador.NombreColoniaDestino = NombreColoniaDestino;

            oCotizador.ConRecoleccion = ConRecoleccion;
            oCotizador.ConEntregaDomicilio = ConEntregaDomicilio;
            oCotizador.ConRetencionIVA = ConRetencionIVA;
            oCotizador.ValorDeclarado = ValorAdicional;
            oCotizador.CodigoPromocion = CuponDescuento;
            oCotizador.DisponibilidadTerrestre = DisponibilidadTerrestre;
            oCotizador.DisponibilidadAerea = DisponibilidadAereo;

            //Pasar Datos Cp Origen, Cp Destino
            App.Remitente_CP = CP_Origen;
            App.Remitente_Colonia = NombreColoniaOrigen;
            App.Remitente_Ciudad = DescripcionOrigen;
            App.Destinatario_CP = CP_Destino;
            App.Destinatario_Colonia = NombreColoniaDestino;
            App.Destinatario_Ciudad = DescripcionDestino;

            // For CP_Origen 12345 the label reads " CP: 12345 " followed by the origin
            // description; the leading space is part of the text.
            lblCp_Origen.Text = " CP: " + oCotizador.CP_Origen + " " + oCotizador.OrigenName;
            lblColonia_Origen.Text = oCotizador.NombreColoniaOrigen;
            lblCp_Destino.Text = " CP: " + oCotizador.CP_destino + " " + oCotizador.DestinoName;
            lblColonia_Destino.Text = oCotizador.NombreColoniaDestino;


            btnCotizar.Clicked += btnCotizar_Clicked;
            btnLimpiar.Clicked += btnLimpiar_Clicked;

            // btnCotizar_Clicked also calls btnTerrestre_Clicked directly with null sender and
            // null arguments, so that handler gets no usable values from either parameter on that
            // path.
            btnTerrestre.Clicked += btnTerrestre_Clicked;
            btnAereo.Clicked += btnAereo_Clicked;

            btnAgregarItem.Clicked += btnAgregarItem_Clicked;

            // Sections for unavailable services start hidden. A successful quote can show them
            // again when the response reports Existe for that service, whatever these flags were.
            if (DisponibilidadTerrestre == false)
            {
                stlTerrestre.IsVisible = false;
            }

            if (DisponibilidadAereo == false)
            {
                stlAereo.IsVisible = false;
            }

            item1_01.Focus();
        }

        /// <summary>
        /// Checks the four rows, builds the request and the PreGuia concepts in one pass, then
        /// quotes. Any exception lands in the catch, including a decimal.Parse failure or a null
        /// option string. The catch calls Login(false) and shows the generic error alert.
        /// </summary>
        async void btnCotizar_Clicked(object sender, EventArgs e)
        {
            this.Num_Items = 0;
            // A fresh list on each press keeps concepts from an earlier attempt from piling up,
            // including an attempt that stopped at a validation alert.
            this.oPreGuia.oDescripcionPaq.lstConceptos = new List<PreGuiaConceptos>();
            try
            {
                //juntar toda la info para consultar en el WS
                oCotizador.datosForm = "origen=" + oCotizador.origen + "&cpor=" + oCotizador.CP_Origen + "&ClaveColoniaOrigen=" + oCotizador.ClaveColoniaOrigen +
                                                            "&destino=" + oCotizador.destino + "&cpdes=" + oCotizador.CP_destino + "&ClaveColoniaDestino=" + oCotizador.ClaveColoniaDestino;

                if (oCotizador.ConRecoleccion.ToUpper() == "S"){ oCotizador.datosForm = oCotizador.datosForm + "&ChkRecoleccion=1"; }
                if (oCotizador.ConRetencionIVA.ToUpper() == "S"){ oCotizador.datosForm = oCotizador.datosForm + "&ChkRetIva=1"; }
                if (oCotizador.ConEntregaDomicilio.ToUpper() == "S"){ oCotizador.datosForm = oCotizador.datosForm + "&ChkEad=1"; }
                // ValorDeclarado is a double formatted with ToString() under the current culture.
                // The value 1500.5 yields "1500.5" where the decimal separator is a point and
                // "1500,5" where it is a comma.
                oCotizador.datosForm = oCotizador.datosForm + "&ValDec=" + oCotizador.ValorDeclarado.ToString();
                oCotizador.datosForm = oCotizador.datosForm + "&CodigoPromocion=" + oCotizador.CodigoPromocion;


                // A quantity that is null or empty (as after Limpiar) counts as an untouched package.
                if (string.IsNullOrEmpty(item1_01.Text) && string.IsNullOrEmpty(item2_01.Text) && string.IsNullOrEmpty(item3_01.Text) && string.IsNullOrEmpty(item4_01.Text))
                {
                    // Reached only when all four quantity entries are null or empty; the other
                    // fields are not examined for this check.
                    await DisplayAlert("Cotizador", "Debe ingresar al menos un paquete para enviar para poder cotizar.", "Aceptar");
                    item1_01.Focus();
                    return;
                }

                // Row 1 differs from rows 2 to 4: if any of its five entries is null, the press
                // goes straight to the alert, even when another row is filled. An empty but
                // non-null row 1 is skipped instead. Entries cleared by Limpiar hold "" rather
                // than null, so they pass this test.
                if (item1_01.Text != null && item1_02.Text != null && item1_03.Text != null && item1_04.Text != null && item1_05.Text != null)
                {
                    if (item1_01.Text != null && item1_01.Text.Length > 0)
                    {
                        decimal peso_vol = 0;

                        // peso_vol is quantity times weight, so 3 packages of 2.5 give 7.5. It
                        // stays 0 when the weight entry is empty.
                        if (item1_02.Text.Length > 0)
                        {
                            peso_vol = (decimal.Parse(item1_01.Text) * decimal.Parse(item1_02.Text));
                        }

                        // Darformato turns empty or unparsable text into 0 for the request string,
                        // but the decimal.Parse calls below do not. An empty weight or dimension
                        // therefore throws there and ends in the generic error alert. Carton
                        // passes the zero-based row index, 0 here through 3 for row 4.
                        oCotizador.datosForm = oCotizador.datosForm + oCotizador.ArmarCadenaCotizadorItem(Darformato(item1_01.Text), Darformato(item1_02.Text), Darformato(item1_03.Text),
                                                                                                           Darformato(item1_04.Text), Darformato(item1_05.Text), 0, peso_vol,
                                                                                                           Carton: 0);

                        PreGuiaConceptos oConcepto1 = new PreGuiaConceptos();
                        oConcepto1.Cantidad = decimal.Parse(item1_01.Text);
                        oConcepto1.Peso = decimal.Parse(item1_02.Text);
                        oConcepto1.Largo = decimal.Parse(item1_03.Text);
                        oConcepto1.Ancho = decimal.Parse(item1_04.Text);
                        oConcepto1.Alto = decimal.Parse(item1_05.Text);

                        // The static App.cant1, peso1, largo1, ancho1 and alto1 fields keep row
                        // 1's values after the press. They are overwritten only when the row is
                        // accepted again and are not cleared when it is skipped.
                        App.cant1 = decimal.Parse(item1_01.Text);
                        App.peso1 = decimal.Parse(item1_02.Text);
                        App.largo1 = decimal.Parse(item1_03.Text);
                        App.ancho1 = decimal.Parse(item1_04.Text);
                        App.alto1 = decimal.Parse(item1_05.Text);


                        oPreGuia.oDescripcionPaq.lstConceptos.Add(oConcepto1);
                        this.Num_Items++;
                    }
                }
                else
                {
                    await DisplayAlert("Cotizador", "Debe ingresar todos los datos del paquete para enviar", "Aceptar");
                    item1_01.Focus();
                    return;
                }

                // Rows 2 to 4 follow one pattern. A complete row with a quantity is added. A row
                // whose quantity is present but another entry is null stops the press with the
                // alert. A row whose quantity is null is skipped, even if its other entries hold
                // text.
                if (item2_01.Text != null && item2_02.Text != null && item2_03.Text != null && item2_04.Text != null && item2_05.Text != null)
                {
                    if (item2_01.Text != null && item2_01.Text.Length > 0)
                    {
                        decimal peso_vol = 0;

                        if (item2_02.Text.Length > 0)
                        {
                            peso_vol = (decimal.Parse(item2_01.Text) * decimal.Parse(item2_02.Text));
                        }

                        oCotizador.datosForm = oCotizador.datosForm + oCotizador.ArmarCadenaCotizadorItem(Darformato(item2_01.Text), Darformato(item2_02.Text), Darformato(item2_03.Text),
                                                                   Darformato(item2_04.Text), Darformato(item2_05.Text), 0, peso_vol, Carton: 1);

                        PreGuiaConceptos oConcepto2 = new PreGuiaConceptos();
                        oConcepto2.Cantidad = decimal.Parse(item2_01.Text);
                        oConcepto2.Peso = decimal.Parse(item2_02.Text);
                        oConcepto2.Largo = decimal.Parse(item2_03.Text);
                        oConcepto2.Ancho = decimal.Parse(item2_04.Text);
                        oConcepto2.Alto = decimal.Parse(item2_05.Text);

                        App.cant2 = decimal.Parse(item2_01.Text);
                        App.peso2 = decimal.Parse(item2_02.Text);
                        App.largo2 = decimal.Parse(item2_03.Text);
                        App.ancho2 = decimal.Parse(item2_04.Text);
                        App.alto2 = decimal.Parse(item2_05.Text);


                        oPreGuia.oDescripcionPaq.lstConceptos.Add(oConcepto2);
                        this.Num_Items++;
                    }
                }
                else if (item2_01.Text != null)
                {
                    if (item2_02.Text == null || item2_03.Text == null || item2_04.Text == null || item2_05.Text == null)
                    {
                        await DisplayAlert("Cotizador", "Debe ingresar todos los datos del paquete para enviar", "Aceptar");
                        item2_01.Focus();
                        return;
                    }
                }

                if (item3_01.Text != null && item3_02.Text != null && item3_03.Text != null && item3_04.Text != null && item3_05.Text != null)
                {
                    if (item3_01.Text != null && item3_01.Text.Length > 0)
                    {
                        decimal peso_vol = 0;

                        if (item3_02.Text.Length > 0)
                        {
                            peso_vol = (decimal.Parse(item3_01.Text) * decimal.Parse(item3_02.Text));
                        }

                        // Carton 2 marks the third row in the request string.
                        oCotizador.datosForm = oCotizador.datosForm + oCotizador.ArmarCadenaCotizadorItem(Darformato(item3_01.Text), Darformato(item3_02.Text), Darformato(item3_03.Text),
                                                                   Darformato(item3_04.Text), Darformato(item3_05.Text), 0, peso_vol, Carton: 2);

                        PreGuiaConceptos oConcepto3 = new PreGuiaConceptos();
                        oConcepto3.Cantidad = decimal.Parse(item3_01.Text);
                        oConcepto3.Peso = decimal.Parse(item3_02.Text);
                        oConcepto3.Largo = decimal.Parse(item3_03.Text);
                        oConcepto3.Ancho = decimal.Parse(item3_04.Text);
                        oConcepto3.Alto = decimal.Parse(item3_05.Text);

                        App.cant3 = decimal.Parse(item3_01.Text);
                        App.peso3 = decimal.Parse(item3_02.Text);
                        App.largo3 = decimal.Parse(item3_03.Text);
                        App.ancho3 = decimal.Parse(item3_04.Text);
                        App.alto3 = decimal.Parse(item3_05.Text);



                        oPreGuia.oDescripcionPaq.lstConceptos.Add(oConcepto3);
                        this.Num_Items++;
                    }
                }
                else if (item3_01.Text != null)
                {
                    if (item3_02.Text == null || item3_03.Text == null || item3_04.Text == null || item3_05.Text == null)
                    {
                        await DisplayAlert("Cotizador", "Debe ingresar todos los datos del paquete para enviar", "Aceptar");
                        item3_01.Focus();
                        return;
                    }
                }

                if (item4_01.Text != null && item4_02.Text != null && item4_03.Text != null && item4_04.Text != null && item4_05.Text != null)
                {
                    if (item4_01.Text != null && item4_01.Text.Length > 0)
                    {
                        decimal peso_vol = 0;

                        if (item4_02.Text.Length > 0)
                        {
                            peso_vol = (decimal.Parse(item4_01.Text) * decimal.Parse(item4_02.Text));
                        }

                        // Carton 3 marks the fourth and last row.
                        oCotizador.datosForm = oCotizador.datosForm + oCotizador.ArmarCadenaCotizadorItem(Darformato(item4_01.Text), Darformato(item4_02.Text), Darformato(item4_03.Text),
                                                                   Darformato(item4_04.Text), Darformato(item4_05.Text), 0, peso_vol, Carton: 3);

                        PreGuiaConceptos oConcepto4 = new PreGuiaConceptos();
                        oConcepto4.Cantidad = decimal.Parse(item4_01.Text);
                        oConcepto4.Peso = decimal.Parse(item4_02.Text);
                        oConcepto4.Largo = decimal.Parse(item4_03.Text);
                        oConcepto4.Ancho = decimal.Parse(item4_04.Text);
                        oConcepto4.Alto = decimal.Parse(item4_05.Text);

                        App.cant4 = decimal.Parse(item4_01.Text);
                        App.peso4 = decimal.Parse(item4_02.Text);
                        App.largo4 = decimal.Parse(item4_03.Text);
                        App.ancho4 = decimal.Parse(item4_04.Text);
                        App.alto4 = decimal.Parse(item4_05.Text);


                        oPreGuia.oDescripcionPaq.lstConceptos.Add(oConcepto4);
                        this.Num_Items++;
                    }
                }
                else if (item4_01.Text != null)
                {
                    if (item4_02.Text == null || item4_03.Text == null || item4_04.Text == null || item4_05.Text == null)
                    {
                        await DisplayAlert("Cotizador", "Debe ingresar todos los datos del paquete para enviar", "Aceptar");
                        item4_01.Focus();
                        return;
                    }
                }

                // Set only after all rows pass. An early return therefore leaves CantidadItems at
                // its previous value even though the concept list has already been replaced.
                oPreGuia.oDescripcionPaq.CantidadItems = this.Num_Items;

                base.OnAppearing();
                // Login(true) and Login(false) bracket the awaited request. Because the catch also
                // calls Login(false), the true call is followed by a false one whether the request
                // completes or throws.
                Login(true);
                await LoadCotizador(oCotizador);
                Login(false);
                // Shows the service sections only when the flag is true after the request.
                // LoadCotizador clears the flag before each request, so a true from an earlier
                // press cannot carry over.
                if (oCotizador.bCotizacionSatisfactoria == true)
                {
                    stlTableroItems.IsVisible = false;
                    stlDisponibilidadTitulo.IsVisible = true;


                    if (oCotizadorItemsWS.result[0].terrestre.Existe == true)
                    {
                        stlTerrestre.IsVisible = true;
                    }

                    if (oCotizadorItemsWS.result[0].aereo.Existe == true)
                    {
                        stlAereo.IsVisible = true;
                    }


                }


                if (oCotizadorItemsWS != null)
                {
                    // Only the case where terrestre exists and aereo does not is handled here. A
                    // non-empty ErrorTitulo is shown with ErrorMensaje and then
                    // MostrarItemsCootizador is called. A null ErrorTitulo goes straight to
                    // btnTerrestre_Clicked, and an empty one does nothing further. Responses where
                    // aereo exists take neither path.
                    if (oCotizadorItemsWS.result[0].terrestre.Existe == true && oCotizadorItemsWS.result[0].aereo.Existe == false)
                    {
                        if (oCotizadorItemsWS.result[0].terrestre.ErrorTitulo != null)
                        {
                            if (oCotizadorItemsWS.result[0].terrestre.ErrorTitulo != "")
                            {
                                await DisplayAlert(oCotizadorItemsWS.result[0].terrestre.ErrorTitulo, oCotizadorItemsWS.result[0].terrestre.ErrorMensaje, "aceptar");

                                MostrarItemsCootizador();
                            }
                        }
                        else
                        {
                            btnTerrestre_Clicked(null, null);
                        }

                    }

                }
                else
                {
                    // Reached when the stored response is null, for example when the service call
                    // returned null.
                    await DisplayAlert("Cotizador", "Ocurrio un problema al realizar la cotizacion, intente mas tarde", "Aceptar");
                    return;
                }
            }
            catch (Exception ex)
            {
                Login(false);
                await DisplayAlert("Cotizador", "Ocurrio un problema al realizar la cotizacion, intente mas tarde", "Aceptar");
                return;
            }
        }

        /// <summary>
        /// Clears the success flag, runs ObtenerCotizacion_Ws on a thread-pool thread through
        /// Task.Run, and stores the result in the field rather than returning it. Because the
        /// Task.Run is awaited, callers resume only after the assignment, so reading
        /// oCotizadorItemsWS after await LoadCotizador sees the new response. An exception from the
        /// service propagates through the await and leaves the field unchanged. The parameter hides
        /// the field of the same name.
        /// </summary>
        private async Task LoadCotizador(Cotizador oCotizador)
        {
            oCotizador.bCotizacionSatisfactoria = false;

            await Task.Run(async () =>
            {
                oCotizadorItemsWS = await oCotizador.ObtenerCotizacion_Ws(oCotizador);

            });
        }

        /// <summary>
        /// Parses with decimal.Parse under the current culture and returns 0 for any failure, such
        /// as null, "" or "abc"; the text "12" gives 12. Since failures become 0, callers cannot
        /// tell a typed zero from bad input.
        /// </summary>
        public decimal Darformato(string variable)
        {
            decimal dif = 0;
            try
            {
                dif = decimal.Parse(variable);
            }
            catch (Exception ex)
            {
                dif = 0;
            }
            return dif;
        }

        /// <summary>
        /// Resets the entries to "" rather than null, which the Cotizar checks treat as untouched
        /// rows. It hides the service sections and their title but leaves stlTableroItems, the
        /// PreGuia concepts and the static App values as they are. The next Cotizar press rebuilds
        /// the concepts.
        /// </summary>
        void btnLimpiar_Clicked(object sender, EventArgs e)
        {
            stlTerrestre.IsVisible = false;
            stlAereo.IsVisible = false;

            stlDisponibilidadTitulo.IsVisible = false;

            item1_01.Text = "";
            item1_02.Text = "";
            item1_03.Text = "";
            item1_04.Text = "";
            item1_05.Text = "";

            item2_01.Text = "";
            item2_02.Text = "";
            item2_03.Text = "";
            item2_04.Text = "";
            item2_05.Text = "";

            item3_01.Text = "";
            item3_02.Text = "";
            item3_03.Text = "";
            item3_04.Text = "";
            item3_05.Text = "";

            item4_01.Text = "";
            item4_02.Text = "";
            item4_03.Text = "";
            item4_04.Text = "";
            item4_05.Text = "";
        }
    }
}
