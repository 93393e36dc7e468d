using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Visible when the bound code equals the ConverterParameter (the marker of the selected tab).
    /// </summary>
    public class BooleanToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
