/*
 * Business status block holding a return code, an error description and a processing timestamp. A
 * default-constructed instance reports success because the code starts at "0".
 */
using Newtonsoft.Json;
using System;

namespace PelviRen.Models
{
    public class BizSts
    {
        public const string PROCESSAMENTO_OK = "0";
        public const string ERRO_PROCESSAMENTO_BACKEND = "-1";

        [JsonProperty("cd")]
        public string CodigoRetorno { get; set; } = "0";

        [JsonProperty("cmpvDesc")]
        public string DescricaoErro { get; set; }

        /// <summary>
        /// Set to local time when the object is built, and kept as is if the JSON has no "dtTm".
        /// </summary>
        [JsonProperty("dtTm")]
        public DateTime DataHoraProcessamento { get; set; } = DateTime.Now;

        public BizSts()
        {

        }

        public BizSts(string codigo, string descricao)
        {
            CodigoRetorno = codigo;
            DescricaoErro = descricao;
        }

        [JsonIgnore]
        public bool Sucesso { get { return PROCESSAMENTO_OK.Equals(CodigoRetorno); } }
    }
}
