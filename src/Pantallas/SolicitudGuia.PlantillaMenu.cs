/*
 * Builds the row template for a list of menu entries, where each item supplies UrlImagen,
 * NombreMenu, Estatus and Identificador through bindings. Every row is a ViewCell holding a
 * three-column grid with an icon, the name and status text, and a navigate button whose click goes
 * to AccederMenu_ListView_Clicked.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using Android.OS;

using Rg.Plugins.Popup.Pages;
using Newtonsoft.Json;
using Plugin.Connectivity;
using dorvira.Clases;

namespace dorvira.Pantallas
{
    public partial class SolicitudGuia : ContentPage
    {
        DataTemplate CrearPlantillaMenu()
        {
            // The factory lambda runs once per cell the list creates, so each row gets its own
            // controls and its own Clicked subscription.
            return new DataTemplate(() =>
            {
                Color fondo = Color.FromRgb(242, 244, 244);

                Grid grid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = fondo
                };
                // Star widths 2:6:2 split the row 20%/60%/20%; a 360-unit row gives columns of 72,
                // 216 and 72.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                StackLayout stlImagen = new StackLayout { VerticalOptions = LayoutOptions.Center };
                Grid.SetColumn(stlImagen, 0);
                Xamarin.Forms.Image imagen = new Xamarin.Forms.Image { WidthRequest = 25, HeightRequest = 25 };
                imagen.SetBinding(Xamarin.Forms.Image.SourceProperty, "UrlImagen");
                stlImagen.Children.Add(imagen);
                grid.Children.Add(stlImagen);

                StackLayout stlTexto = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 300
                };
                Grid.SetColumn(stlTexto, 1);
                Label lblNombreMenu = new Label { FontAttributes = FontAttributes.Bold };
                lblNombreMenu.SetBinding(Label.TextProperty, "NombreMenu");
                stlTexto.Children.Add(lblNombreMenu);
                Label lblEstatus = new Label { FontSize = 10 };
                lblEstatus.SetBinding(Label.TextProperty, "Estatus");
                stlTexto.Children.Add(lblEstatus);
                grid.Children.Add(stlTexto);

                StackLayout stlBoton = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stlBoton, 2);
                // The button uses the same background as the row so it blends into the grid
                // instead of showing a default button fill.
                Button btnAcceder = new Button
                {
                    Image = "ic_navigate_next.png",
                    WidthRequest = 25,
                    HeightRequest = 25,
                    BackgroundColor = fondo
                };
                // The item's Identificador is stored on the button, where the Clicked handler can
                // read it from the sender to tell which row was tapped.
                btnAcceder.SetBinding(Button.CommandParameterProperty, "Identificador");
                btnAcceder.Clicked += AccederMenu_ListView_Clicked;
                stlBoton.Children.Add(btnAcceder);
                grid.Children.Add(stlBoton);

                // The grid is wrapped in a ViewCell because a list's item template must produce a
                // Cell rather than a plain View.
                return new ViewCell { View = grid };
            });
        }
    }
}
