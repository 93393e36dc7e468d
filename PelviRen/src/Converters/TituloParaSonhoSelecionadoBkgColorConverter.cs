using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Background of the cell of a bond offered for a goal: light grey once it is chosen.
    /// </summary>
    public class TituloParaSonhoSelecionadoBkgColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selecionado && selecionado ? Color.FromHex("#F4F7F5") : Color.White; // CorCinzaFundo / CorBranca
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
