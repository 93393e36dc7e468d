using System;
using System.Globalization;
using PelviRen.Enums;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Text colour of a button for its EnumTipoBotao, as in the button styles of App.xaml.
    /// </summary>
    public class CorTextoBotaoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value is EnumTipoBotao tipo ? tipo : EnumTipoBotao.PRIMARIO)
            {
                case EnumTipoBotao.DESABILITADO: return Color.FromHex("#A1A1A1"); // CorCinzaEscuro
                case EnumTipoBotao.SECUNDARIO: return Color.FromHex("#237131"); // CorBotaoPrimario
                case EnumTipoBotao.SELECIONADO: return Color.FromHex("#333333"); // CorTextoEscuro
                case EnumTipoBotao.AVISO: return Color.FromHex("#C64535"); // CorBotaoAviso
                default: return Color.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
