using Xamarin.Forms;

namespace dorvira
{
    /// <summary>
    /// Label whose text the platform renderer shows as a link (phone number, address); it adds no
    /// behaviour of its own here.
    /// </summary>
    public class AwesomeHyperLinkLabel : Label
    {
    }
}
