using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Colour of the SMS authorisation icon: green while an icon is shown, grey when there is none.
    /// </summary>
    public class FonteIconeAutorizacaoSmsToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? Color.FromHex("#A1A1A1") : Color.FromHex("#237131"); // CorCinzaEscuro / CorVerdeSelecionado
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
