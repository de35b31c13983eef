/*
 * Builds the cell template for a list of invoice line items. Each cell is a grey vertical stack of
 * five rows, and each row pairs a bold fixed-width caption with a value label bound to one
 * property of the bound item. CrearPlantillaConceptos builds the template and calls CrearFila for
 * every row.
 */
using dorvira.Clases;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Refacturacion : ContentPage
    {
		private bool isbuscar = false;

        public Refacturacion (bool validar)
        {
            InitializeComponent();
        }

        private DataTemplate CrearPlantillaConceptos()
        {
            // The factory lambda runs for each cell the list creates, so each cell gets its own
            // fresh labels rather than sharing views.
            return new DataTemplate(() =>
            {
                var contenedor = new StackLayout
                {
                    BackgroundColor = Color.FromHex("#F2F2F2"),
                    Orientation = StackOrientation.Vertical
                };

                // Only the quantity value uses the red accent; the other four values use grey.
                contenedor.Children.Add(CrearFila("Cant.:", "cantidad", Color.FromHex("#C7002A")));
                contenedor.Children.Add(CrearFila("U. Medida:", "medida", Color.FromHex("#848484")));
                contenedor.Children.Add(CrearFila("Descripción:", "descripcion", Color.FromHex("#848484")));
                contenedor.Children.Add(CrearFila("P. Unitario:", "unitario", Color.FromHex("#848484")));
                contenedor.Children.Add(CrearFila("Importe:", "importe", Color.FromHex("#848484")));

                return new ViewCell { View = contenedor };
            });
        }

        private static StackLayout CrearFila(string titulo, string campo, Color colorValor)
        {
            // The fixed 80-unit caption width keeps the values lined up in one column across all
            // five rows.
            var etiqueta = new Label
            {
                Text = titulo,
                TextColor = Color.FromHex("#08298A"),
                FontAttributes = FontAttributes.Bold,
                WidthRequest = 80
            };

            var valor = new Label { TextColor = colorValor };
            // The binding path resolves against the cell's BindingContext, so "importe" reads that
            // item's importe property.
            valor.SetBinding(Label.TextProperty, campo);

            var fila = new StackLayout { Orientation = StackOrientation.Horizontal };
            fila.Children.Add(etiqueta);
            fila.Children.Add(valor);
            return fila;
        }

    }
}
