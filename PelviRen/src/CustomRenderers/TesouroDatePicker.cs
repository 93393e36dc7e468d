using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Date picker that shows PlaceHolder until a date is picked.
    /// </summary>
    public class TesouroDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(TesouroDatePicker), string.Empty);

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }
    }
}
