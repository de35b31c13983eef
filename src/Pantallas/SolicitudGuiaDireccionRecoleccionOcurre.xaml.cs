/*
 * Shows the origin and destination address text of the pre-guide passed in, with fixed placeholder
 * text when either is null or empty. The back button marks the capture complete on that object and
 * on the shared App property, then closes the modal.
 */
using dorvira.Clases;
using dorvira.Servicios;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SolicitudGuiaDireccionRecoleccionOcurre : ContentPage
	{
        private PreGuiaDireccion oDireccion;

        public SolicitudGuiaDireccionRecoleccionOcurre (object objDireccion)
		{
			InitializeComponent ();
            // Throws if the argument is not a PreGuiaDireccion, and a null argument fails on the
            // next line.
            oDireccion = (PreGuiaDireccion)objDireccion;

            string sOrigen = oDireccion.Origen;
            string sDestino = oDireccion.Destino;

            btnRegresar.Clicked += BtnRegresar_Clicked;

            if (sOrigen != "" && sOrigen != null)
            {
                // Collapses doubled line breaks, so "Calle 1\n\nCentro" shows as "Calle
                // 1\nCentro".
                lblOrigen.Text = sOrigen.Replace("\n\n", "\n");
            }
            else
            {
                lblOrigen.Text = "Dirección de la recolección";
            }

            if (sDestino != "" && sDestino != null)
            {
                lblDestino.Text = sDestino.Replace("\n\n", "\n");
            }
            else
            {
                lblDestino.Text = "Dirección de la entrega a domicilio";
            }


        }

        async void BtnRegresar_Clicked(object sender, EventArgs e)
        {


            // Actualiza Estatus de Captura de la Pre-Guia
            oDireccion.EstatusCaptura = "Completo";
            App.Direccion_EstadoCaptura = "Completo";



            // Runs only after both status values are set.
            await Navigation.PopModalAsync();
        }
    }
}
