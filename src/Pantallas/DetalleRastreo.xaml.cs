/*
 * Shows the tracking details of one shipment number. The constructor saves the number in a local
 * SQLite table if it is not there yet. It fills the labels from its arguments and works out a
 * progress percentage and status text from the event list. It also starts a web lookup whose
 * results, once awaited, replace those labels and reveal the buttons. The buttons open popups
 * built from the event list, signature and evidence objects that the constructor keeps in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dorvira.Pantallas;
using dorvira.Clases;

using Rg.Plugins.Popup.Services;
using SQLite;
using System.IO;
using Xamarin.Forms.Maps;
using Plugin.Connectivity;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetalleRastreo : ContentPage
	{
		/// <summary>
		/// Async connection from the platform SQLite service, used only to insert the shipment row.
		/// </summary>
		SQLiteAsyncConnection _conn;
		Talon oTalon;
		/// <summary>
		/// Event list passed in; the history popup receives it, and the message edits made in the
		/// constructor's loop show up there.
		/// </summary>
		Estados lstUltsEstados;
		Firma oFirma;
		Evidencia oEvidencia;

		public DetalleRastreo (string talon, string FECHA_DE_EMBARQUE,
			string DESTINO, string PESO, string PIEZAS, string ultimo_estado,
			string ultimo_estado_fecha, string ultimo_estado_sucursal, string nombreRecibio,
			Estados olstUltsEstados, string ORIGEN, Firma firma, Evidencia evidencia)
		{
			InitializeComponent ();

			try {
				_conn = DependencyService.Get<ISQLiteDB>().GetConnection();
				// A separate synchronous connection to the same-named file in the personal folder
				// creates the table and checks for an existing row; the using declaration disposes
				// it when the try block ends.
				var dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "MySQLite.db3");
				using var conn = new SQLiteConnection(dbPath, true);
				conn.CreateTable<tListaTalon>();
				var table = SELECT_WHERE(conn, talon);
				// A row is added only when no row has this number, so opening the same shipment
				// again adds no duplicate.
				if (table.Count() == 0)
				{
					tListaTalon registtro = new tListaTalon { Talon = talon, Destino = DESTINO,
						Origen = ORIGEN, FechaEmbarque = FECHA_DE_EMBARQUE, esComprada = false };
					_conn.InsertAsync(registtro);
				}

				MostrarUtlEmbarques(talon);

				btnHistorialEmbarques.Clicked += btnHistorialEmbarques_Clicked;
				btnVerFirma.Clicked += btnVerFirma_Clicked;
				btnVerEvidencia.Clicked += btnVerEvidencia_Clicked;

				oTalon = new Talon();
				oFirma = firma;
				oEvidencia = evidencia;

				lblnomTalon.Text = talon;
				lblFechaEmbarque.Text = FECHA_DE_EMBARQUE;
				lblDestino.Text = DESTINO;
				lblPeso.Text = PESO;
				lblPiezas.Text = PIEZAS;
				lbl_UE_Fecha.Text = ultimo_estado_fecha;
				lbl_UE_Recibio.Text = "Recibió: " + nombreRecibio;
				lstUltsEstados = olstUltsEstados;

				int intPorcentaje = 0, intNumEventos = 0;
				string strEstado = "";

				// Default stage; a null or empty event list leaves 10% and "Embarcado", because
				// the null-conditional length makes the loop run zero times.
				intPorcentaje = 10; //%
				strEstado = "Embarcado";

				// Each branch applies only if it raises the percentage, so the result is the
				// highest stage reached. For example, events "03", "13", "05" give 30, then 60,
				// then 90, ending at 90% "En Transito". Code "07" sets 100% and stops the scan.
				for (intNumEventos = 0; intNumEventos <= (olstUltsEstados?.item.Length ?? 0) - 1; intNumEventos++)
				{
					if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "01" && intPorcentaje < 0)
					{
						intPorcentaje = 10; //%
						strEstado = "Embarcado";
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "03"
						&& intPorcentaje < 30)
					{
						intPorcentaje = 30; //%
						strEstado = "En Transito";
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "13"
						|| olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "14")
					{
						if (intPorcentaje < 60)
						{
							intPorcentaje = 60; //%
							strEstado = "En Transito";
						}
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "05"
						&& intPorcentaje < 90)
					{
						intPorcentaje = 90; //%
						strEstado = "En Transito";
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "06"
						&& intPorcentaje < 95)
					{
						intPorcentaje = 95; //%
						strEstado = "Rumbo a su domicilio";

						// Clears the user message on this event object; the history popup shows
						// the same object.
						olstUltsEstados.item[intNumEventos].MensajeUsuario = "";
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "09"
						&& intPorcentaje < 95)
					{
						intPorcentaje = 95; //%
						strEstado = "Pasar a recoger";

						olstUltsEstados.item[intNumEventos].MensajeUsuario = "Favor de recoger su paquete en la susursal destino";
					}
					else if (olstUltsEstados.item[intNumEventos].estadoembarque.ToString() == "07"
						&& intPorcentaje < 100)
					{
						strEstado = "Entregado";

						intPorcentaje = 100; //%
						lbl_UE_Recibio.IsVisible = true;
						break;
					}
				}

				// Maps each possible percentage to a bar colour and fraction; at 100% the end icon
				// also turns green and the receiver label is shown.
				if (intPorcentaje == 10)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#ff0375");
					pb_ProgressBar.Progress = 0.10;

				}
				else if (intPorcentaje == 30)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#db0000");
					pb_ProgressBar.Progress = 0.30;

				}
				else if (intPorcentaje == 60)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#d9db00");
					pb_ProgressBar.Progress = 0.60;
				}
				else if (intPorcentaje == 90)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#d9db00");
					pb_ProgressBar.Progress = 0.90;
				}
				else if (intPorcentaje == 95)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#e39e1c");
					pb_ProgressBar.Progress = 0.95;
				}
				else if (intPorcentaje == 100)
				{
					pb_ProgressBar.ProgressColor = Color.FromHex("#33d401");
					ImgEnd.Source = "ic_action_home_Green.png";
					pb_ProgressBar.Progress = 1.00;
					lbl_UE_Recibio.IsVisible = true;
				}

				lblPorcentajeAvance.Text = intPorcentaje.ToString() + " %";
				lbl_UE_Estado.Text = strEstado;

				// Hides the history section when there is no list, the list is empty, or its first
				// entry is null.
				if (lstUltsEstados == null)
				{
					stHistorialEmbarques.IsVisible = false;
				}
				else if (lstUltsEstados.item.Length == 0 || lstUltsEstados.item[0] == null)
				{
					stHistorialEmbarques.IsVisible = false;
				}

			} catch (Exception ex) {
				throw ex;
			}
		}

		/// <summary>
		/// Shows the busy indicator while awaiting the web lookup. It then copies the first
		/// response entry into the labels. An empty shipment number shows an invalid-number alert,
		/// a null response list shows a service-error alert, and a null result changes nothing.
		/// </summary>
		private async void MostrarUtlEmbarques(string NumTalon)
		{
			base.OnAppearing();
			LoadPage(true);
			DetalleTalon oDetalleTalon = new DetalleTalon();
			oTalon = await oDetalleTalon.ObtenerInformacionTalon_Ws(NumTalon);
			LoadPage(false);

			if (oTalon != null) {
				
				if (oTalon.respuesta != null)
				{
					if (oTalon.respuesta[0].talon != "") {
						lblnomTalon.Text = oTalon.respuesta[0].talon;
						lblFechaEmbarque.Text = oTalon.respuesta[0].detalle.item.FECHA_DE_EMBARQUE;
						lblDestino.Text = oTalon.respuesta[0].detalle.item.DESTINO;
						lblPeso.Text = oTalon.respuesta[0].detalle.item.PESO;
						lblPiezas.Text = oTalon.respuesta[0].detalle.item.PIEZAS;
						lbl_UE_Fecha.Text = oTalon.respuesta[0].ultimo_estado.fecha;

						// An empty receiver name means the shipment is not delivered yet.
						if (oTalon.respuesta[0].detalle.item.RECIBIO == "") {
							lbl_UE_Recibio.Text = "SIN ENTREGAR";
						} else {
							lbl_UE_Recibio.Text = "Recibió: " + oTalon.respuesta[0].detalle.item.RECIBIO;
						}

						btnHistorialEmbarques.IsVisible = true;

						if (oTalon.respuesta[0].firma.cantidad > 0) {
							btnVerFirma.IsVisible = true;
						}

						// The non-short-circuit OR evaluates all four counts; any positive image
						// or PDF count shows the evidence button.
						if (oTalon.respuesta[0].evidencia.cantidad_evi.IMG > 0 |
							oTalon.respuesta[0].evidencia.cantidad_evi.PDF > 0 |
							oTalon.respuesta[0].evidencia.cantidad_acu.IMG > 0 |
							oTalon.respuesta[0].evidencia.cantidad_acu.PDF > 0)
						{
							btnVerEvidencia.IsVisible = true;
						}

					} else {
						await DisplayAlert("Aviso", "Estimado cliente el número que introdujo para la búsqueda de embarques es incorrecto. Verifique que el número sea correcto!.", "Aceptar");
					}
			
				}
				else
				{
					await DisplayAlert("Error", "Ocurrio un problema con el servicio!!", "Aceptar");
				}
			}

		}

		async void btnHistorialEmbarques_Clicked(object sender, EventArgs e)
		{
			// Uses the current label text, which the web lookup may have replaced.
			await PopupNavigation.Instance.PushAsync(new HistorialRastreo(lblnomTalon.Text, lstUltsEstados));
		}

		async void btnVerFirma_Clicked(object sender, EventArgs e)
		{
			// Shows the signature passed to the constructor, not one from the web lookup.
			await PopupNavigation.Instance.PushAsync(new VerFirma(oFirma, lblnomTalon.Text, "Firma de Recibido"));
		}


		async void btnVerEvidencia_Clicked(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PushAsync(new VerEvidencia(oEvidencia, lblnomTalon.Text));
		}

		/// <summary>
		/// Shows or hides the overlay, its frame and the spinning indicator together.
		/// </summary>
		private void LoadPage (bool IsBusy)
		{
			barLoginRastreo.IsVisible = IsBusy;
			FLbarLoginRastreo.IsVisible = IsBusy;
			ILbarLoginRastreo.IsVisible = IsBusy;
			ILbarLoginRastreo.IsRunning = IsBusy;

		}

		private static IEnumerable<tListaTalon> SELECT_WHERE(SQLiteConnection db, string talon)
		{
			// The "?" placeholder binds the number as a parameter instead of splicing it into the
			// SQL text.
			return db.Query<tListaTalon>("SELECT * FROM tListaTalon where Talon = ?", talon);
		}

	}
}
