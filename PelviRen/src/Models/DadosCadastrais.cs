/*
 * Registration data for the user: phone, email, name, SMS consent and account flags, plus display
 * strings derived from them on each read.
 */
using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class DadosCadastrais
    {
        //prefer_cellphone
        [JsonProperty("mobPhne")]
        public string Celular { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("nm")]
        public string Nome { get; set; }

        //enviar SMS
        [JsonProperty("smsNtfctnInd")]
        public bool AutorizacaoSMS { get; set; }
        [JsonProperty("phnePdgChngInd")]
        public bool CelularEmAlteracao { get; set; }
        [JsonProperty("oprlSts")]
        public bool Habilitado { get; set; }
        [JsonProperty("tradSts")]
        public bool Suspenso { get; set; }

        /// <summary>
        /// Yes/no labels in Portuguese. These labels and CelularFormatado have no JsonIgnore, so
        /// Json.NET also writes them when serializing.
        /// </summary>
        public string HabilitadoFormatado => (Habilitado ? $"Sim" : $"Não");
        public string SuspensoFormatado => (Suspenso ? $"Sim" : $"Não");
        public string CelularFormatado => UtilFormatacao.FormataCelular(Celular);
    }
}
