/*
 * Picks a bond's text colour from its integer indexer code; the Indexador members used as case
 * labels must be compile-time constants.
 */
using System;
using System.Globalization;
using PelviRen.Models;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Text colour of a bond from its indexer code, with the colours of Titulo.CorTitulo.
    /// </summary>
    public class TipoTituloToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed value that is not an int, such as null or a long, is switched on as 0.
            switch (value is int codigo ? codigo : 0)
            {
                case Indexador.RENDAMAIS: return Color.FromHex("#A253A5"); // CorRendaMais
                case Indexador.SELIC: return Color.FromHex("#4B3F72"); // CorTituloSelic
                case Indexador.PREFIXADO: return Color.FromHex("#119DA4"); // CorTituloPrefixado
                // IGPM, IPCA and the all-inflation code share one colour.
                case Indexador.IGPM:
                case Indexador.IPCA:
                case Indexador.TODOS_INFLACAO: return Color.FromHex("#E4572E"); // CorTituloPosFixado
                // Unknown codes get the dark text colour.
                default: return Color.FromHex("#333333"); // CorTextoEscuro
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
