/*
 * Builds a popup that shows one talon's evidence files and acknowledgement (acuse) files as
 * tappable thumbnails in two grids. The constructor first shows the busy controls, then reads the
 * PDF and image counts from the evidence object. For each file it adds a view to row 0 of the
 * matching grid, one column after another. Tapping a PDF opens WebViewPagePop and tapping an image
 * opens VerFirma, each with the download url captured for that file. A section with no files has
 * its panel hidden; the busy controls are hidden again once both grids are built.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using dorvira.Clases;


using Rg.Plugins.Popup.Extensions;
using dorvira.Pantallas;
using Xamarin.Forms.OpenWhatsApp;

namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerEvidencia : Rg.Plugins.Popup.Pages.PopupPage
    {
        Clases.Evidencia oEvidencia;

        /// <summary>
        /// The talon text is shown in the header label and passed on to every VerFirma viewer. Each
        /// url and download array must hold at least as many entries as its count, or the indexing
        /// inside the loops throws.
        /// </summary>
        public VerEvidencia(Clases.Evidencia evidencia,string talon)
        {
            InitializeComponent();
            LoadPage(true);
            btnSalir.Clicked += btnSalir_Clicked;
            oEvidencia = evidencia;
            // The grid column shared by the PDF loop and the image loop, so images follow the
            // PDFs. For example, 2 PDFs and 3 images fill columns 0 and 1 with PDFs and columns 2,
            // 3 and 4 with images.
            int indexCounter = 0;
                       
            lblnomTalon.Text = talon;

            int cantidadArcPdf = evidencia.cantidad_evi.PDF;
            int cantidadArcImg = evidencia.cantidad_evi.IMG;

            int cantidadAcuPdf = evidencia.cantidad_acu.PDF;
            int cantidadAcuImg = evidencia.cantidad_acu.IMG;


            

            // The evidence panel stays visible when either count is positive.
            if (evidencia.cantidad_evi.IMG > 0 || evidencia.cantidad_evi.PDF >0)
            {

                #region Evidencias
                for (int i = 0; i < cantidadArcPdf; i++)
                {
                    // This number label goes into the same cell as the thumbnail, so it overlays
                    // the top-right corner (End, Start).
                    var lblcontpdf = new Label
                    {
                        Text = (i + 1).ToString(),
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = Color.DarkBlue,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 35,
                        HeightRequest = 60
                    };

                    // Both placeholders are the PDF icon, so the cell shows that icon while
                    // loading and also when the url can't be rendered as an image.
                    var archivoEvidencia = new FFImageLoading.Forms.CachedImage
                    {
                        Source = evidencia.evidencia.PDF.url[i],
                        HeightRequest = 180,
                        WidthRequest = 100,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        LoadingPlaceholder = "iconPdf.png",
                        ErrorPlaceholder = "iconPdf.png",

                    };

                    TapGestureRecognizer imgPdfEvidenciasTapGestureRecognizer = new TapGestureRecognizer();
                    // Declared inside the loop body, so each tap handler captures its own download
                    // url rather than the last one.
                    string urldes = evidencia.evidencia.PDF.download[i];

                    imgPdfEvidenciasTapGestureRecognizer.Tapped += (s, e) =>
                    //Ejecutamos las acciones

                    {
                        FFImageLoading.Forms.CachedImage oarchivoEvidencia = (FFImageLoading.Forms.CachedImage)s;
                        // The url is read back from the tapped view's Source text, with the "Uri:
                        // " prefix removed so the viewer gets the bare address.
                        string urlArchivo = oarchivoEvidencia.Source.ToString().Replace("Uri: ", "");

                        // The push is not awaited; true animates the new popup.
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WebViewPagePop(urlArchivo,true,urldes), true);
                                           
                    };

                    //Agregamos el TapGestureRecognizer a la imagen.
                    archivoEvidencia.GestureRecognizers.Add(imgPdfEvidenciasTapGestureRecognizer);


                    grEvidenciasImg.Children.Add(archivoEvidencia, indexCounter,0);

                    #region contador pdf
                    // Numbers are only added when there is more than one evidence PDF, so a single
                    // PDF shows no number.
                    if (cantidadArcPdf> 1)
                    {
                        grEvidenciasImg.Children.Add(lblcontpdf, indexCounter,0);
                    }
                    #endregion

                    indexCounter++;
                }

                for (int i = 0; i < cantidadArcImg; i++)
                {
                  
                
                    // A plain Image with no placeholder, so a failed load leaves the cell empty.
                    var archivoIMG = new Image
                    {
                        Source = evidencia.evidencia.IMG.url[i],
                        HeightRequest = 180
                    };


                    TapGestureRecognizer imgIMGTapGestureRecognizer = new TapGestureRecognizer();
                    // The viewer is given the captured url rather than the tapped view's Source.
                    var url= evidencia.evidencia.IMG.url[i];
                    var urldes= evidencia.evidencia.IMG.download[i];
                    // VerFirma is given the image url, the talon, the "Evidencia" caption and the
                    // download url.
                    imgIMGTapGestureRecognizer.Tapped += (s, e) =>
                    {
                        //Ejecutamos las acciones

                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new VerFirma(url, talon, "Evidencia",urldes), true);

                    };


                    //Agregamos el TapGestureRecognizer a la imagen.
                    archivoIMG.GestureRecognizers.Add(imgIMGTapGestureRecognizer);
                    grEvidenciasImg.Children.Add(archivoIMG, indexCounter,0);
                    indexCounter++;
                }
                #endregion
            }
            else
            {
                // Without any evidence files the whole evidence section is hidden.
                panelEvidencias.IsVisible = false;
            }
            // Reset so the acuse grid starts again at column 0.
            indexCounter = 0;

            // Same visibility rule as the evidence panel, applied to the acuse counts.
            if (evidencia.cantidad_acu.IMG > 0 || evidencia.cantidad_acu.PDF > 0)
            {

                #region Acuses
                for (int i = 0; i < cantidadAcuPdf; i++)
                {
                    #region acuse pdf
                    var archivoAcuse = new FFImageLoading.Forms.CachedImage
                    {
                        Source = evidencia.acuse.PDF.url[i],
                        HeightRequest = 180,
                        WidthRequest = 100,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                       
                        LoadingPlaceholder = "iconPdf.png",
                        ErrorPlaceholder = "iconPdf.png",
                    };

                    var lblcontAcupdf = new Label
                    {
                        Text = (i + 1).ToString(),
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = Color.DarkBlue,
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 35,
                        HeightRequest = 60

                    };

                    var urldes = evidencia.acuse.PDF.download[i];
                    //Declaramos un TapGestureRecognizer.
                    TapGestureRecognizer imgPdfAcusesTapGestureRecognizer = new TapGestureRecognizer();
                    //Conectamos el evento de reconocimiento del gesto.
                    imgPdfAcusesTapGestureRecognizer.Tapped += (s, e) =>
                    //Ejecutamos las acciones
                    {
                        FFImageLoading.Forms.CachedImage ocarchivoPdfAcuse = (FFImageLoading.Forms.CachedImage)s;
                        // Same prefix stripping as for evidence PDFs, so the viewer receives a
                        // plain url.
                        string urlArchivo = ocarchivoPdfAcuse.Source.ToString().Replace("Uri: ", "");

                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WebViewPagePop(urlArchivo, true,urldes), true);

                    };

                    //Agregamos el TapGestureRecognizer a la imagen.
                    archivoAcuse.GestureRecognizers.Add(imgPdfAcusesTapGestureRecognizer);
                    grAcusesImg.Children.Add(archivoAcuse, indexCounter,0);
                    // Unlike the evidence PDFs, the number label is added even when there is only
                    // one acuse PDF.
                    grAcusesImg.Children.Add(lblcontAcupdf, indexCounter, 0);
                    indexCounter++;
                    #endregion
                }

                for (int i = 0; i < cantidadAcuImg; i++)
                {
                   
                    var archivoAcuseIMG = new Image
                    {
                        Source = evidencia.acuse.IMG.url[i],
                        HeightRequest = 180
                     
                    };

                    TapGestureRecognizer imgAcusesIMGTapGestureRecognizer = new TapGestureRecognizer();
                    var url = evidencia.acuse.IMG.url[i];
                    var urldes = evidencia.acuse.IMG.download[i];
                    // Same as the evidence images, except the caption passed to VerFirma is
                    // "Acuse".
                    imgAcusesIMGTapGestureRecognizer.Tapped += (s, e) =>
                    {
                        //Ejecutamos las acciones
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new VerFirma(url,talon, "Acuse",urldes), true);

                    };


                    //Agregamos el TapGestureRecognizer a la imagen.
                    archivoAcuseIMG.GestureRecognizers.Add(imgAcusesIMGTapGestureRecognizer);

                    grAcusesImg.Children.Add(archivoAcuseIMG, indexCounter, 0);

                    indexCounter++;
                }
                #endregion
            }
            else
            {
                // Without any acuse files the acuse section is hidden.
                panelAcuses.IsVisible = false;
            }


            // All views are in place by now, so the busy controls are switched off.
            LoadPage(false);
        }

        private void btnSalir_Clicked(object sender, EventArgs e)
        {
            // The close button reuses the background handler, so both paths close the popup the
            // same way.
            OnBackgroundClicked();
        }

        protected override bool OnBackgroundClicked()
        {
            // Return true if you don't want to close this popup page when a background of the popup page is clicked
            Navigation.PopPopupAsync();
            // The page is popped by the call above. The false result keeps the popup library from
            // running its own close on a background tap as well.
            return false;
        }


        /// <summary>
        /// Shows or hides all four busy controls together and starts or stops the indicator's
        /// animation through IsRunning.
        /// </summary>
        void LoadPage(bool IsBusy)
        {
            barLoginRastreo.IsVisible = IsBusy;
            FLbarLoginRastreo.IsVisible = IsBusy;
            ILbarLoginRastreo.IsVisible = IsBusy;
            ILbarLoginRastreo.IsRunning = IsBusy;

        }
    }
}
