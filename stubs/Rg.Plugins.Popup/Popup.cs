// Stand-in for Rg.Plugins.Popup (not served here): popup pages kept on a stack that the host shows
// above the navigation; animations only hold the values the XAML gives them.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Interfaces
{
    public interface IPopupAnimation { }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : Interfaces.IPopupAnimation
    {
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public Interfaces.IPopupAnimation Animation { get; set; }

        /// <summary>
        /// Nothing here calls this, so a tap outside a popup has no effect, while in
        /// Rg.Plugins.Popup such a tap calls it and may close the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked() => true;

        /// <summary>The back button closes the popup unless a page keeps it.</summary>
        protected override bool OnBackButtonPressed() => false;
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new Stack();

        class Stack : IPopupNavigation
        {
            readonly List<PopupPage> pages = new List<PopupPage>();
            public IReadOnlyList<PopupPage> PopupStack => pages;

            /// <summary>
            /// The animate flag and the page's Animation are ignored and the page appears at once,
            /// while Rg.Plugins.Popup animates the push.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                pages.Add(page);
                page.Parent = Application.Current;
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (pages.Count == 0) return Task.CompletedTask;
                var page = pages[pages.Count - 1];
                pages.RemoveAt(pages.Count - 1);
                page.SendDisappearing();
                page.Parent = null;
                return Task.CompletedTask;
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (pages.Count > 0) await PopAsync(animate);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => Services.PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
            => Services.PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation navigation, bool animate = true)
            => Services.PopupNavigation.Instance.PopAllAsync(animate);
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup { }
}
