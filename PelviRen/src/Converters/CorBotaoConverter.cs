/*
 * Maps a button kind to its background colour; the border and text colours come from sibling
 * converters that take the same EnumTipoBotao.
 */
using System;
using System.Globalization;
using PelviRen.Enums;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Background colour of a button for its EnumTipoBotao, as in the button styles of App.xaml.
    /// </summary>
    public class CorBotaoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-enum values, null included, fall back to PRIMARIO, which takes the default
            // branch with the dark green fill.
            switch (value is EnumTipoBotao tipo ? tipo : EnumTipoBotao.PRIMARIO)
            {
                case EnumTipoBotao.DESABILITADO: return Color.FromHex("#E8E8E8"); // CorBotaoDesabilitado
                case EnumTipoBotao.SECUNDARIO: return Color.White; // CorBotaoSecundario
                case EnumTipoBotao.SELECIONADO: return Color.FromHex("#CBE8BC"); // CorBotaoSelecionado
                // A warning button keeps a white fill; its red comes from the border and text
                // converters.
                case EnumTipoBotao.AVISO: return Color.White; // BotaoExcluir
                // Transparent, so the dark page shows through and only the white border marks the
                // button.
                case EnumTipoBotao.PRIMARIO_FUNDO_ESCURO: return Color.Transparent; // CorBotaoPrimarioFundoEscuro
                case EnumTipoBotao.SELECIONADO_FUNDO_ESCURO_SELECIONADO: return Color.FromHex("#237131"); // CorBotaoSelecionadoFundoEscuro
                default: return Color.FromHex("#237131"); // CorBotaoPrimario
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
