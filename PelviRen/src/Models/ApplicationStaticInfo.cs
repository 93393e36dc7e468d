using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Classe que representa as informações do canal de contato de informações estáticas (edital, formas de pagamento, etc)
    /// </summary>
    public class ApplicationStaticInfo
    {
        [JsonProperty("cd")]
        public string Code { get; set; }

        [JsonProperty("desc")]
        public string Description { get; set; }

        public ApplicationStaticInfo()
        {

        }

        public ApplicationStaticInfo(string code, string description)
        {
            Code = code;
            Description = description;
        }

        /// <summary>
        /// Shows "code - description" only when both are present, e.g. "01 - Boleto"; otherwise the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Code) && !string.IsNullOrEmpty(Description))
            {
                return $"{Code} - {Description}";
            }

            return base.ToString();
        }
    }
}
