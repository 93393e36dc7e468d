/*
 * Binding converter that negates a bool in both directions, so a two-way binding round-trips the
 * inverted value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    public class BooleanInvertConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, null included, counts as false and so yields true.
            return !(value is bool valor && valor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool valor && valor);
        }
    }
}
