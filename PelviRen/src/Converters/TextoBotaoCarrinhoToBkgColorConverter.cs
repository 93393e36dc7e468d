using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Background of the cart button from its caption (Titulo.TextoBotaoCarrinho): "Remover" shows
    /// the selected style, "Adicionar"/"Selecionar" the primary one.
    /// </summary>
    public class TextoBotaoCarrinhoToBkgColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as string == "Remover" ? Color.FromHex("#CBE8BC") : Color.FromHex("#237131"); // CorBotaoSelecionado / CorBotaoPrimario
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
