/*
 * Entry subclass with no added behaviour; its constructor only runs Entry's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dorvira
{
    class NoKeyboadEntryControl : Xamarin.Forms.Entry
    {
        public NoKeyboadEntryControl()
        {
        }
    }
}
