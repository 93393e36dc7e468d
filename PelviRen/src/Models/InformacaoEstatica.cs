/*
 * Holds one piece of static text as a code and description read from JSON. The three constants
 * name specific entries by their code.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class InformacaoEstatica
    {
        public const string CD_INFORMACAO_REGRA_FORMACAO_SENHA = "APP_PASSWORD_RULE";
        public const string INFORMACAO_ENTENDA_EXTRATO_CONSOLIDADO = "APP_ENTENDA_EXTRATO_CONSOLIDADO";
        public const string INFORMACAO_ENTENDA_EXTRATO_ANALITICO = "APP_ENTENDA_EXTRATO_ANALITICO";

        [JsonProperty("cd")]
        public string Codigo { get; set; }

        [JsonProperty("desc")]
        public string Descricao { get; set; }
    }
}
