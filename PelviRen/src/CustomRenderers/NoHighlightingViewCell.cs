using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Cell that shows SelectedBackgroundColor, not the platform highlight, when tapped.
    /// </summary>
    public class NoHighlightingViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty = BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(NoHighlightingViewCell), Color.Default);

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }
    }
}
