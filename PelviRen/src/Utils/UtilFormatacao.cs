/*
 * String formatting helpers for bond-title captions, months, dates typed by the user, pt-BR
 * numbers and currency, CPF and phone masks, cents-based amounts, colors and query strings. Most
 * take pt-BR as a fixed culture instead of the current one. It also defines the IsIn extension
 * that UtilConexao uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PelviRen.Utils
{
  public static class UtilFormatacao
  {
    public static string RetirarCaracteresNaoNumericosParaTitulo(string valor)
    {
      if(!string.IsNullOrEmpty(valor))
      {
        // Keeps only digits. Six or more digits are cut to the last two with "20" in front, so "X
        // 150545" gives "2045", and shorter runs are returned unchanged.
        string ano = Regex.Replace(valor, @"[^0-9]", "");
        if (ano.Length >= 6)
        {
          string anoExtraido = ano.Remove(0, ano.Length - 2);
          ano = "20" + anoExtraido;
        }
        return ano;
      }
      return string.Empty;
    }

    public static string RetornaMesDoAnoAbreviado(int mes)
    {
      string mesAbreviado;

      switch (mes)
      {
        case 01:
          mesAbreviado = "JAN";
          break;
        case 02:
          mesAbreviado = "FEV";
          break;
        case 03:
          mesAbreviado = "MAR";
          break;
        case 04:
          mesAbreviado = "ABR";
          break;
        case 05:
          mesAbreviado = "MAIO";
          break;
        case 06:
          mesAbreviado = "JUN";
          break;
        case 07:
          mesAbreviado = "JUL";
          break;
        case 08:
          mesAbreviado = "AGO";
          break;
        case 09:
          mesAbreviado = "SET";
          break;
        case 10:
          mesAbreviado = "OUT";
          break;
        case 11:
          mesAbreviado = "NOV";
          break;
        case 12:
          mesAbreviado = "DEZ";
          break;
        default:
          // Any month outside 1 to 12 gives an empty string. Note that 5 maps to the four-letter
          // "MAIO".
          return mesAbreviado = string.Empty;
      }

      return mesAbreviado;
    }

    public static string RetirarCaracteresNaoNumericos(string valor)
    {
      if (!string.IsNullOrEmpty(valor))
        return Regex.Replace(valor, @"[^0-9]", "");

      return string.Empty;
    }

    public static string RetirarCaracteresNumericos(string valor)
    {
      if (!string.IsNullOrEmpty(valor))
      {
        // Removes digits and hyphens and splits on single spaces. "Aa Bb 2045" becomes
        // ["Aa","Bb",""], which has three pieces, so the result is "Aa Bb " with a trailing space.
        // Two or fewer pieces return only the first.
        string[] resultadoNomeTitulo = Regex.Replace(valor, @"[\d-]", "").Split(' ');
        if (resultadoNomeTitulo.Count() > 2)
        {
          string nomeTitulo = "";

          for (int i = 0; i < resultadoNomeTitulo.Count(); i++)
          {
            if (i <= 1)
              nomeTitulo += resultadoNomeTitulo[i] + " ";
          }
          return nomeTitulo;
        }
        else if (resultadoNomeTitulo.Count() <= 2)
        {
          return resultadoNomeTitulo[0];
        }
      }

      return string.Empty;
    }

    public static string AjustaLegendaTitulo(string valor)
    {
      if (valor is null)
        return string.Empty;

      // Keeps the pieces from the third one onward, which is the complement of
      // RetirarCaracteresNumericos. "Aa Bb Cc 2045" gives "Cc  ", while "Aa Bb 2045" leaves only
      // whitespace and so returns empty.
      string[] resultadoNomeTitulo = Regex.Replace(valor, @"[\d-]", "").Split(' ');

      if (resultadoNomeTitulo.Count() > 2)
      {
        string nomeTitulo = "";
        for (int i = 0; i < resultadoNomeTitulo.Count(); i++)
        {
          if (i > 1)
            nomeTitulo += resultadoNomeTitulo[i] + " ";
        }
        if (!string.IsNullOrWhiteSpace(nomeTitulo))
          return nomeTitulo;
        else
          return string.Empty;
      }
      else
        return string.Empty;
    }

    public static string ObterMesPorExtenso(int mes)
    {
      CultureInfo cultura = new CultureInfo("pt-BR");
      // mes must be 1 to 12, and other values throw. For example, 3 gives "março", which is
      // returned as "Março".
      string mesPorExtenso = cultura.DateTimeFormat.GetMonthName(mes).ToLower();
      return mesPorExtenso[0].ToString().ToUpper() + mesPorExtenso.Substring(1);
    }

    ///<summary>
    /// Formata uma string de data atribuindo '/' caso o usuário não digite
    ///</summary>
    public static string FormataData(string data)
    { 
      string dataFormatada = "";
      // Concatenating onto "" turns a null input into an empty string instead of throwing.
      dataFormatada += data;

      string dataSemBarra = dataFormatada.Replace("/", "");

      // Re-inserts slashes as the user types. "0503" gives "05/03", "05032024" gives "05/03/2024",
      // and two digits or fewer are returned as typed.
      if (dataSemBarra.Length > 2 && dataSemBarra.Length < 5)
      {
        dataFormatada = dataSemBarra.Insert(2, "/");
      }

      if(dataSemBarra.Length > 4)
      {
        dataFormatada = dataSemBarra.Insert(2, "/");
        dataFormatada = dataFormatada.Insert(5, "/");
      }

      if(dataFormatada.Length > 10)
      {
        // Caps the result at the 10 characters of "dd/MM/yyyy", dropping any extra digits.
        dataFormatada = dataFormatada.Remove(10);
      }
      
      return dataFormatada; 
    }

    public static string FormataNumeroComMoeda(double valor, int casas = 2)
    {
      // The "C" format with pt-BR, so 1234.5 gives "R$ 1.234,50".
      return valor.ToString("C" + casas, new CultureInfo("pt-BR"));

    }

    public static string FormataNumeroComMoedaDecimal(decimal valor, int casas = 2)
    {
      return valor.ToString("C" + casas, new CultureInfo("pt-BR"));
    }

    public static string FormataNumeroSemMoedaNullable(double? valor)
    {
      if (!valor.HasValue)
        return null;

      // A null input gives null, and 1234.5 gives "1.234,50".
      return String.Format(new CultureInfo("pt-BR"), "{0:N2}", valor);
    }

    public static string FormataNumeroSemMoeda(double valor)
    {
      return String.Format(new CultureInfo("pt-BR"), "{0:N2}", valor);
    }

    public static string FormataNumeroSemMoedaDecimal(decimal valor)
    {
      return String.Format(new CultureInfo("pt-BR"), "{0:N2}", valor);
    }

    public static string FormataNumeroSemMoedaUS(double valor)
    {
      // Uses en-US grouping, so 1234.5 gives "1,234.50".
      return String.Format(new CultureInfo("en-US"), "{0:N2}", valor);
    }

    public static string FormataNumeroComPercentual(double valor)
    {
      return String.Format(new CultureInfo("pt-BR"), "{0:N2}%", valor);
    }

    public static string FormataNumeroComPercentualSELIC(double valor)
    {
      return String.Format(new CultureInfo("pt-BR"), "{0:N3}%", valor);
    }

    public static string FormataNumeroComPercentualSomenteUmaCasa(double valor)
    {
      return String.Format(new CultureInfo("pt-BR"), "{0:N1}%", valor);
    }

    public static double StringDecimalToDouble(string valor)
    {
      if (valor is null)
        return 0;

      string valorFormatado = string.Empty;
      // The input is read as a count of cents. Separators are removed, the text is padded to three
      // digits and divided by 100. "1.234,56" gives 123456, which becomes 1234.56, and "5" gives
      // "005", which becomes 0.05.
      valorFormatado = valor.Replace(",", "").Replace(".", "");

      if (valorFormatado.Equals(""))
      {
        valorFormatado = "000";
      }

      valorFormatado = valorFormatado.PadLeft(3, '0');

      // Removes a single leading zero when it is not needed for the three-digit minimum, which
      // does not change the value.
      if (valorFormatado.Length > 3 && valorFormatado.Substring(0, 1).Equals("0"))
      {
        valorFormatado = valorFormatado.Substring(1, valorFormatado.Length - 1);
      }

      return Convert.ToDouble(valorFormatado) / 100;
    }

    public static decimal StringDecimalToDecimal(string valor)
    {
      if (valor is null)
        return 0;

      string valorFormatado = string.Empty;
      // Same cents rule as StringDecimalToDouble, using decimal arithmetic.
      valorFormatado = valor.Replace(",", "").Replace(".", "");

      if (valorFormatado.Equals(""))
      {
        valorFormatado = "000";
      }

      valorFormatado = valorFormatado.PadLeft(3, '0');

      if (valorFormatado.Length > 3 && valorFormatado.Substring(0, 1).Equals("0"))
      {
        valorFormatado = valorFormatado.Substring(1, valorFormatado.Length - 1);
      }

      return Convert.ToDecimal(valorFormatado) / 100;
    }

    public static string FormataCPF(string input)
    {
      if (input is null)
        return string.Empty;

      // Keeps digits and '*' mask characters, pads with spaces or cuts to 11, adds the
      // punctuation, then trims the unfilled tail. "12345678901" gives "123.456.789-01", and
      // "123456" gives "123.456".
      string cpf = Regex.Replace(input, @"[^0-9*]", "");

      cpf = cpf.PadRight(11);
      if (cpf.Length > 11)
        cpf = cpf.Remove(11);

      return cpf.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(' ', '.', '-');
    }

    public static string FormataCPFTelaBiometria(string input)
    {
      if (string.IsNullOrEmpty(input))
        return string.Empty;

      string cpf = FormataCPF(input);

      StringBuilder sb = new StringBuilder();
      // Needs the full 14-character formatted CPF, because Substring throws on shorter input.
      // "123.456.789-01" becomes "123." + "***.***" + "-01".
      sb.Append(cpf.Substring(0, 4));
      sb.Append("***.***");
      sb.Append(cpf.Substring(11, 3));

     return sb.ToString();
    }


    public static string FormataCelular(string numeroCelular)
    {
      string numeroFormatado = numeroCelular;
      if(!string.IsNullOrEmpty(numeroCelular))
      {
        string celular = RetirarCaracteresNaoNumericos(numeroCelular);
        // Chooses a mask by digit count, so "11987654321" gives "(11) 98765-4321". Any other
        // length returns the input unchanged, without stripping it.
        if(celular.Length == 11)
          numeroFormatado = string.Format("{0:(##) #####-####}", Convert.ToDouble(celular));
        else if(celular.Length == 10)
          numeroFormatado = string.Format("{0:(##) ####-####}", Convert.ToDouble(celular));
        else if (celular.Length == 9)
          numeroFormatado = string.Format("{0:#####-####}", Convert.ToDouble(celular));
        else if (celular.Length == 8)
          numeroFormatado = string.Format("{0:####-####}", Convert.ToDouble(celular));
      }
      return numeroFormatado;
    }

    public static double LongToDouble(long valor)
    {
        // Reads the long as cents, so 12345 gives 123.45.
        return StringDecimalToDouble(valor.ToString());
    }

    public static string GetColorHexString(string colorKey)
    {
      // The resource must be a Color. Its 0 to 1 components are scaled to 0 to 255 and written in
      // ARGB order, so opaque red gives "#FFFF0000".
      Color cor = (Color)Application.Current.Resources[colorKey];
      int r = (int)(cor.R * 255);
      int g = (int)(cor.G * 255);
      int b = (int)(cor.B * 255);
      int a = (int)(cor.A * 255);

      return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", a, r, g, b);
    }

    public static string ToQueryString(Dictionary<string, string> dicionario)
    {
      var sb = new StringBuilder();
      bool first = true;
      // The result always starts with "?". Entries with a null or empty value are skipped and keys
      // and values are escaped, so {a:"1", b:""} gives "?a=1" and an empty dictionary gives "?".
      sb.Append("?");

      foreach (var item in dicionario)
        if (!string.IsNullOrEmpty(item.Value))
        {
          if (!first)
            sb.Append("&");

          sb.AppendFormat("{0}={1}", Uri.EscapeDataString(item.Key), Uri.EscapeDataString(item.Value));
          first = false;
        }
      return sb.ToString();
    }

    public static bool IsIn<T>(this T source, params T[] values)
    {
        // Uses default equality for T, so for example access.IsIn(NetworkAccess.Internet) is a
        // membership test.
        return values.Contains(source);
    }

    public static string FormataNome(string nome)
    {
      // Capitalizes the first character and lowercases the rest, so "aBC" gives "Abc". An empty or
      // null name throws.
      nome = nome[0].ToString().ToUpper() + nome.Substring(1).ToLower();
      return nome;
    }
  }
}
