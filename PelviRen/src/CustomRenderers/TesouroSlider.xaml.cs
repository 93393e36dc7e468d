/*
 * Wraps a slider in a reusable view and exposes its position as a two-way bindable Value, which
 * defaults to 1.0. On each change, the handler copies the slider's value into a label and into
 * Value, then slides the label horizontally to follow the thumb.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.CustomRenderers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TesouroSlider : ContentView
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value), returnType: typeof(double), declaringType: typeof(TesouroSlider), defaultValue: 1.0, defaultBindingMode: BindingMode.TwoWay);

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        public TesouroSlider()
        {
            InitializeComponent();
        }

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                if (sender != null)
                {
                    lblText.Text = mySlider.Value.ToString();
                    Value = mySlider.Value;
                    // The x offset scales the value to the track width less 5 units, e.g. width
                    // 205, Maximum 10, value 5 gives 5 × 20 = 100. The 100 ms move is not awaited.
                    _ = lblText.TranslateTo(mySlider.Value * ((mySlider.Width - 5d) / mySlider.Maximum), 0, 100);
                }
            }
        }
    }
}
