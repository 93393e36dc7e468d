using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Money entry: every edit keeps only the digits, reads them as cents into Value and rewrites
    /// the text formatted (typing "1234" gives Value 12.34 and the text "12,34"); zero leaves the
    /// field empty so the placeholder shows. Setting Value from code rewrites the text the same
    /// way.
    /// </summary>
    public class TesouroDecimalEntry : Entry
    {
        private static readonly CultureInfo CulturaBrasil = new CultureInfo("pt-BR");

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(decimal), typeof(TesouroDecimalEntry), 0m, BindingMode.TwoWay, propertyChanged: OnValueChanged);

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// False while the control (or a renderer) writes the text itself, so that write is not
        /// parsed again.
        /// </summary>
        public bool ShouldReactToTextChanges { get; set; } = true;

        public TesouroDecimalEntry()
        {
            TextChanged += OnTextChanged;
        }

        /// <summary>
        /// Formats an amount with the Brazilian separators and two decimals, without the currency
        /// sign: 1234.5 gives "1.234,50".
        /// </summary>
        public static string ConvertMoeda(decimal valor)
        {
            return valor.ToString("N2", CulturaBrasil);
        }

        /// <summary>
        /// Reads the digits of the text as cents: "R$ 1.234,56" and "123456" give 1234.56; no
        /// digits give 0.
        /// </summary>
        public static decimal DumbParse(string texto)
        {
            var digitos = new string((texto ?? string.Empty).Where(char.IsDigit).ToArray());

            return decimal.TryParse(digitos, NumberStyles.None, CultureInfo.InvariantCulture, out var centavos) ? centavos / 100 : 0m;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ShouldReactToTextChanges)
                return;

            var valor = DumbParse(e.NewTextValue);
            var texto = valor == 0 ? string.Empty : ConvertMoeda(valor);

            ShouldReactToTextChanges = false;

            Value = valor;
            if (e.NewTextValue != texto)
                Text = texto;

            ShouldReactToTextChanges = true;
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (TesouroDecimalEntry)bindable;

            if (!entry.ShouldReactToTextChanges)
                return;

            entry.ShouldReactToTextChanges = false;
            entry.Text = (decimal)newValue == 0 ? string.Empty : ConvertMoeda((decimal)newValue);
            entry.ShouldReactToTextChanges = true;
        }
    }
}
