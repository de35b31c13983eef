/*
 * Turns the first quote returned by the web service into a 22-slot text array for either its land
 * or its air option, and then opens a DetalleCotizacion page with it. Both quote handlers share
 * the page fields oCotizadorItemsWS, oCotizador, oPreGuia, DatosCotizacion and Num_Items, so these
 * must be filled before either button is tapped. The remaining methods switch the view back to the
 * item board and show or hide the busy indicator.
 */
using dorvira.Clases;
using Plugin.Geolocator;
using System;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;

namespace dorvira.Pantallas
{
    public partial class CotizadorItems : ContentPage
    {
        /// <summary>
        /// Reads only result[0]. If that entry or its terrestre part is missing, the exception goes
        /// to the catch block and no page is pushed.
        /// </summary>
        private async void btnTerrestre_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A new array is made on each tap, so a page opened earlier keeps the array it was
                // given.
                DatosCotizacion = new string[22];
                // Slot 0 holds the mode label, which is also passed as the first constructor
                // argument.
                DatosCotizacion[0] = "Terrestre";
                DatosCotizacion[1] = " CP:" + oCotizador.CP_Origen + " " + oCotizador.OrigenName;
                DatosCotizacion[2] = " CP:" + oCotizador.CP_destino + " " + oCotizador.DestinoName;
                DatosCotizacion[3] = oCotizadorItemsWS.result[0].terrestre.Descripcion;
                // Each amount is rounded to two decimals and turned into text using the current
                // culture. For example, 1234.567 becomes "1234.57". Math.Round's default rule
                // sends exact halves to the even digit.
                DatosCotizacion[4] = Math.Round(oCotizadorItemsWS.result[0].terrestre.Costo, 2).ToString();
                DatosCotizacion[5] = Math.Round(oCotizadorItemsWS.result[0].terrestre.flete, 2).ToString();
                DatosCotizacion[6] = Math.Round(oCotizadorItemsWS.result[0].terrestre.recoleccion, 2).ToString();
                DatosCotizacion[7] = Math.Round(oCotizadorItemsWS.result[0].terrestre.entrega_ad, 2).ToString();
                DatosCotizacion[8] = Math.Round(oCotizadorItemsWS.result[0].terrestre.maniobras_ocurre, 2).ToString();
                DatosCotizacion[9] = Math.Round(oCotizadorItemsWS.result[0].terrestre.seguro, 2).ToString();
                DatosCotizacion[10] = Math.Round(oCotizadorItemsWS.result[0].terrestre.dfc, 2).ToString();
                DatosCotizacion[11] = Math.Round(oCotizadorItemsWS.result[0].terrestre.otros, 2).ToString();
                DatosCotizacion[12] = Math.Round(oCotizadorItemsWS.result[0].terrestre.t_importe, 2).ToString();
                DatosCotizacion[13] = Math.Round(oCotizadorItemsWS.result[0].terrestre.iva, 2).ToString();
                DatosCotizacion[14] = Math.Round(oCotizadorItemsWS.result[0].terrestre.iva_r_cliente, 2).ToString();
                DatosCotizacion[15] = Math.Round(oCotizadorItemsWS.result[0].terrestre.total, 2).ToString();
                DatosCotizacion[16] = Math.Round(oCotizadorItemsWS.result[0].terrestre.dias_transito, 2).ToString();
                DatosCotizacion[17] = Math.Round(oCotizadorItemsWS.result[0].terrestre.ead_foranea, 2).ToString();
                DatosCotizacion[18] = Math.Round(oCotizadorItemsWS.result[0].terrestre.recoleccion_foranea, 2).ToString();
                // Slots 19 and 20 come from the on-screen origin and destination labels, not from
                // the service. They hold whatever those labels show at tap time.
                DatosCotizacion[19] = lblColonia_Origen.Text;
                DatosCotizacion[20] = lblColonia_Destino.Text;
                // The discount goes in the last slot, out of step with the other amounts. Whatever
                // reads the array does so by index, so slot positions must not shift.
                DatosCotizacion[21] = Math.Round(oCotizadorItemsWS.result[0].terrestre.t_descuento, 2).ToString();

                //PreGuia
                oPreGuia.oDireccion = new PreGuiaDireccion();
                // A new address object replaces any earlier one on the shared oPreGuia, so
                // switching modes leaves no old addresses. The same oPreGuia instance is handed to
                // the next page.
                oPreGuia.oDireccion.Origen = oCotizadorItemsWS.Dir.Ori;
                oPreGuia.oDireccion.Destino = oCotizadorItemsWS.Dir.Des;
                oPreGuia.UrlTerminosCondiciones = oCotizadorItemsWS.urlTerminos;

                // Num_Items goes along with the array so the detail page gets the item count too.
                await Navigation.PushAsync(new DetalleCotizacion("Terrestre", DatosCotizacion,Num_Items, oPreGuia));

            }
            catch (Exception er)
            {
                // Any failure in building the array or pushing the page is shown to the user as a
                // plain alert with the exception message.
                await DisplayAlert("Cotizacion Terrestre", er.Message, "Aceptar");
            }
        }

        /// <summary>
        /// Fills the same slots as the land handler from the aereo part of result[0]. Both handlers
        /// must keep the same slot order.
        /// </summary>
        private async void btnAereo_Clicked(object sender, EventArgs e)
        {
            try
            {
                DatosCotizacion = new string[22];
                DatosCotizacion[0] = "Aérea";
                DatosCotizacion[1] = " CP:" + oCotizador.CP_Origen + " " + oCotizador.OrigenName;
                DatosCotizacion[2] = " CP:" + oCotizador.CP_destino + " " + oCotizador.DestinoName;
                DatosCotizacion[3] = oCotizadorItemsWS.result[0].aereo.Descripcion;
                DatosCotizacion[4] = Math.Round(oCotizadorItemsWS.result[0].aereo.Costo, 2).ToString();
                DatosCotizacion[5] = Math.Round(oCotizadorItemsWS.result[0].aereo.flete, 2).ToString();
                DatosCotizacion[6] = Math.Round(oCotizadorItemsWS.result[0].aereo.recoleccion, 2).ToString();
                DatosCotizacion[7] = Math.Round(oCotizadorItemsWS.result[0].aereo.entrega_ad, 2).ToString();
                DatosCotizacion[8] = Math.Round(oCotizadorItemsWS.result[0].aereo.maniobras_ocurre, 2).ToString();
                DatosCotizacion[9] = Math.Round(oCotizadorItemsWS.result[0].aereo.seguro, 2).ToString();
                DatosCotizacion[10] = Math.Round(oCotizadorItemsWS.result[0].aereo.dfc, 2).ToString();
                DatosCotizacion[11] = Math.Round(oCotizadorItemsWS.result[0].aereo.otros, 2).ToString();
                DatosCotizacion[12] = Math.Round(oCotizadorItemsWS.result[0].aereo.t_importe, 2).ToString();
                DatosCotizacion[13] = Math.Round(oCotizadorItemsWS.result[0].aereo.iva, 2).ToString();
                DatosCotizacion[14] = Math.Round(oCotizadorItemsWS.result[0].aereo.iva_r_cliente, 2).ToString();
                DatosCotizacion[15] = Math.Round(oCotizadorItemsWS.result[0].aereo.total, 2).ToString();
                DatosCotizacion[16] = Math.Round(oCotizadorItemsWS.result[0].aereo.dias_transito, 2).ToString();
                DatosCotizacion[17] = Math.Round(oCotizadorItemsWS.result[0].aereo.ead_foranea, 2).ToString();
                DatosCotizacion[18] = Math.Round(oCotizadorItemsWS.result[0].aereo.recoleccion_foranea, 2).ToString();
                DatosCotizacion[19] = lblColonia_Origen.Text;
                DatosCotizacion[20] = lblColonia_Destino.Text;
                DatosCotizacion[21] = Math.Round(oCotizadorItemsWS.result[0].aereo.t_descuento, 2).ToString();

                //PreGuia
                oPreGuia.oDireccion = new PreGuiaDireccion();
                oPreGuia.oDireccion.Origen = oCotizadorItemsWS.Dir.Ori;
                oPreGuia.oDireccion.Destino = oCotizadorItemsWS.Dir.Des;
                oPreGuia.UrlTerminosCondiciones = oCotizadorItemsWS.urlTerminos;

                await Navigation.PushAsync(new DetalleCotizacion("Aérea", DatosCotizacion,Num_Items, oPreGuia));

            }
            catch (Exception er)
            {
                await DisplayAlert("Cotizacion Terrestre", er.Message, "aceptar");
            }
        }

        private void btnAgregarItem_Clicked(object sender, EventArgs e)
        {
            // Brings the item board back so the user can change items before quoting again.
            MostrarItemsCootizador();
        }

        private void MostrarItemsCootizador()
        {
            // Shows the item board and hides the availability title and both offer panels, so only
            // one section is visible.
            stlTableroItems.IsVisible = true;
            stlDisponibilidadTitulo.IsVisible = false;
            stlTerrestre.IsVisible = false;
            stlAereo.IsVisible = false;
        }

        /// <summary>
        /// The IsBusy parameter hides the page's inherited IsBusy property inside this method. The
        /// property itself is left unchanged.
        /// </summary>
        void Login(bool IsBusy)
        {
            // The bar, its frame and the activity indicator are toggled together so they never get
            // out of step.
            barLogin.IsVisible = IsBusy;
            FLbarLogin.IsVisible = IsBusy;
            ILbarLogin.IsVisible = IsBusy;
            ILbarLogin.IsRunning = IsBusy;
        }
    }
}
