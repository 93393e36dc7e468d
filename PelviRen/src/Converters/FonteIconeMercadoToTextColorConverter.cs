using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Colour of the market status mark from the icon glyph the view models set for
    /// Mercado.Situacao: "~" open, "|" suspended, "x" scheduling only, "^" (and anything else)
    /// closed.
    /// </summary>
    public class FonteIconeMercadoToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "~": return Color.FromHex("#237131"); // CorMercadoAberto
                case "|": return Color.FromHex("#FBB040"); // CorMercadoSuspenso
                case "x": return Color.FromHex("#FBB040"); // CorMercadoAgendamento
                default: return Color.FromHex("#CC0000"); // CorMercadoFechado
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
