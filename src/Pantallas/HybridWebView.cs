using System;
using Xamarin.Forms;

namespace dorvira.Pantallas
{
    /// <summary>
    /// Web view whose page can call back into the app: the platform renderer loads Uri and hands
    /// the data the page sends to InvokeAction, which runs the action the page registered.
    /// </summary>
    public class HybridWebView : View
    {
        Action<string> action;

        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView), default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void InvokeAction(string data)
        {
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
