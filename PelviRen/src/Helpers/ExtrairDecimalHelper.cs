namespace PelviRen.Helpers
{
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;

	public class ExtrairDecimalHelper
	{
		/// <summary>
		/// Takes the first number in the text, using the current culture's separators. In pt-BR,
		/// "R$ 1.234,56" gives 1234.56. A group separator needs exactly three digits after it, so
		/// "1.23" gives 1. No match gives 0.
		/// </summary>
		public static decimal ExtrairDecimal(string entrada)
		{
			if (string.IsNullOrWhiteSpace(entrada))
			{
				return 0m;
			}

			// Usar as configurações de cultura do sistema para separador decimal e de milhar
			var cultura = CultureInfo.CurrentCulture;
			string separadorDecimal = cultura.NumberFormat.NumberDecimalSeparator;
			string separadorMilhar = cultura.NumberFormat.NumberGroupSeparator;

			// Expressão regular para capturar números com ou sem separador de milhar e decimal
			var padraoMilhar = string.IsNullOrEmpty(separadorMilhar) ? string.Empty : @"(?:[" + Regex.Escape(separadorMilhar) + @"]\d{3})*";
			var regex = new Regex(@"\d+" + padraoMilhar + @"([" + Regex.Escape(separadorDecimal) + @"]\d+)?");
			var correspondencia = regex.Match(entrada);

			if (correspondencia.Success)
			{
				string numeroEncontrado = correspondencia.Value;

				// Substituir o separador de milhar por uma string vazia para remover
				if (!string.IsNullOrEmpty(separadorMilhar))
				{
					numeroEncontrado = numeroEncontrado.Replace(separadorMilhar, "");
				}

				// Converter explicitamente para decimal com a cultura do sistema
				if (decimal.TryParse(numeroEncontrado, NumberStyles.Number, cultura, out decimal resultado))
				{
					return resultado;
				}
			}

			// Retornar 0 se nenhum número for encontrado ou houver falha na conversão
			return 0m;
		}

	}
}
