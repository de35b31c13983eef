/*
 * Backs a Xamarin.Forms ContentView whose visual content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace dorvira.Pantallas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Overload : ContentView
    {
        public Overload()
        {
            // Builds the XAML-declared children, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
