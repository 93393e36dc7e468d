using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Screen-reader suffix of a selected option, in the form the pages use (", Selecionado").
    /// </summary>
    public class BooleanToSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selecionado && selecionado ? ", Selecionado" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
