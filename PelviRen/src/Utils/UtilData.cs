/*
 * Compares, parses and formats dates held as text in "dd/MM/yyyy" form or as DateTime values. Most
 * string helpers go through DateStringToDateTime, which quietly turns unparseable text into
 * DateTime.MinValue instead of throwing.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelviRen.Utils
{
  public static class UtilData
  {
    public static bool IsData1MaiorData2(DateTime data1, DateTime data2)
    {
        // DateTime.Compare looks only at ticks and ignores Kind, so a UTC value and a local value
        // with the same clock time compare equal.
        return DateTime.Compare(data1, data2) > 0;
    }

    public static bool IsData1MaiorIgualData2(DateTime data1, DateTime data2)
    {
        return DateTime.Compare(data1, data2) >= 0;
    }

    public static bool IsData1MaiorIgualData2(string data1, string data2)
    {
        DateTime dtConvertida1 = DateStringToDateTime(data1);
        DateTime dtConvertida2 = DateStringToDateTime(data2);
        
        return DateTime.Compare(dtConvertida1, dtConvertida2) >= 0;
    }

    public static bool IsData1IgualData2(DateTime data1, DateTime data2)
    {
        return DateTime.Compare(data1, data2) == 0;
    }

    public static bool IsData1MenorData2(DateTime data1, DateTime data2)
    {
        return DateTime.Compare(data1, data2) < 0;
    }

    public static bool IsData1MenorIgualData2(DateTime data1, DateTime data2)
    {
        return DateTime.Compare(data1, data2) <= 0;
    }

    public static bool IsDate(string date)
    {
        DateTime dt;
        string format = "dd/MM/yyyy";
        // The match is exact, so day and month need two digits and a '/' separator. For example,
        // "5/3/2024" fails.
        return DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture,
                                   DateTimeStyles.None, out dt);
    }

    public static bool IsDateTime(string date, out DateTime dataConvertida)
    {
        string format = "dd/MM/yyyy HH:mm:ss";
        return DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture,
                                      DateTimeStyles.None, out dataConvertida);
    }

    public static DateTime DateStringToDateTime(string dateStr)
    {
        DateTime dt;
        // The TryParseExact result is ignored, so on failure dt stays DateTime.MinValue and
        // callers get year 1, and an invalid day such as 31 in February also gives year 1.
        DateTime.TryParseExact(dateStr, "dd/MM/yyyy", CultureInfo.InvariantCulture,
                                      DateTimeStyles.None, out dt);
        return dt;
    }

    public static double DiffDatas(string dataIni, string dataFin)
    {
      DateTime dataI = DateStringToDateTime(dataIni);
      // Both values are at midnight, so the result is a whole number of days, for example 10 from
      // day 1 to day 11. It is negative when the end date comes first.
      return (DateStringToDateTime(dataFin) - dataI).TotalDays;
    }

    public static string RemoveBarrasData(string data)
    {
      return data.Replace("/", "");
    }

    public static string DataHoraNowFormatadaParaLog()
    {
      // Uses local time, and the '/' in the format becomes the current culture's date separator.
      return "[" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "] ";
    }

    public static string FormataDataDDMMYYYYSeparadorBarra(string data)
    {
      if (string.IsNullOrEmpty(data))
        return "";
      
      // Without a provider, '/' is rendered with the current culture's date separator. The
      // DateTime? overloads below pass InvariantCulture and keep a literal '/'.
      return DateStringToDateTime(data).ToString("dd/MM/yyyy");
    }

    public static string FormataDataHoraDDMMYYYYHHMMSeparadorBarra(string data)
    {
      if (string.IsNullOrEmpty(data))
        return "";
      DateTime dataHora;
      // Tries a full date-time first and falls back to date only, which shows the time as 00:00.
      if (!IsDateTime(data, out dataHora))
        dataHora = DateStringToDateTime(data);
      return dataHora.ToString("dd/MM/yyyy | HH:mm");
    }

    public static string FormataDataYYYYMMMDDSeparadorHifen(string data)
    {
      if (string.IsNullOrEmpty(data))
        return "";
      return DateStringToDateTime(data).ToString("yyyy-MM-dd");
    }

    public static string FormataDataYYYYMMMDDTHHMMSeparadorHifen(DateTime data)
    {
       // 'T' is not a format specifier, so it is copied literally, and 14:30 appears as "T1430"
       // with no colon.
       return data.ToString("yyyy-MM-ddTHHmm");
    }

    public static string FormataDataDDMMYYYYSeparadorBarra(DateTime? data)
    {
      if (!data.HasValue)
        return "";
      return data?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    public static string FormataDataHoraDDMMYYYYHHMMSeparadorBarra(DateTime? data)
    {
      if (!data.HasValue)
        return "";
      return data?.ToString("dd/MM/yyyy | HH:mm", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Maps months 1 to 3 to the first quarter and so on, and any value outside 1 to 12 gives an
    /// empty string.
    /// </summary>
    public static string GetDescTrimestrePeloMes(int mes)
    {
      if (mes >= 1 && mes <= 3)
        return "primeiro";

      if (mes >= 4 && mes <= 6)
        return "segundo";

      if (mes >= 7 && mes <= 9)
        return "terceiro";

      if (mes >= 10 && mes <= 12)
        return "quarto";

      return "";
    }

    public static string ConverteDDMMYYYY_Para_MMYYYY(string data)
    {
      if (string.IsNullOrEmpty(data))
        return "";

      return DateStringToDateTime(data).ToString("MM/yyyy");
    }

  }
}
