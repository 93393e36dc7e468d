/*
 * Turns a bool into a checkbox character for one-way bindings; there is no reverse path.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Converters
{
    /// <summary>
    /// Checkbox image for a bool: checked or empty box.
    /// </summary>
    public class BooleanToIconeCheckboxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-bool value shows the empty box.
            return value is bool marcado && marcado ? "☑" : "☐";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
