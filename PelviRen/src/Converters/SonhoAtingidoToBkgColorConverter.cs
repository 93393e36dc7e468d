using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// A reached goal gets the light blue background; the others stay white.
    /// </summary>
    public class SonhoAtingidoToBkgColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool atingido && atingido ? Color.FromHex("#E5EDF2") : Color.White; // CorSonhoAtingidoTransparente
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
