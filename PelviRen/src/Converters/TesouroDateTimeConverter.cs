using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PelviRen.Converters
{
    /// <summary>
    /// Datas do back end do DrataDex: escritas como "yyyy-MM-ddTHH:mm:ss" (sem fuso) e lidas nesse
    /// formato, com milissegundos, só a data ("yyyy-MM-dd") ou sem os dois-pontos da hora
    /// ("yyyy-MM-ddTHHmm"). Não guarda estado, então uma instância serve a vários serializadores.
    /// </summary>
    public class TesouroDateTimeConverter : JsonConverter
    {
        public const string FormatoEscrita = "yyyy-MM-ddTHH:mm:ss";

        private static readonly string[] FormatosLeitura =
        {
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm",
            "yyyy-MM-ddTHHmm",
            "yyyy-MM-dd"
        };

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        /// <summary>
        /// A null or empty value gives null for DateTime? and DateTime.MinValue for DateTime. Text
        /// in none of the formats throws JsonSerializationException.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The reader may already have turned an ISO text into a date.
            if (reader.Value is DateTime data)
            {
                return data;
            }

            var texto = reader.Value?.ToString();
            if (string.IsNullOrEmpty(texto))
            {
                return objectType == typeof(DateTime?) ? (object)null : DateTime.MinValue;
            }

            if (DateTime.TryParseExact(texto, FormatosLeitura, CultureInfo.InvariantCulture, DateTimeStyles.None, out data)
                || DateTime.TryParse(texto, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out data))
            {
                return data;
            }

            throw new JsonSerializationException($"Data em formato inesperado: {texto}");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue(((DateTime)value).ToString(FormatoEscrita, CultureInfo.InvariantCulture));
        }
    }
}
