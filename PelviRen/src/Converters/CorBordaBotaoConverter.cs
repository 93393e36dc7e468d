/*
 * Maps a button kind to its border colour; it works alongside the background and text converters
 * that take the same EnumTipoBotao.
 */
using System;
using System.Globalization;
using PelviRen.Enums;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Border colour of a button for its EnumTipoBotao, as in the button styles of App.xaml.
    /// </summary>
    public class CorBordaBotaoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an EnumTipoBotao, null included, is treated as PRIMARIO. That
            // kind, like SECUNDARIO, falls to the default light green border.
            switch (value is EnumTipoBotao tipo ? tipo : EnumTipoBotao.PRIMARIO)
            {
                case EnumTipoBotao.DESABILITADO: return Color.FromHex("#E8E8E8"); // CorBotaoDesabilitado
                case EnumTipoBotao.SELECIONADO: return Color.FromHex("#53B324"); // CorBotaoVerde
                case EnumTipoBotao.AVISO: return Color.FromHex("#C64535"); // CorBotaoAviso
                // White border for a primary button on a dark background, whose fill is
                // transparent in CorBotaoConverter.
                case EnumTipoBotao.PRIMARIO_FUNDO_ESCURO: return Color.White;
                case EnumTipoBotao.SELECIONADO_FUNDO_ESCURO_SELECIONADO: return Color.FromHex("#237131"); // CorBotaoSelecionadoFundoEscuro
                default: return Color.FromHex("#CBE8BC"); // CorBotaoSelecionado
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
