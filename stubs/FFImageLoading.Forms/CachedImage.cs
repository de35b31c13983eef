// Stand-in for FFImageLoading.Forms (not served here): an Image whose placeholders are only kept.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public enum LoadingPriority { Normal }
}

namespace FFImageLoading
{
    public static class ImageService { }
}
