using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PelviRen.Converters
{
    /// <summary>
    /// Reads the dates of the back end ("yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss[.fff]" and the
    /// colon-free "yyyy-MM-ddTHHmm") and writes "yyyy-MM-ddTHH:mm:ss". Holds no state, so one
    /// instance can serve every serializer.
    /// </summary>
    public class TesouroDateTimeConverter : JsonConverter
    {
        private const string FormatoEscrita = "yyyy-MM-ddTHH:mm:ss";

        private static readonly string[] FormatosLeitura =
        {
            "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHHmm",
            "yyyy-MM-dd"
        };

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The reader has already turned ISO strings into dates.
            if (reader.Value is DateTime data)
                return data;

            if (reader.Value is DateTimeOffset dataComFuso)
                return dataComFuso.DateTime;

            var texto = reader.Value?.ToString();
            if (string.IsNullOrWhiteSpace(texto))
                return objectType == typeof(DateTime?) ? (object)null : default(DateTime);

            if (DateTime.TryParseExact(texto, FormatosLeitura, CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                return data;

            return DateTime.Parse(texto, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTime)value).ToString(FormatoEscrita, CultureInfo.InvariantCulture));
        }
    }
}
