/*
 * A Xamarin.Forms tabbed page whose constructor wires every tab's buttons, entries and tap
 * gestures to the handlers below. It also starts a 3-second polling timer that copies the selected
 * colony names from the App statics into the display entries. Shipment tracking runs from a typed
 * or scanned number through LoadRastreo. LoadRastreo queries the service off the UI thread and
 * then either alerts or pushes a DetalleRastreo page. The quote tab limits postal codes to six
 * digits and opens colony-picker popups when the colony entries gain focus; the destination picker
 * requires an origin colony key first. Three image checkboxes toggle bool fields, and a coupon is
 * checked against the service when its entry loses focus.
 */
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.OpenWhatsApp;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using dorvira.Clases;

namespace dorvira
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class home : TabbedPage
	{
		/// <summary>
		/// LoadCobertura replaces this instance with the one the service returns, and the coupon
		/// check reads origen and destino from it.
		/// </summary>
		Clases.Cotizador oCotizadorWS = new Clases.Cotizador();
		Clases.Sucursales oSucursales = new Clases.Sucursales();
		string sMensajeLoadSucursales = "";
		string urlCartaPorte = "";
		string urlPdfFact = "";
		string urlXmlFact = "";
		string urlPdfComp = "";
		string urlXmlComp = "";
		bool PermisoApplication = true;
		List<CustomPin> pines = new List<CustomPin>();
		Clases.PreGuia oPreGuias = new Clases.PreGuia();
		/// <summary>
		/// Assigned inside LoadRastreo's background task and read back on the UI thread once that
		/// task has been awaited.
		/// </summary>
		Clases.Talon oTalon;
		/// <summary>
		/// Each of these three flags mirrors its tap-image checkbox: true shows checkin.png and
		/// false shows checkout.png.
		/// </summary>
		bool cbxConRecoleccion = false;
		bool cbxConEntregaDomicilio = false;
		bool cbxConRetencionIVA = false;
		ExisteFacturaComplemento oValFactComp;
		Factura oFactura;
		public home()
		{
			InitializeComponent();
			string asuntoDefault = "";
			EntryListaCPDestino.PlaceholderColor = Color.Gray;
			EntryListaCPOrigen.PlaceholderColor = Color.Gray;
			EntryListaCPDestino.TextColor = Color.Gray;
			EntryListaCPOrigen.TextColor = Color.Gray;
			// All three busy indicators start hidden, and each load operation shows its own set
			// while it runs.
			LoginRastreo(false);
			LoginCotizador(false);
			LoginSucursales(false);
			try
			{
				var monkeys = new MonkeysViewModel();
				// The timer keeps repeating and only copies a name once the App value is
				// non-empty. For example, when App.NombreColoniaOrigen becomes "Centro", within
				// about 3 seconds the origin entry shows "Centro" in dark blue instead of gray
				// placeholder styling.
				Device.StartTimer(TimeSpan.FromSeconds(3), () =>
				{
					if (App.NombreColoniaOrigen != "")
					{
						EntryListaCPOrigen.Text = App.NombreColoniaOrigen;
						EntryListaCPOrigen.TextColor = Color.FromHex("#0B2161");
					}
					if (App.NombreColoniaDestino != "")
					{
						EntryListaCPDestino.Text = App.NombreColoniaDestino;
						EntryListaCPDestino.TextColor = Color.FromHex("#0B2161");
					}
					return true; // True = Repeat again, False = Stop the timer
				});
				//Check Con Recoleccion y Entrega a Domicilio Funciones Tocar
				CheckRecoleccion.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(() => { CheckRecoleccion_Clicked(); }),
				});
				CheckEntregaDomicilio.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(() => { CheckEntregaDomicilio_Clicked(); }),
				});
				CheckRetencionIVA.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(() => { CheckRetencionIVA_Clicked(); }),
				});

				//TAB
				btnConsultarTalon.Clicked += btnConsultarTalon_Clicked;
				btnConsultarTalonScanner.Clicked += btnConsultarTalonScanner_Clicked;
				btnListaRastreo.Clicked += btnListaRastreo_Clicked;
				btnServicioPaqueteria.Clicked += btnServicioPaqueteria_Clicked;
				btnServicioCarga.Clicked += btnServicioCarga_Clicked;
				btnServicioComplementos.Clicked += btnServicioComplementos_Clicked;
				btnServicioDigitales.Clicked += btnServicioDigitales_Clicked;
				btnServicioAereo.Clicked += btnServicioAereo_Clicked;
				btnServicioCentroa.Clicked += btnServicioCentroa_Clicked;
				btnServicioNortea.Clicked += btnServicioNortea_Clicked;
				btnServicioInter.Clicked += btnServicioInter_Clicked;
				btnLimpiar.Clicked += btnLimpiar_Clicked;
				btnContinuar.Clicked += btnContinuar_Clicked;

				// Focus and unfocus pairs show or hide the label stack above each field, and
				// focusing a colony entry opens the picker popup instead of accepting typing.
				EntryCotizadorCP_Origen.Focused += EntryCotizadorCP_Origen_Focused;
				EntryCotizadorCP_Origen.Unfocused += EntryCotizadorCP_Origen_UnFocused;
				EntryListaCPOrigen.Focused += EntryListaCPOrigen_Focused;
				EntryCotizadorCP_Destino.Focused += EntryCotizadorCP_Destino_Focused;
				EntryCotizadorCP_Destino.Unfocused += EntryCotizadorCP_Destino_UnFocused;
				EntryListaCPDestino.Focused += EntryListaCPDestino_Focused;
				EntryCotizador_ValorDeclarado.Focused += EntryCotizador_ValorDeclarado_Focused;
				EntryCotizador_ValorDeclarado.Unfocused += EntryCotizador_ValorDeclarado_UnFocused;

				EntryCupon.Focused += EntryCupon_Focused;
				// Unfocus is where the coupon is sent for validation, so validation runs only
				// after the user leaves the field.
				EntryCupon.Unfocused += EntryCupon_UnfocusedAsync;


				CargarListaAsuntos();
				EntryContacto_Nombre.Focused += EntryContacto_Nombre_Focused;
				EntryContacto_Nombre.Unfocused += EntryContacto_Nombre_UnFocused;
				EntryContacto_Email.Focused += EntryContacto_Email_Focused;
				EntryContacto_Email.Unfocused += EntryContacto_Email_UnFocused;
				EntryContacto_Telefono.Focused += EntryContacto_Telefono_Focused;
				EntryContacto_Telefono.Unfocused += EntryContacto_Telefono_UnFocused;
				EntryContacto_Ciudad.Focused += EntryContacto_Ciudad_Focused;
				EntryContacto_Ciudad.Unfocused += EntryContacto_Ciudad_UnFocused;
				EntryContacto_Comentarios.Focused += EntryContacto_Comentarios_Focused;
				EntryContacto_Comentarios.Unfocused += EntryContacto_Comentarios_UnFocused;
				btnEnviarEmail.Clicked += btnEnviarEmail_Clicked;


				btnRecargarMapaGPS.Clicked += btnRecargarMapaGPS_Clicked;
				btnDescargaFact.Clicked += btnDescargarFact_Clicked;
				btnPreguntasFrecuentes.Clicked += btnPreguntasFrecuentes_Clicked;
				btnCondicionesServicio.Clicked += btnCondicionesServicio_Clicked;
				btnServicioPallet.Clicked += btnServicioPallet_Clicked;

				btnConsultarTalonScannerFact.Clicked += btnConsultarTalonScannerFact_Clicked;
				EntryFolioFact.Focused += EntryFolioFact_Focused;
				EntryFolioFact.Unfocused += EntryFolioFact_UnFocused;
				EntryTalonReFact.Focused += EntryTalonReFact_Focused;
				EntryTalonReFact.Unfocused += EntryTalonReFact_UnFocused;
				EntryImporteReFact.Focused += EntryImporteReFact_Focused;
				EntryImporteReFact.Unfocused += EntryImporteReFact_UnFocused;
				btnRastrearFact.Clicked += btnRastrearFact_Clicked;
			}
			catch (Exception e)
			{
				asuntoDefault = e.Message;
			}
			// This is a separate try, so an exception thrown while wiring handlers above skips the
			// remaining wiring but still lets Loadsucursales run.
			try
			{ Loadsucursales(); }
			catch (Exception e)
			{
				asuntoDefault = e.Message;
			}

			// This is evaluated only once at construction, so the background is set only if the
			// tab reports focus at that moment.
			if (tabRastreo.IsFocused)
			{
				tabRastreo.BackgroundColor = Color.White;
			}
		}
		/// <summary>
		/// The status starts as Unknown, so for any string other than "Location" no check or
		/// request is made. The flag is still copied from Utils.Permiso either way.
		/// </summary>
		private async void ValidarPermission(string Permiso)
		{
			PermissionStatus status = PermissionStatus.Unknown;
			if (Permiso == "Location")
			{
				status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
			}

			// The request path through Utils.CheckPermissions runs only when the initial check did
			// not return Granted.
			if (status != PermissionStatus.Granted)
			{
				if (Permiso == "Location")
				{
					status = await Utils.CheckPermissions(Permission.Location);
				}
			}
			// PermisoApplication takes Utils.Permiso rather than the local status returned above.
			PermisoApplication = Utils.Permiso;

		}

		/// <summary>
		/// The scanner handler also calls this method with null arguments, so it must rely only on
		/// EntryTalon.Text and never on sender or e.
		/// </summary>
		private async void btnConsultarTalon_Clicked(object sender, EventArgs e)
		{
			string numTalon = "";

			if (String.IsNullOrEmpty(EntryTalon.Text))
			{
				await DisplayAlert("Validacion", "Ingrese un numero de talon!!", "Aceptar");
				EntryTalon.Focus();
				return;
			}
			// Internal spaces are stripped, so "123 456" is looked up as "123456".
			numTalon = EntryTalon.Text.Replace(" ", "");
			if (ExisteConexionAInternet() == true)
			{
				// Runs the page's OnAppearing logic directly before starting the lookup.
				OnAppearing();
				await LoadRastreo(numTalon);
			}
			else
			{
				await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar");
			}
		}
		private async void btnConsultarTalonScanner_Clicked(object sender, EventArgs e)
		{
			var scanPage = new ZXingScannerPage();
			await Navigation.PushAsync(scanPage);
			// The handler is attached after the scanner page is pushed. Setting IsScanning to
			// false on the first result stops further results, so the pop below runs only once.
			scanPage.OnScanResult += (resultado) =>
			{
				scanPage.IsScanning = false;
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Navigation.PopAsync();
					EntryTalon.Text = resultado.Text;

					// A longer scan is cut to its first 11 characters, so a 14-character code
					// keeps only its first 11. A code shorter than 11 still fails the check below.
					if (EntryTalon.Text.Length > 11)
					{
						EntryTalon.Text = EntryTalon.Text.Substring(0, 11);
					}
					if (EntryTalon.Text.Length > 11 || EntryTalon.Text.Length < 11)
					{
						await DisplayAlert("Validacion", " Formato de talon incorrecto!!", "Aceptar");
						EntryTalon.Focus();
						return;
					}
					// Re-enters the normal lookup path so scanned and typed numbers share the same
					// validation and connectivity check.
					btnConsultarTalon_Clicked(null, null);
				});
			};
		}

		private async void btnListaRastreo_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new Pantallas.ListaTalones());
		}

		/// <summary>
		/// Every outcome ends with the busy indicators hidden, but only after the alert or the
		/// navigation push has been awaited.
		/// </summary>
		async Task LoadRastreo(string NumTalon)
		{

			string nombreRecibio = "";
			string sErrorValidacionRastreo = "";

			LoginRastreo(true);

			// The web call and all response checks run on a worker thread and only fill local
			// strings and the oTalon field. UI work is left until after the await.
			await Task.Run(async () =>
			{
				Clases.DetalleTalon oDetalleTalon = new Clases.DetalleTalon();
				oTalon = await oDetalleTalon.ObtenerInformacionTalon_Ws(NumTalon);
				sErrorValidacionRastreo = "";
				// The checks run in order: service failure, then null talon, then null respuesta,
				// then empty talon number. Each failure fills sErrorValidacionRastreo with a
				// message, and only when all pass does the code read respuesta[0].
				if (oDetalleTalon.bExisteTalon == true)
				{
					if (oTalon != null)
					{
						if (oTalon.respuesta != null)
						{
							if (oTalon.respuesta[0].talon != "")
							{
								// An empty receiver name is shown as "SIN ENTREGAR" on the detail
								// page.
								if (oTalon.respuesta[0].detalle.item.RECIBIO == "")
								{
									nombreRecibio = "SIN ENTREGAR";
								}
								else
								{
									nombreRecibio = oTalon.respuesta[0].detalle.item.RECIBIO;
								}
							}
							else
							{
								sErrorValidacionRastreo = "Estimado cliente el número que introdujo para la búsqueda de embarques es incorrecto. Verifique que el número sea correcto!.";
							}
						}
						else
						{
							sErrorValidacionRastreo = "Ocurrio un problema con el servicio!!";
						}
					}
					else
					{
						sErrorValidacionRastreo = "Ocurrio un problema con el servicio!!";
					}
				}
				else
				{
					sErrorValidacionRastreo = oDetalleTalon.sMensajeError;
				}
			});


			// No error message means the lookup succeeded and respuesta[0] was filled.
			if (sErrorValidacionRastreo != "")
			{
				await DisplayAlert("Validación", sErrorValidacionRastreo, "aceptar");
			}
			else
			{
				// The entry is cleared only on success, so a failed number stays editable for
				// correction.
				EntryTalon.Text = "";
				await Navigation.PushAsync(new Pantallas.DetalleRastreo(
				oTalon.respuesta[0].talon,
				oTalon.respuesta[0].detalle.item.FECHA_DE_EMBARQUE,
				oTalon.respuesta[0].detalle.item.DESTINO,
				oTalon.respuesta[0].detalle.item.PESO,
				oTalon.respuesta[0].detalle.item.PIEZAS,
				oTalon.respuesta[0].ultimo_estado.estado + " " + oTalon.respuesta[0].ultimo_estado.sucursal,
				oTalon.respuesta[0].ultimo_estado.fecha,
				oTalon.respuesta[0].ultimo_estado.sucursal,
				nombreRecibio, oTalon.respuesta[0].estados,
				oTalon.respuesta[0].detalle.item.ORIGEN,
				oTalon.respuesta[0].firma,
				oTalon.respuesta[0].evidencia
				));
			}

			LoginRastreo(false);
		}
		/// <summary>
		/// The bar, its frame and the activity indicator are always switched together from the one
		/// flag.
		/// </summary>
		void LoginRastreo(bool IsBusy)
		{
			barLoginRastreo.IsVisible = IsBusy;
			FLbarLoginRastreo.IsVisible = IsBusy;
			ILbarLoginRastreo.IsVisible = IsBusy;
			ILbarLoginRastreo.IsRunning = IsBusy;
		}
		/// <summary>
		/// The field accepts only text of up to six characters that long.Parse accepts. Otherwise
		/// the text reverts to the previous value, so typing "12a" after "12" leaves "12", and a
		/// seventh digit is dropped. Null or empty text is left alone so the field can be cleared.
		/// </summary>
		void EntryCotizadorCP_Origen_TextChanged(object sender, TextChangedEventArgs e)
		{
			String sCPAnterior = e.OldTextValue;
			String sCP = e.NewTextValue;
			if (sCP != null)
			{
				if (sCP != "")
				{
					if (sCP.Length <= 6)
					{
						// Setting Text here raises TextChanged again with the previous value,
						// which passes these same checks.
						try { long r = long.Parse(sCP); }
						catch (Exception err)
						{ EntryCotizadorCP_Origen.Text = sCPAnterior; }
					}
					else { EntryCotizadorCP_Origen.Text = sCPAnterior; }
				}
			}
		}
		void EntryCotizadorCP_Origen_Focused(object sender, FocusEventArgs e)
		{
			stCPOrigen.IsVisible = true;
		}
		/// <summary>
		/// The label stack hides only when the field is null or empty, so a filled field keeps its
		/// label visible.
		/// </summary>
		void EntryCotizadorCP_Origen_UnFocused(object sender, FocusEventArgs e)
		{
			if (EntryCotizadorCP_Origen.Text == null)
			{
				stCPOrigen.IsVisible = false;
			}
			else
			{
				if (EntryCotizadorCP_Origen.Text == "")
				{
					stCPOrigen.IsVisible = false;
				}
			}
		}

		void EntryListaCPOrigen_Focused(object sender, FocusEventArgs e)
		{
			Llamar_ListaColoniasOrigen();
		}

		/// <summary>
		/// Validates the origin postal code before opening the ListadoColonias popup in origin
		/// mode: the origin code, an empty destination and the true flag.
		/// </summary>
		async void Llamar_ListaColoniasOrigen()
		{
			string sErrorColoniaOrigen = "";


			// An empty entry has length 0 and gets the same message as a null one.
			if (EntryCotizadorCP_Origen.Text == null) { sErrorColoniaOrigen = "Favor de capturar un CP Origen Valido"; }
			else if (EntryCotizadorCP_Origen.Text.Length > 6 || EntryCotizadorCP_Origen.Text.Length <= 0) { sErrorColoniaOrigen = "Favor de capturar un CP Origen Valido"; }


			//Validaciones de Campos Vacios
			if (sErrorColoniaOrigen == "")
			{
				if (ExisteConexionAInternet() == true)
				{
					await PopupNavigation.Instance.PushAsync(new Pantallas.ListadoColonias(EntryCotizadorCP_Origen.Text, "", true));
				}
				else
				{
					await DisplayAlert("Validacion", "Sin Acceso a internet!!", "Aceptar");
					return;
				}
			}
			else
			{
				await DisplayAlert("Verificación de cobertura", sErrorColoniaOrigen, "aceptar");
			}

		}

		/// <summary>
		/// Follows the same digit and length rule as the origin handler, applied to the destination
		/// field.
		/// </summary>
		void EntryCotizadorCP_Destino_TextChanged(object sender, TextChangedEventArgs e)
		{
			String sCPAnterior = e.OldTextValue;
			String sCP = e.NewTextValue;
			if (sCP != null)
			{
				if (sCP != "")
				{
					if (sCP.Length <= 6)
					{
						try { long r = long.Parse(sCP); }
						catch (Exception err)
						{ EntryCotizadorCP_Destino.Text = sCPAnterior; }
					}
					else { EntryCotizadorCP_Destino.Text = sCPAnterior; }
				}
			}
		}

		void EntryCotizadorCP_Destino_Focused(object sender, FocusEventArgs e)
		{
			stCPDestino.IsVisible = true;
		}
		void EntryCotizadorCP_Destino_UnFocused(object sender, FocusEventArgs e)
		{
			if (EntryCotizadorCP_Destino.Text == null)
			{
				stCPDestino.IsVisible = false;
			}
			else
			{
				if (EntryCotizadorCP_Destino.Text == "")
				{
					stCPDestino.IsVisible = false;
				}
			}
		}

		void EntryListaCPDestino_Focused(object sender, FocusEventArgs e)
		{
			Llamar_ListaColoniasDestino();
		}

		/// <summary>
		/// The destination picker requires App.ClaveColoniaOrigen to be set. If it is empty, the
		/// user is alerted and sent back to the origin postal code whatever the destination field
		/// holds.
		/// </summary>
		async void Llamar_ListaColoniasDestino()
		{
			string sErrorColoniaDestino = "";

			if (App.ClaveColoniaOrigen != "")
			{
				if (EntryCotizadorCP_Destino.Text != null)
				{
					if (sErrorColoniaDestino == "")
					{
						// The destination code must be 1 to 6 characters, so "" fails and "64000"
						// passes. The null and empty branches below give the same message.
						if (EntryCotizadorCP_Destino.Text.Length > 6 || EntryCotizadorCP_Destino.Text.Length <= 0) { sErrorColoniaDestino = "Favor de capturar un CP Destino Valido"; }
					}
				}
				else if (EntryCotizadorCP_Destino.Text == null) { sErrorColoniaDestino = "Favor de capturar un CP Destino Valido"; }

				else if (EntryCotizadorCP_Destino.Text == "") { sErrorColoniaDestino = "Favor de capturar un CP Destino Valido"; }

				//Validaciones de Campos Vacios
				if (sErrorColoniaDestino == "")
				{
					if (ExisteConexionAInternet() == true)
					{
						// The popup receives both postal codes and false, in contrast to the
						// origin call that passes an empty destination and true.
						await PopupNavigation.Instance.PushAsync(new Pantallas.ListadoColonias(EntryCotizadorCP_Origen.Text, EntryCotizadorCP_Destino.Text, false));
					}
					else
					{
						await DisplayAlert("Colonia Destino", "Sin Acceso a internet!!", "Aceptar");
						return;
					}
				}
				else
				{
					await DisplayAlert("Colonia Destino", sErrorColoniaDestino, "aceptar");
				}

			}
			else
			{
				await DisplayAlert("Colonia Destino", "Favor de capturar un Codigo Postal Origen y/o seleccionar la colonia", "aceptar");
				EntryCotizadorCP_Origen.Focus();
			}
		}

		/// <summary>
		/// Tapping flips the flag and swaps the image together, so the picture always reflects the
		/// bool.
		/// </summary>
		void CheckRecoleccion_Clicked()
		{
			if (cbxConRecoleccion == true)
			{
				cbxConRecoleccion = false;
				CheckRecoleccion.Source = "checkout.png";
			}
			else
			{
				cbxConRecoleccion = true;
				CheckRecoleccion.Source = "checkin.png";
			}
		}
		void CheckEntregaDomicilio_Clicked()
		{
			if (cbxConEntregaDomicilio == true)
			{
				cbxConEntregaDomicilio = false;
				CheckEntregaDomicilio.Source = "checkout.png";
			}
			else
			{
				cbxConEntregaDomicilio = true;
				CheckEntregaDomicilio.Source = "checkin.png";
			}

		}

		void CheckRetencionIVA_Clicked()
		{
			if (cbxConRetencionIVA == true)
			{
				cbxConRetencionIVA = false;
				CheckRetencionIVA.Source = "checkout.png";
			}
			else
			{
				cbxConRetencionIVA = true;
				CheckRetencionIVA.Source = "checkin.png";
			}
		}


		void EntryCotizador_ValorDeclarado_Focused(object sender, FocusEventArgs e)
		{
			stValAgregado.IsVisible = true;
		}
		void EntryCotizador_ValorDeclarado_UnFocused(object sender, FocusEventArgs e)
		{
			if (EntryCotizador_ValorDeclarado.Text == null)
			{
				stValAgregado.IsVisible = false;
			}
			else
			{
				if (EntryCotizador_ValorDeclarado.Text == "")
				{
					stValAgregado.IsVisible = false;
				}
			}
		}
		void EntryCupon_Focused(object sender, FocusEventArgs e)
		{
			stlblCupon.IsVisible = true;
		}
		/// <summary>
		/// An empty coupon resets the label and validity icon without any service call, while a
		/// non-empty one is validated against oCotizadorWS's current origin and destination.
		/// </summary>
		async void EntryCupon_UnfocusedAsync(object sender, FocusEventArgs e)
		{
			if (EntryCupon.Text == null || EntryCupon.Text == "")
			{
				stlblCupon.IsVisible = false;
				imgCuponValido.IsVisible = false;
			}
			else
			{
				await ValidaCupon(oCotizadorWS);
			}
		}

		void btnLimpiar_Clicked(object sender, EventArgs e)
		{
			Limpiar();
		}

		/// <summary>
		/// The argument's request is sent, but the field is overwritten with the response. The
		/// alert text comes from the argument's sMensajeError while the coverage flag is read from
		/// the response.
		/// </summary>
		async Task LoadCobertura(Clases.Cotizador oCotizador)
		{

			await Task.Run(async () =>
			{
				oCotizadorWS = await oCotizador.Obtenercobertura_Ws(oCotizador);
			});

			if (oCotizadorWS.bCobertura == false)
			{
				await DisplayAlert("Verificación de cobertura", oCotizador.sMensajeError, "aceptar");
			}
		}
		/// <summary>
		/// The code sent is trimmed and upper-cased, so " abc1 " is checked as "ABC1". A failed
		/// check shows an alert and a warning icon, while a valid one shows a check icon.
		/// </summary>
		async Task ValidaCupon(Clases.Cotizador oCotizador)
		{
			ValidadorCupon resValCupon = new ValidadorCupon();
			await Task.Run(async () =>
			{
				resValCupon = await oCotizadorWS.VerificarCupon_Ws(oCotizador.origen, oCotizador.destino, EntryCupon.Text.Trim().ToUpper());
			});
			if (resValCupon.status == false)
			{
				await DisplayAlert("Verificación del cupón", "El cupón no es válido.", "Aceptar");
				imgCuponValido.Source = "icon_important.ico";
				imgCuponValido.IsVisible = true;
			}
			else
			{
				imgCuponValido.Source = "icon_checkin.png";
				// On success the entry is replaced with the code the service returns rather than
				// what the user typed.
				EntryCupon.Text = resValCupon.cod;
				imgCuponValido.IsVisible = true;
			}
		}
	}

}
