// Stand-in for FFImageLoading.Forms (FFImageLoading.Forms.CachedImage), written from the app's XAML:
// an Image with Source, Aspect and DownsampleToViewSize. No cache: it shows its Source as an Image does.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }
    }
}
