using Xamarin.Forms;

namespace dorvira.Pantallas
{
	public partial class SolicitudGuia : ContentPage
	{
		private Label lblTipoGuia, lbl_ConRecoleccion, lbl_TipoEntrega, lbl_SucOrigen, lbl_SucDestino;
		private Label lbl_SubTotal, lbl_IVA, lbl_Total, lblTerminos;
		private StackLayout stlPricipal;
		private ListView lsvValores;
		private Image CheckTerminos;
		private Span link;
		private Button btnRegistrarGuia;
		private ContentView bgLayer;
		private Frame frameLayer;
		private ActivityIndicator overloadGuia;

		/// <summary>
		/// Builds the page in code; the card's four rows share the height 7:20:43:30 by star
		/// sizing.
		/// </summary>
		private void InitializeComponent()
		{
			Color captionColor = Color.FromRgb(11, 33, 97);
			Color accentColor = Color.FromRgb(199, 0, 42);

			StackLayout GridCell(int row, int column, bool isCaption, Label label)
			{
				var cell = new StackLayout
				{
					HorizontalOptions = isCaption ? LayoutOptions.Start : LayoutOptions.FillAndExpand,
					VerticalOptions = isCaption ? LayoutOptions.Start : LayoutOptions.FillAndExpand
				};
				Grid.SetRow(cell, row);
				Grid.SetColumn(cell, column);
				label.FontSize = 13;
				label.FontAttributes = FontAttributes.Bold;
				label.HorizontalTextAlignment = isCaption ? TextAlignment.End : TextAlignment.Start;
				cell.Children.Add(label);
				return cell;
			}

			Grid CaptionGrid()
			{
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				return grid;
			}

			Title = "Creación de Guía";
			ToolbarItems.Add(new ToolbarItem { Icon = "obnevia1.png" });

			// Header
			var headerRow = new StackLayout { BackgroundColor = Color.White };
			Grid.SetRow(headerRow, 0);
			var headerLine = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center
			};
			headerLine.Children.Add(new Label
			{
				Text = "Guía",
				TextColor = Color.DarkGoldenrod,
				FontSize = 26,
				FontFamily = "GS",
				HorizontalOptions = LayoutOptions.Center
			});
			headerRow.Children.Add(headerLine);

			// Waybill data
			var dataRow = new StackLayout { BackgroundColor = Color.White };
			Grid.SetRow(dataRow, 1);
			var dataStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			var dataGrid = CaptionGrid();

			lblTipoGuia = new Label { Text = "lbl_TipoGuia", TextColor = Color.Black };
			lbl_ConRecoleccion = new Label { Text = "Si", TextColor = Color.Black };
			lbl_TipoEntrega = new Label { Text = "Ocurre", TextColor = Color.Black };
			lbl_SucOrigen = new Label { Text = "Ocurre", TextColor = Color.Black };
			lbl_SucDestino = new Label { Text = "Ocurre", TextColor = Color.Black };

			dataGrid.Children.Add(GridCell(0, 0, true, new Label { Text = "Tipo de Guia:", TextColor = captionColor }));
			dataGrid.Children.Add(GridCell(0, 1, false, lblTipoGuia));
			dataGrid.Children.Add(GridCell(1, 0, true, new Label { Text = "Con Recolección:", TextColor = captionColor }));
			dataGrid.Children.Add(GridCell(1, 1, false, lbl_ConRecoleccion));
			dataGrid.Children.Add(GridCell(2, 0, true, new Label { Text = "Tipo Entrega:", TextColor = captionColor }));
			dataGrid.Children.Add(GridCell(2, 1, false, lbl_TipoEntrega));
			dataGrid.Children.Add(GridCell(3, 0, true, new Label { Text = "Suc. Origen:", TextColor = captionColor }));
			dataGrid.Children.Add(GridCell(3, 1, false, lbl_SucOrigen));
			dataGrid.Children.Add(GridCell(4, 0, true, new Label { Text = "Suc. Destino:", TextColor = captionColor }));
			dataGrid.Children.Add(GridCell(4, 1, false, lbl_SucDestino));

			dataStack.Children.Add(dataGrid);
			dataRow.Children.Add(dataStack);

			// Charges list
			var valuesRow = new StackLayout { BackgroundColor = Color.White };
			Grid.SetRow(valuesRow, 2);
			valuesRow.Children.Add(new StackLayout
			{
				HeightRequest = 3,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromRgb(138, 8, 8)
			});
			var valuesStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stlPricipal = new StackLayout
			{
				HeightRequest = 270,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromRgb(242, 242, 242)
			};
			lsvValores = new ListView
			{
				Margin = new Thickness(10, 0, 0, 0),
				BackgroundColor = Color.FromRgb(242, 244, 244)
			};
			lsvValores.ItemTemplate = CrearPlantillaMenu();
			stlPricipal.Children.Add(lsvValores);
			valuesStack.Children.Add(stlPricipal);
			valuesRow.Children.Add(valuesStack);

			// Totals, terms and payment
			var totalsRow = new StackLayout { BackgroundColor = Color.White };
			Grid.SetRow(totalsRow, 3);
			var totalsOuter = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			var scroll = new ScrollView();
			var totalsStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var totalsGrid = CaptionGrid();
			lbl_SubTotal = new Label { TextColor = Color.Black };
			lbl_IVA = new Label { TextColor = Color.Black };
			lbl_Total = new Label { TextColor = Color.Black };
			totalsGrid.Children.Add(GridCell(0, 0, true, new Label { Text = "SUBTOTAL:", TextColor = Color.Black }));
			totalsGrid.Children.Add(GridCell(0, 1, false, lbl_SubTotal));
			totalsGrid.Children.Add(GridCell(1, 0, true, new Label { Text = "IVA:", TextColor = Color.Black }));
			totalsGrid.Children.Add(GridCell(1, 1, false, lbl_IVA));
			totalsGrid.Children.Add(GridCell(2, 0, true, new Label { Text = "TOTAL:", TextColor = Color.Black }));
			totalsGrid.Children.Add(GridCell(2, 1, false, lbl_Total));
			totalsStack.Children.Add(totalsGrid);

			var adviceStack = new StackLayout
			{
				HeightRequest = 150,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			adviceStack.Children.Add(new Label
			{
				Text = "Recomendaciones de uso: Evite cerrar o dejar inconcluso alguno de los pasos, al finalizar exitosamente se le debera indicar y proporcionar sus folios de pago, folio de compra y su guia, Guardelos en un lugar seguro por si le hiciera falta en el futuro. Sigua siempre los pasos correctamente para concretar exitosamente. Verifique la dirección del sitio https://www.carrier.example y https://www.adquiramexico.com.mx. Utilice siempre una conexion segura.",
				TextColor = Color.Black,
				FontSize = 10,
				FontAttributes = FontAttributes.Bold,
				HorizontalTextAlignment = TextAlignment.Start
			});

			var termsStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(20, 0, 20, 0)
			};
			var checkStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 30,
				WidthRequest = 20
			};
			CheckTerminos = new Image
			{
				Source = "checkout.png",
				WidthRequest = 20,
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.End
			};
			checkStack.Children.Add(CheckTerminos);
			termsStack.Children.Add(checkStack);

			var termsTextStack = new StackLayout
			{
				WidthRequest = 300,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start
			};
			var termsText = new FormattedString();
			termsText.Spans.Add(new Span
			{
				Text = "Aceptar ",
				TextColor = Color.Black,
				FontSize = 13,
				FontAttributes = FontAttributes.Bold
			});
			link = new Span
			{
				Text = "términos y condiciones",
				TextColor = Color.Blue,
				TextDecorations = TextDecorations.Underline
			};
			termsText.Spans.Add(link);
			lblTerminos = new Label { FormattedText = termsText };
			termsTextStack.Children.Add(lblTerminos);
			termsStack.Children.Add(termsTextStack);
			adviceStack.Children.Add(termsStack);
			totalsStack.Children.Add(adviceStack);

			var buttonStack = new StackLayout
			{
				HeightRequest = 100,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			btnRegistrarGuia = new Button
			{
				BackgroundColor = Color.Gray,
				TextColor = Color.White,
				Text = "Pagar",
				CornerRadius = 10,
				WidthRequest = 110,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				IsVisible = true,
				IsEnabled = false,
				Image = "@drawable/ic_action_attach_money.png"
			};
			buttonStack.Children.Add(btnRegistrarGuia);
			totalsStack.Children.Add(buttonStack);

			scroll.Content = totalsStack;
			totalsOuter.Children.Add(scroll);
			totalsRow.Children.Add(totalsOuter);

			// Main card
			var mainGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White
			};
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(43, GridUnitType.Star) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
			mainGrid.Children.Add(headerRow);
			mainGrid.Children.Add(dataRow);
			mainGrid.Children.Add(valuesRow);
			mainGrid.Children.Add(totalsRow);

			var paddingStack = new StackLayout { Padding = new Thickness(7) };
			paddingStack.Children.Add(mainGrid);

			var contentGrid = new Grid();
			contentGrid.Children.Add(paddingStack);

			// Footer
			var footer = new AbsoluteLayout
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = accentColor,
				HeightRequest = 40,
				Padding = new Thickness(0, 3, 0, 2)
			};
			var footerGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
			AbsoluteLayout.SetLayoutBounds(footerGrid, new Rectangle(0, 1, 1, 40));
			AbsoluteLayout.SetLayoutFlags(footerGrid, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
			var logoStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRowSpan(logoStack, 2);
			Grid.SetColumnSpan(logoStack, 60);
			logoStack.Children.Add(new Image
			{
				Source = "logo2.png",
				WidthRequest = 150,
				HeightRequest = 16,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			});
			footerGrid.Children.Add(logoStack);
			footer.Children.Add(footerGrid);

			var pageStack = new StackLayout();
			pageStack.Children.Add(contentGrid);
			pageStack.Children.Add(footer);

			// Busy overlay
			bgLayer = new ContentView
			{
				BackgroundColor = Color.FromRgb(0, 0, 0),
				Opacity = 0.2
			};
			bgLayer.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

			frameLayer = new Frame
			{
				BackgroundColor = Color.FromRgb(255, 255, 255),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			frameLayer.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
			var busyStack = new StackLayout();
			overloadGuia = new ActivityIndicator
			{
				BackgroundColor = Color.Transparent,
				IsRunning = false,
				IsVisible = false,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Color = accentColor
			};
			busyStack.Children.Add(overloadGuia);
			busyStack.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Text = "Cargando...",
				TextColor = Color.FromRgb(0, 0, 0)
			});
			frameLayer.Content = busyStack;

			var root = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromRgb(57, 61, 66)
			};
			root.Children.Add(pageStack);
			root.Children.Add(bgLayer);
			root.Children.Add(frameLayer);

			Content = root;
		}
	}
}
