using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Caption of the add/remove button of a bond: a selected bond can be removed, any other
    /// added (the same words as Titulo.TextoBotaoCarrinho).
    /// </summary>
    public class BooleanToColorButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selecionado && selecionado ? "Remover" : "Adicionar";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
