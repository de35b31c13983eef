/*
 * Builds in code the detail page of one quote: a two-column grid of caption and value, one grid
 * row per entry of the renglones table, above a Continuar button. Before building the grid, the
 * constructor copies the subtotal, VAT and total strings into the PreGuia it is given. That same
 * object, now carrying those totals, goes on to SolicitudGuia.
 */
using System;
using dorvira.Clases;
using Xamarin.Forms;

namespace dorvira.Pantallas
{
    /// <summary>
    /// The offer chosen in CotizadorItems: the 22 values of DatosCotizacion (0 service, 1-2 origin
    /// and destination, 3 description, 4-18 amounts and transit days, 19-20 colonias, 21 discount).
    /// Its totals become the guide request's; Continuar opens SolicitudGuia.
    /// </summary>
    public class DetalleCotizacion : ContentPage
    {
        PreGuia oPreGuia;
        Button btnContinuar;

        public DetalleCotizacion(string TipoServicio, string[] DatosCotizacion, int NumItems, object objPreGuia)
        {
            // objPreGuia must be a PreGuia: another type throws InvalidCastException, and null
            // fails on the next line. DatosCotizacion needs at least 22 items, or the indexing
            // below throws.
            oPreGuia = (PreGuia)objPreGuia;
            // Indexes 12, 13 and 15 are stored. Index 14, the retained VAT, is only displayed.
            oPreGuia.SubTotal = DatosCotizacion[12];
            oPreGuia.IVA = DatosCotizacion[13];
            oPreGuia.Total = DatosCotizacion[15];

            Title = "Cotización " + TipoServicio;
            // The order of this array is the order on screen. Amounts get a "$" prefix with no
            // formatting, so "150.00" shows as "$150.00".
            string[,] renglones =
            {
                { "Servicio:", DatosCotizacion[0] + " " + DatosCotizacion[3] },
                { "Origen:", DatosCotizacion[1] + " " + DatosCotizacion[19] },
                { "Destino:", DatosCotizacion[2] + " " + DatosCotizacion[20] },
                { "Paquetes:", NumItems.ToString() },
                { "Días de tránsito:", DatosCotizacion[16] },
                { "Costo:", "$" + DatosCotizacion[4] },
                { "Flete:", "$" + DatosCotizacion[5] },
                { "Recolección:", "$" + DatosCotizacion[6] },
                { "Entrega a domicilio:", "$" + DatosCotizacion[7] },
                { "Maniobras ocurre:", "$" + DatosCotizacion[8] },
                { "Seguro:", "$" + DatosCotizacion[9] },
                { "DFC:", "$" + DatosCotizacion[10] },
                { "Otros:", "$" + DatosCotizacion[11] },
                { "EAD foránea:", "$" + DatosCotizacion[17] },
                { "Recolección foránea:", "$" + DatosCotizacion[18] },
                { "Descuento:", "$" + DatosCotizacion[21] },
                { "Subtotal:", "$" + DatosCotizacion[12] },
                { "IVA:", "$" + DatosCotizacion[13] },
                { "IVA retenido:", "$" + DatosCotizacion[14] },
                { "Total:", "$" + DatosCotizacion[15] }
            };
            var grid = new Grid();
            // GetLength(0) is the row count, 20 here. Entry i goes to grid row i, with the caption
            // in column 0 and the value in column 1. The Grid adds the rows as children are
            // placed.
            for (int i = 0; i < renglones.GetLength(0); i++)
            {
                grid.Children.Add(new Label { Text = renglones[i, 0], FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#0B2161") }, 0, i);
                grid.Children.Add(new Label { Text = renglones[i, 1], TextColor = Color.Black }, 1, i);
            }

            btnContinuar = new Button { Text = "Continuar", BackgroundColor = Color.FromHex("#C7002A"), TextColor = Color.White };
            btnContinuar.Clicked += btnContinuar_Clicked;

            var contenido = new StackLayout { Padding = 10 };
            contenido.Children.Add(grid);
            contenido.Children.Add(btnContinuar);
            // The ScrollView lets the 20 rows and the button scroll when they are taller than the
            // screen.
            Content = new ScrollView { Content = contenido };
        }

        private async void btnContinuar_Clicked(object sender, EventArgs e)
        {
            // Passes the same PreGuia, which carries the totals set in the constructor.
            await Navigation.PushAsync(new SolicitudGuia(oPreGuia));
        }
    }
}
