using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Label whose size is given in XAML as a named size ("Small", "Medium", "Large", "Body") or a
    /// number through CustomFontSize.
    /// </summary>
    public class TesouroLabel : Label
    {
        public static readonly BindableProperty CustomFontSizeProperty = BindableProperty.Create(nameof(CustomFontSize), typeof(double), typeof(TesouroLabel), -1.0, propertyChanged: (bindable, oldValue, newValue) => ((TesouroLabel)bindable).FontSize = (double)newValue);

        [TypeConverter(typeof(FontSizeConverter))]
        public double CustomFontSize
        {
            get => (double)GetValue(CustomFontSizeProperty);
            set => SetValue(CustomFontSizeProperty, value);
        }
    }
}
