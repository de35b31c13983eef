/*
 * Builds a page in code where the contents of up to four packages are described, with a table
 * showing each package's count, dimensions and weight, and saves them back through
 * AdministradorCatalogos. The parameterless constructor loads one shared InformacionSolicitudGuia
 * with ObtenerPaquetes. It then calls InitializeComponent to create every control before wiring
 * handlers to them. For packages whose content is not null, typing copies text into the model;
 * leaving an entry fills or clears that package's row, and TotalPaq hides the table when every
 * content is empty. Saving asks for confirmation, replaces null fields with empty strings or
 * zeros, stores the model and refreshes the table through TotalPaq and Acomodogrid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Xml.Schema;
using System.Threading.Tasks; 
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using ZXing;
using ZXing.Mobile;
using Plugin.Connectivity;
using dorvira.Servicios;
using dorvira.Modelo;
using FFImageLoading.Forms;
using FFImageLoading;
using Xamarin.Forms.Maps;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using dorvira.Clases;
using Plugin.InputKit.Shared.Controls;
using ZXing.Net.Mobile.Forms;


namespace dorvira.Pantallas
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SolicitudGuiaDatosContenido : ContentPage
	{

			/// <summary>
			/// Shared model loaded once in the parameterless constructor; every handler reads and
			/// changes this same instance, and the save handler passes it to
			/// GuardarSolicitudPaquetes.
			/// </summary>
			InformacionSolicitudGuia lastModel;

		/// <summary>
		/// Scrollable table holding the title, the header grid, the cell grid and the content
		/// entries; TotalPaq switches its visibility.
		/// </summary>
		StackLayout stlTableroItems;
		Grid GridTitle, GridItems;
		/// <summary>
		/// Cells are named item{package}_{column}: package 1 to 4 is the grid row, and column 01 is
		/// the count, 02 length, 03 width, 04 height and 05 weight, matching the placeholders set
		/// in InitializeComponent.
		/// </summary>
		Entry item1_01, item1_02, item1_03, item1_04, item1_05, item2_01, item2_02, item2_03, item2_04, item2_05;
		Entry item3_01, item3_02, item3_03, item3_04, item3_05, item4_01, item4_02, item4_03, item4_04, item4_05;
		/// <summary>
		/// Content descriptions of packages 1 to 4; each one drives the table row with the same
		/// number.
		/// </summary>
		Entry EntryPaq1, EntryPaq2, EntryPaq3, EntryPaq4;
		Button btnRegresar, btnGuardar;

		/// <summary>
		/// Opened from the guide request with its package description; the packages themselves come
		/// from the quote through AdministradorCatalogos.
		/// </summary>
		public SolicitudGuiaDatosContenido (object objDescripcionPaq) : this ()
		{
			// Only the packages of the quote (those with a content, even empty) are described.
			EntryPaq1.IsEnabled = lastModel.contenidoPaq1 != null;
			EntryPaq2.IsEnabled = lastModel.contenidoPaq2 != null;
			EntryPaq3.IsEnabled = lastModel.contenidoPaq3 != null;
			EntryPaq4.IsEnabled = lastModel.contenidoPaq4 != null;
			// The chained constructor already ran TotalPaq, which hides the table when every
			// content is empty; this line shows it again, so a page opened this way always starts
			// with the table visible.
			stlTableroItems.IsVisible = true;
		}

		/// <summary>
		/// Runs first in both construction paths; it creates the controls and the model that the
		/// other constructor's lines then use.
		/// </summary>
		public SolicitudGuiaDatosContenido ()
		{
			// Assigns every control field; the subscriptions below dereference those fields, so
			// this call has to come first or they would hit null references.
			InitializeComponent ();

			AdministradorCatalogos administradorCatalogos = new AdministradorCatalogos ();
			this.lastModel = administradorCatalogos.ObtenerPaquetes();



			// Copies the text into the model only while contenidoPaq1 is non-null, so a package
			// whose content starts as null is ignored here until the save handler turns that null
			// into an empty string. Example: stored "ropa", typing "ropa usada" stores "ropa
			// usada"; stored null, typing leaves the model unchanged.
			EntryPaq1.TextChanged += (sender, e) => 
			{
				if (lastModel.contenidoPaq1 != null)
				{ 
					lastModel.contenidoPaq1 = EntryPaq1.Text;
				}
			};

			// Same rule as package 1, for contenidoPaq2.
			EntryPaq2.TextChanged += (sender, e) => 
			{
				if (lastModel.contenidoPaq2 != null)
				{ 
					lastModel.contenidoPaq2 = EntryPaq2.Text;
				}
			};

			// Same rule as package 1, for contenidoPaq3.
			EntryPaq3.TextChanged += (sender, e) => 
			{
				if (lastModel.contenidoPaq3 != null)
				{ 
					lastModel.contenidoPaq3 = EntryPaq3.Text;
				}
			};

			// Same rule as package 1, for contenidoPaq4.
			EntryPaq4.TextChanged += (sender, e) => 
			{
				if (lastModel.contenidoPaq4 != null)
				{ 
					lastModel.contenidoPaq4 = EntryPaq4.Text;
				}
			};

			// Leaving the entry, not typing, updates the row. Non-empty text puts count 1 and
			// package 1's stored length, width, height and weight in grid row 0 and sets paquete1
			// to 1. Empty or null text blanks the row and sets paquete1 to null. Cells are
			// disabled in both branches, so they only display model values.
			EntryPaq1.Unfocused += (sender, e) => {

				if (EntryPaq1.Text != null && EntryPaq1.Text != "") 
				{
					item1_01.Text = "1";
					lastModel.paquete1 = 1;
					item1_02.Text = lastModel.largoPaq1.ToString ();
					item1_03.Text = lastModel.anchoPaq1.ToString ();
					item1_04.Text = lastModel.altoPaq1.ToString ();
					item1_05.Text = lastModel.pesoPaq1.ToString ();

					item1_01.IsEnabled = false;
					item1_02.IsEnabled = false;
					item1_03.IsEnabled = false;
					item1_04.IsEnabled = false;
					item1_05.IsEnabled = false;

				} 
				else 
				{
					item1_01.Text = "";
					lastModel.paquete1 = null;
					item1_02.Text = "";
					item1_03.Text = "";
					item1_04.Text = "";
					item1_05.Text = "";

					item1_01.IsEnabled = false;
					item1_02.IsEnabled = false;
					item1_03.IsEnabled = false;
					item1_04.IsEnabled = false;
					item1_05.IsEnabled = false;
				}
				// Recomputes table visibility after each row change; for example, clearing the
				// last non-empty content hides the table.
				TotalPaq ();
			};

			// Same as package 1, for grid row 1 and the package-2 fields of the model.
			EntryPaq2.Unfocused += (sender, e) => {

				if (EntryPaq2.Text != null && EntryPaq2.Text != "") 
				{
					item2_01.Text = "1";
					lastModel.paquete2 = 1;
					item2_02.Text = lastModel.largoPaq2.ToString ();
					item2_03.Text = lastModel.anchoPaq2.ToString ();
					item2_04.Text = lastModel.altoPaq2.ToString ();
					item2_05.Text = lastModel.pesoPaq2.ToString ();

					item2_01.IsEnabled = false;
					item2_02.IsEnabled = false;
					item2_03.IsEnabled = false;
					item2_04.IsEnabled = false;
					item2_05.IsEnabled = false;
				} 
				else 
				{
					item2_01.Text = "";
					lastModel.paquete2 = null;
					item2_02.Text = "";
					item2_03.Text = "";
					item2_04.Text = "";
					item2_05.Text = "";

					item2_01.IsEnabled = false;
					item2_02.IsEnabled = false;
					item2_03.IsEnabled = false;
					item2_04.IsEnabled = false;
					item2_05.IsEnabled = false;
				}
				TotalPaq ();
			};

			// Same as package 1, for grid row 2 and the package-3 fields of the model.
			EntryPaq3.Unfocused += (sender, e) => {

				if (EntryPaq3.Text != null && EntryPaq3.Text != "") 
				{
					item3_01.Text = "1";
					lastModel.paquete3 = 1;
					item3_02.Text = lastModel.largoPaq3.ToString ();
					item3_03.Text = lastModel.anchoPaq3.ToString ();
					item3_04.Text = lastModel.altoPaq3.ToString ();
					item3_05.Text = lastModel.pesoPaq3.ToString ();

					item3_01.IsEnabled = false;
					item3_02.IsEnabled = false;
					item3_03.IsEnabled = false;
					item3_04.IsEnabled = false;
					item3_05.IsEnabled = false;
				} 
				else 
				{
					item3_01.Text = "";
					lastModel.paquete3 = null;
					item3_02.Text = "";
					item3_03.Text = "";
					item3_04.Text = "";
					item3_05.Text = "";

					item3_01.IsEnabled = false;
					item3_02.IsEnabled = false;
					item3_03.IsEnabled = false;
					item3_04.IsEnabled = false;
					item3_05.IsEnabled = false;
				}
				TotalPaq ();
			};

			// Same as package 1, for grid row 3 and the package-4 fields of the model.
			EntryPaq4.Unfocused += (sender, e) => {

				if (EntryPaq4.Text != null && EntryPaq4.Text != "") 
				{
					item4_01.Text = "1";
					lastModel.paquete4 = 1;
					item4_02.Text = lastModel.largoPaq4.ToString ();
					item4_03.Text = lastModel.anchoPaq4.ToString ();
					item4_04.Text = lastModel.altoPaq4.ToString ();
					item4_05.Text = lastModel.pesoPaq4.ToString ();

					item4_01.IsEnabled = false;
					item4_02.IsEnabled = false;
					item4_03.IsEnabled = false;
					item4_04.IsEnabled = false;
					item4_05.IsEnabled = false;
				} 
				else 
				{
					item4_01.Text = "";
					lastModel.paquete4 = null;
					item4_02.Text = "";
					item4_03.Text = "";
					item4_04.Text = "";
					item4_05.Text = "";

					item4_01.IsEnabled = false;
					item4_02.IsEnabled = false;
					item4_03.IsEnabled = false;
					item4_04.IsEnabled = false;
					item4_05.IsEnabled = false;
				}
				TotalPaq ();
			};


			btnGuardar.Clicked += (sender, e) => 
			{
				// The alert is shown through App.Current.MainPage and returns a Task<bool>: true
				// for "Confirmar", false for "Cancelar".
				var Resp = App.Current.MainPage.DisplayAlert ("Creación Guía", "Confirmar que deseas guardar los datos de carga en el paquete.", "Confirmar", "Cancelar");
				// The continuation runs on the synchronization context captured here, the UI
				// thread inside a Clicked handler, so the control updates in TotalPaq and
				// Acomodogrid happen on it.
				Resp.ContinueWith(x =>
					{
						if (x.Result == true)
						{
							// Null fields are replaced before saving: contents become empty
							// strings. Turning a null content into "" also makes the TextChanged
							// guard pass for that package from then on.
							lastModel.contenidoPaq1 = (lastModel.contenidoPaq1 == null ? "" : lastModel.contenidoPaq1); 
							lastModel.contenidoPaq2 = (lastModel.contenidoPaq2 == null ? "" : lastModel.contenidoPaq2); 
							lastModel.contenidoPaq3 = (lastModel.contenidoPaq3 == null ? "" : lastModel.contenidoPaq3); 
							lastModel.contenidoPaq4 = (lastModel.contenidoPaq4 == null ? "" : lastModel.contenidoPaq4); 
							// Counts, weights and dimensions become 0. Example: a package never
							// filled keeps paquete3 null until here and is saved as 0, while a
							// filled one is saved as 1.
							lastModel.paquete1 = (lastModel.paquete1 == null ? 0 : lastModel.paquete1); 
							lastModel.paquete2 = (lastModel.paquete2 == null ? 0 : lastModel.paquete2); 
							lastModel.paquete3 = (lastModel.paquete3 == null ? 0 : lastModel.paquete3); 
							lastModel.paquete4 = (lastModel.paquete4 == null ? 0 : lastModel.paquete4); 
							lastModel.pesoPaq1 = (lastModel.pesoPaq1 == null ? 0 : lastModel.pesoPaq1); 
							lastModel.pesoPaq2 = (lastModel.pesoPaq2 == null ? 0 : lastModel.pesoPaq2); 
							lastModel.pesoPaq3 = (lastModel.pesoPaq3 == null ? 0 : lastModel.pesoPaq3); 
							lastModel.pesoPaq4 = (lastModel.pesoPaq4 == null ? 0 : lastModel.pesoPaq4); 
							lastModel.largoPaq1 = (lastModel.largoPaq1 == null ? 0 : lastModel.largoPaq1); 
							lastModel.largoPaq2 = (lastModel.largoPaq2 == null ? 0 : lastModel.largoPaq2); 
							lastModel.largoPaq3 = (lastModel.largoPaq3 == null ? 0 : lastModel.largoPaq3); 
							lastModel.largoPaq4 = (lastModel.largoPaq4 == null ? 0 : lastModel.largoPaq4); 
							lastModel.anchoPaq1 = (lastModel.anchoPaq1 == null ? 0 : lastModel.anchoPaq1); 
							lastModel.anchoPaq2 = (lastModel.anchoPaq2 == null ? 0 : lastModel.anchoPaq2); 
							lastModel.anchoPaq3 = (lastModel.anchoPaq3 == null ? 0 : lastModel.anchoPaq3); 
							lastModel.anchoPaq4 = (lastModel.anchoPaq4 == null ? 0 : lastModel.anchoPaq4); 
							lastModel.altoPaq1 = (lastModel.altoPaq1 == null ? 0 : lastModel.altoPaq1); 
							lastModel.altoPaq2 = (lastModel.altoPaq2 == null ? 0 : lastModel.altoPaq2); 
							lastModel.altoPaq3 = (lastModel.altoPaq3 == null ? 0 : lastModel.altoPaq3); 
							lastModel.altoPaq4 = (lastModel.altoPaq4 == null ? 0 : lastModel.altoPaq4); 


							var administradorCatalogos = new AdministradorCatalogos ();
							// Saves the normalized model through a new AdministradorCatalogos, the
							// same class that supplied it.
							administradorCatalogos.GuardarSolicitudPaquetes (lastModel);


							// Refreshes visibility and fills any row whose content has text but
							// whose count cell is still empty; rows already filled keep their
							// values.
							TotalPaq();
							Acomodogrid();

						}


					}, TaskScheduler.FromCurrentSynchronizationContext());

				
			};

			btnRegresar.Clicked += (sender, e) => 
			{

				// Removes the top page of the modal stack without awaiting it, so this page is
				// expected to have been pushed modally.
				Navigation.PopModalAsync();


			};


			// Subscribed after the row handlers, so on each Unfocused these run second; they also
			// set the package count to null when the content is empty.
			EntryPaq1.Unfocused += (sender, e) => {   if (String.IsNullOrEmpty(EntryPaq1.Text)) { lastModel.paquete1 = null; }  };
			EntryPaq2.Unfocused += (sender, e) => {   if (String.IsNullOrEmpty(EntryPaq2.Text)) { lastModel.paquete2 = null; }  };
			EntryPaq3.Unfocused += (sender, e) => {   if (String.IsNullOrEmpty(EntryPaq3.Text)) { lastModel.paquete3 = null; }  };
			EntryPaq4.Unfocused += (sender, e) => {   if (String.IsNullOrEmpty(EntryPaq4.Text)) { lastModel.paquete4 = null; }  };

				this.ToolbarItems.Add(new ToolbarItem 
					{
						Icon = "obnevia1.png"
											});


			// Loads stored contents into the entries; setting Text raises TextChanged but not
			// Unfocused, so the rows are filled afterwards by Acomodogrid.
			EntryPaq1.Text = lastModel.contenidoPaq1;
			EntryPaq2.Text = lastModel.contenidoPaq2;
			EntryPaq3.Text = lastModel.contenidoPaq3;
			EntryPaq4.Text = lastModel.contenidoPaq4;

			// TotalPaq hides the table if all four contents are empty; Acomodogrid then fills the
			// rows of the non-empty ones. Example: contents "ropa", null, "", null leave the table
			// visible with only row 0 filled.
			TotalPaq();
			Acomodogrid();
		}


		/// <summary>
		/// Builds the page in code: a dark root with a white header, a white body holding the
		/// scrollable table and the two buttons, and a red footer with the logo. It assigns every
		/// control field the constructor later wires.
		/// </summary>
		private void InitializeComponent ()
		{
			// Style given to the five column headers through CrearTitulo and also registered as
			// the TitleColor resource; BorderRadius 0 gives them square corners.
			var titleColor = new Style (typeof (Button));
			titleColor.Setters.Add (new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex ("#2A3455") });
			titleColor.Setters.Add (new Setter { Property = Button.TextColorProperty, Value = Color.White });
			titleColor.Setters.Add (new Setter { Property = Button.BorderRadiusProperty, Value = 0 });
			titleColor.Setters.Add (new Setter { Property = Button.FontSizeProperty, Value = 11d });

			Resources = new ResourceDictionary ();
			Resources.Add ("TitleColor", titleColor);

			Title = "Creación de Guía";
			ToolbarItems.Add (new ToolbarItem { Icon = "obnevia1.png" });

			var root = new StackLayout { BackgroundColor = Color.FromHex ("#393D42") };

			var header = new StackLayout { Margin = new Thickness (0, 0, 0, 1), BackgroundColor = Color.White };
			var headerRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, HeightRequest = 40 };
			headerRow.Children.Add (new Label
				{
					Text = "Datos de su Paquete (Que Envías)",
					TextColor = Color.DarkGoldenrod,
					FontSize = 22,
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.Center
				});
			header.Children.Add (headerRow);
			root.Children.Add (header);

			var body = new StackLayout { Margin = new Thickness (10), BackgroundColor = Color.White };
			// Fixed heights: the scroll area takes 550 of the 600-high body content and the
			// buttons sit below it, while the 415-high table scrolls inside that area.
			var bodyContent = new StackLayout { Spacing = 0, Padding = new Thickness (5), HeightRequest = 600 };
			var scrollHolder = new StackLayout
				{
					HeightRequest = 550,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.White
				};
			var scroll = new ScrollView ();

			// Starts visible; TotalPaq decides its visibility once the constructor runs.
			stlTableroItems = new StackLayout
				{
					HeightRequest = 415,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.White,
					IsVisible = true
				};

			var detailTitle = new StackLayout { HeightRequest = 20, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
			detailTitle.Children.Add (new Label
				{
					Text = "DETALLE MERCANCIAS",
					TextColor = Color.FromHex ("#0B2161"),
					FontSize = 16,
					FontAttributes = FontAttributes.Bold,
					HorizontalTextAlignment = TextAlignment.Center
				});
			stlTableroItems.Children.Add (detailTitle);

			var titleHolder = new StackLayout { HeightRequest = 40, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
			// Header grid with one 40-high row and the same columns as GridItems, so each heading
			// sits over its cells.
			GridTitle = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			GridTitle.RowDefinitions.Add (new RowDefinition { Height = 40 });
			AgregarColumnas (GridTitle);
			GridTitle.Children.Add (CrearTitulo ("# Bultos", titleColor), 0, 0);
			GridTitle.Children.Add (CrearTitulo ("Largo", titleColor), 1, 0);
			GridTitle.Children.Add (CrearTitulo ("Ancho", titleColor), 2, 0);
			GridTitle.Children.Add (CrearTitulo ("Alto", titleColor), 3, 0);
			GridTitle.Children.Add (CrearTitulo ("Peso", titleColor), 4, 0);
			titleHolder.Children.Add (GridTitle);
			stlTableroItems.Children.Add (titleHolder);

			var itemsHolder = new StackLayout { HeightRequest = 160, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
			// Four 40-high rows, one per package: rows 0 to 3 hold packages 1 to 4.
			GridItems = new Grid { RowSpacing = 0.1, ColumnSpacing = 0.1 };
			GridItems.RowDefinitions.Add (new RowDefinition { Height = 40 });
			GridItems.RowDefinitions.Add (new RowDefinition { Height = 40 });
			GridItems.RowDefinitions.Add (new RowDefinition { Height = 40 });
			GridItems.RowDefinitions.Add (new RowDefinition { Height = 40 });
			AgregarColumnas (GridItems);

			// Placeholders show the unit while a cell is empty: pieces for the count, meters for
			// the three dimensions, kilograms for the weight.
			item1_01 = CrearCelda ("Pza");
			item1_02 = CrearCelda ("mts");
			item1_03 = CrearCelda ("mts");
			item1_04 = CrearCelda ("mts");
			item1_05 = CrearCelda ("kg");
			item2_01 = CrearCelda ("Pza");
			item2_02 = CrearCelda ("mts");
			item2_03 = CrearCelda ("mts");
			item2_04 = CrearCelda ("mts");
			item2_05 = CrearCelda ("kg");
			item3_01 = CrearCelda ("Pza");
			item3_02 = CrearCelda ("mts");
			item3_03 = CrearCelda ("mts");
			item3_04 = CrearCelda ("mts");
			item3_05 = CrearCelda ("kg");
			item4_01 = CrearCelda ("Pza");
			item4_02 = CrearCelda ("mts");
			item4_03 = CrearCelda ("mts");
			item4_04 = CrearCelda ("mts");
			item4_05 = CrearCelda ("kg");

			// Children.Add takes column then row: the column is the field and the row the package,
			// so item3_05, package 3's weight, sits at column 4, row 2.
			GridItems.Children.Add (item1_01, 0, 0);
			GridItems.Children.Add (item1_02, 1, 0);
			GridItems.Children.Add (item1_03, 2, 0);
			GridItems.Children.Add (item1_04, 3, 0);
			GridItems.Children.Add (item1_05, 4, 0);
			GridItems.Children.Add (item2_01, 0, 1);
			GridItems.Children.Add (item2_02, 1, 1);
			GridItems.Children.Add (item2_03, 2, 1);
			GridItems.Children.Add (item2_04, 3, 1);
			GridItems.Children.Add (item2_05, 4, 1);
			GridItems.Children.Add (item3_01, 0, 2);
			GridItems.Children.Add (item3_02, 1, 2);
			GridItems.Children.Add (item3_03, 2, 2);
			GridItems.Children.Add (item3_04, 3, 2);
			GridItems.Children.Add (item3_05, 4, 2);
			GridItems.Children.Add (item4_01, 0, 3);
			GridItems.Children.Add (item4_02, 1, 3);
			GridItems.Children.Add (item4_03, 2, 3);
			GridItems.Children.Add (item4_04, 3, 3);
			GridItems.Children.Add (item4_05, 4, 3);
			itemsHolder.Children.Add (GridItems);
			stlTableroItems.Children.Add (itemsHolder);

			var contentHolder = new StackLayout { HeightRequest = 160, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
			// Created disabled; only the constructor taking a description argument enables them.
			EntryPaq1 = CrearContenido ("Contenido del paquete 1");
			EntryPaq2 = CrearContenido ("Contenido del paquete 2");
			EntryPaq3 = CrearContenido ("Contenido del paquete 3");
			EntryPaq4 = CrearContenido ("Contenido del paquete 4");
			contentHolder.Children.Add (EnvolverContenido (EntryPaq1));
			contentHolder.Children.Add (EnvolverContenido (EntryPaq2));
			contentHolder.Children.Add (EnvolverContenido (EntryPaq3));
			contentHolder.Children.Add (EnvolverContenido (EntryPaq4));
			stlTableroItems.Children.Add (contentHolder);

			scroll.Content = stlTableroItems;
			scrollHolder.Children.Add (scroll);
			bodyContent.Children.Add (scrollHolder);

			var buttons = new StackLayout
				{
					HeightRequest = 55,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Margin = new Thickness (10),
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.White
				};

			// Regresar closes the page and Guardar Datos saves; both handlers are attached in the
			// parameterless constructor.
			btnRegresar = new Button
				{
					BackgroundColor = Color.FromHex ("#C7002A"),
					TextColor = Color.White,
					Text = "Regresar",
					WidthRequest = 130,
					HeightRequest = 55,
					CornerRadius = 10,
					Image = "@drawable/icon_regresar.png",
					HorizontalOptions = LayoutOptions.Center,
					IsVisible = true
				};
			buttons.Children.Add (btnRegresar);

			btnGuardar = new Button
				{
					BackgroundColor = Color.FromHex ("#C7002A"),
					TextColor = Color.White,
					Text = "Guardar Datos",
					WidthRequest = 140,
					HeightRequest = 55,
					CornerRadius = 10,
					Image = "@drawable/icon_guardar.png",
					HorizontalOptions = LayoutOptions.Center,
					IsVisible = true
				};
			buttons.Children.Add (btnGuardar);

			bodyContent.Children.Add (buttons);
			body.Children.Add (bodyContent);
			root.Children.Add (body);

			var footer = new AbsoluteLayout
				{
					VerticalOptions = LayoutOptions.EndAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					BackgroundColor = Color.FromHex ("#C7002A"),
					HeightRequest = 40,
					Padding = new Thickness (0, 3, 0, 2)
				};
			var footerGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
			// With PositionProportional and WidthProportional, (0, 1, 1, 40) puts the grid at the
			// left and bottom and gives it the full footer width, while 40 stays an absolute
			// height.
			AbsoluteLayout.SetLayoutBounds (footerGrid, new Rectangle (0, 1, 1, 40));
			AbsoluteLayout.SetLayoutFlags (footerGrid, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			footerGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
			// Star widths 4 and 6 split the footer grid 40 to 60 percent.
			footerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (4, GridUnitType.Star) });
			footerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (6, GridUnitType.Star) });

			var logoHolder = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
			Grid.SetRowSpan (logoHolder, 2);
			Grid.SetColumnSpan (logoHolder, 60);
			logoHolder.Children.Add (new Image
				{
					Source = "logo2.png",
					WidthRequest = 150,
					HeightRequest = 16,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				});
			footerGrid.Children.Add (logoHolder);
			footer.Children.Add (footerGrid);
			root.Children.Add (footer);

			// The finished tree becomes the page content.
			Content = root;
		}


		/// <summary>
		/// Five star columns in ratio 3 : 2 : 2.5 : 2.5 : 2, total 12, applied to both grids so
		/// headers line up with cells. Example: at 300 units wide, ignoring spacing, they are 75,
		/// 50, 62.5, 62.5 and 50.
		/// </summary>
		private static void AgregarColumnas (Grid grid)
		{
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2.5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2.5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
		}


		/// <summary>
		/// Column headers are styled buttons with no Clicked handler.
		/// </summary>
		private static Button CrearTitulo (string texto, Style estilo)
		{
			return new Button { Text = texto, Style = estilo };
		}


		/// <summary>
		/// Cells use the numeric keyboard but start disabled; on this page their text is only set
		/// by code from the model.
		/// </summary>
		private static Entry CrearCelda (string placeholder)
		{
			return new Entry
				{
					Placeholder = placeholder,
					PlaceholderColor = Color.Gray,
					TextColor = Color.FromHex ("#0B2161"),
					FontSize = 11,
					HorizontalTextAlignment = TextAlignment.Center,
					Keyboard = Keyboard.Numeric,
					IsEnabled = false
				};
		}


		/// <summary>
		/// MaxLength 60 caps each description; the entry starts disabled.
		/// </summary>
		private static Entry CrearContenido (string placeholder)
		{
			return new Entry
				{
					MaxLength = 60,
					IsEnabled = false,
					FontSize = 13,
					TextColor = Color.FromHex ("#0B2161"),
					Placeholder = placeholder,
					PlaceholderColor = Color.FromHex ("#0B2161")
				};
		}


		/// <summary>
		/// Gives each content entry a centered slot 40 high and 300 wide.
		/// </summary>
		private static StackLayout EnvolverContenido (Entry entry)
		{
			var holder = new StackLayout
				{
					HeightRequest = 40,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					WidthRequest = 300
				};
			holder.Children.Add (entry);
			return holder;
		}


		/// <summary>
		/// Counts content entries with non-null, non-empty text, reading the controls rather than
		/// the model; only zero versus nonzero matters. Example: "ropa", "", null, "libros" give 2
		/// and the table stays visible; four empty entries give 0 and hide it.
		/// </summary>
		public void TotalPaq()
		{
			int totalpaquete= 0;

			if (EntryPaq1.Text != null && EntryPaq1.Text != "") {totalpaquete++;}
			if (EntryPaq2.Text != null && EntryPaq2.Text != "") {totalpaquete++;}
			if (EntryPaq3.Text != null && EntryPaq3.Text != "") {totalpaquete++;}
			if (EntryPaq4.Text != null && EntryPaq4.Text != "") {totalpaquete++;}

			if(totalpaquete == 0)
				stlTableroItems.IsVisible = false;
			else 
				stlTableroItems.IsVisible = true;

		}


		/// <summary>
		/// Fills rows for contents that have text but whose count cell is still empty, with the
		/// same values the Unfocused handlers use; it never clears a row. Example: EntryPaq3
		/// "libros" with item3_01 null gets count 1 and package 3's dimensions; a second call skips
		/// it because item3_01 is now "1".
		/// </summary>
		public void Acomodogrid()
		{

			// A cell whose Text was never set is null, and one cleared by the Unfocused handler
			// is the empty string; both count as an empty row.
			if (EntryPaq1.Text != null && EntryPaq1.Text != "" && String.IsNullOrEmpty(item1_01.Text))
			{
				// Same fill as the EntryPaq1 Unfocused handler, including setting paquete1 to 1.
				item1_01.Text = "1";
				lastModel.paquete1 = 1;
				item1_02.Text = lastModel.largoPaq1.ToString ();
				item1_03.Text = lastModel.anchoPaq1.ToString ();
				item1_04.Text = lastModel.altoPaq1.ToString ();
				item1_05.Text = lastModel.pesoPaq1.ToString ();

				item1_01.IsEnabled = false;
				item1_02.IsEnabled = false;
				item1_03.IsEnabled = false;
				item1_04.IsEnabled = false;
				item1_05.IsEnabled = false;
			}

			if (EntryPaq2.Text != null && EntryPaq2.Text != "" && String.IsNullOrEmpty(item2_01.Text))
			{
				item2_01.Text = "1";
				lastModel.paquete2 = 1;
				item2_02.Text = lastModel.largoPaq2.ToString ();
				item2_03.Text = lastModel.anchoPaq2.ToString ();
				item2_04.Text = lastModel.altoPaq2.ToString ();
				item2_05.Text = lastModel.pesoPaq2.ToString ();

				item2_01.IsEnabled = false;
				item2_02.IsEnabled = false;
				item2_03.IsEnabled = false;
				item2_04.IsEnabled = false;
				item2_05.IsEnabled = false;
			}

			if (EntryPaq3.Text != null && EntryPaq3.Text != "" && String.IsNullOrEmpty(item3_01.Text))
			{
				item3_01.Text = "1";
				lastModel.paquete3 = 1;
				item3_02.Text = lastModel.largoPaq3.ToString ();
				item3_03.Text = lastModel.anchoPaq3.ToString ();
				item3_04.Text = lastModel.altoPaq3.ToString ();
				item3_05.Text = lastModel.pesoPaq3.ToString ();

				item3_01.IsEnabled = false;
				item3_02.IsEnabled = false;
				item3_03.IsEnabled = false;
				item3_04.IsEnabled = false;
				item3_05.IsEnabled = false;
			}
			if (EntryPaq4.Text != null && EntryPaq4.Text != "" && String.IsNullOrEmpty(item4_01.Text))
			{
				item4_01.Text = "1";
				lastModel.paquete4 = 1;
				item4_02.Text = lastModel.largoPaq4.ToString ();
				item4_03.Text = lastModel.anchoPaq4.ToString ();
				item4_04.Text = lastModel.altoPaq4.ToString ();
				item4_05.Text = lastModel.pesoPaq4.ToString ();

				item4_01.IsEnabled = false;
				item4_02.IsEnabled = false;
				item4_03.IsEnabled = false;
				item4_04.IsEnabled = false;
				item4_05.IsEnabled = false;
			}

		}
	}
}
