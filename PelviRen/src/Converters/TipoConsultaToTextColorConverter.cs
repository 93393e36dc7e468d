using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Text colour of a history tab: the tab whose code (ConverterParameter) is the selected one
    /// takes the link blue of its marker, the other grey.
    /// </summary>
    public class TipoConsultaToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter) ? Color.FromHex("#2B59C3") : Color.FromHex("#A0A5AF"); // CorAzulLink / CorCinzaTitulo
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
