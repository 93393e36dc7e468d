using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Background of the add/remove button of a bond offered for a goal (TituloParaSonho.Selecionado).
    /// </summary>
    public class TituloParaSonhoSelecionadoBkgColorButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selecionado && selecionado ? Color.FromHex("#CBE8BC") : Color.White; // CorBotaoSelecionado / CorBotaoSecundario
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
