using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Result of a processing step; code "0" means success.
    /// </summary>
    public class ProcessingStatus
    {
        public ProcessingStatus()
        {
        }

        public ProcessingStatus(string statusCode)
        {
            // Description stays null; ToString then falls back to the type name unless the code is
            // "0".
            this.StatusCode = statusCode;
        }

        public ProcessingStatus(string statusCode, string statusDescription)
        {
            this.StatusCode = statusCode;
            this.StatusDescription = statusDescription;
        }

        public ProcessingStatus(Exception ex)
        {
            // An exception always maps to code "-1" with the exception message as its text.
            this.StatusCode = "-1";
            // ex must not be null, or reading Message throws.
            this.StatusDescription = ex.Message;
        }

        /// <summary>
        /// Informa o código do status do processamento
        /// </summary>
        /// <remarks>
        ///     0 Sucesso =
        ///     1 Nenhum registro encontrado
        ///     2 Limite de linhas excedido
        ///     62 Campos inválidos
        ///     63 Erro de Validação
        ///     99 Sistema indisponível
        /// </remarks>
        [JsonProperty("cd", Order = 1)]
        public string StatusCode { get; set; }

        /// <summary>
        /// Informa a descrição do erro quando o código é diferente de zero (0).
        /// </summary>
        [JsonProperty("cmpvDesc", Order = 2)]
        public string StatusDescription { get; set; }

        /// <summary>
        /// Data e hora da execução
        /// </summary>
        [JsonProperty("dtTm", Order = 3)]
        public DateTime? DateTimeExecution => 
            DateTime.ParseExact(System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("pt-br")), "dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("pt-br"));

        /// <summary>
        /// "0" gives a fixed success text; any other code gives "code - description", or the type
        /// name when the description is empty.
        /// </summary>
        public override string ToString()
        {
            // StatusCode must be non-null here, since Equals is called on it.
            return !StatusCode.Equals("0", StringComparison.InvariantCultureIgnoreCase) ?
                string.IsNullOrEmpty(StatusDescription) ? base.ToString() : $"{StatusCode} - {StatusDescription}" : "0 - Sucesso no processamento";
        }
    }
}
