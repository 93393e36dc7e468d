/*
 * Describes a financial institution read from JSON: its code, name, the usePgTsrInd flag, and
 * nested position and operation data, which stay null when their keys are missing.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class InstituicaoFinanceira
    {
        [JsonProperty("cd")]
        public int Codigo { get; set; }

        [JsonProperty("nm")]
        public string Nome { get; set; }

        [JsonProperty("usePgTsrInd")]
        public bool IndPagTesouro { get; set; }

        [JsonProperty("InvstrCnsltdPos")]
        public InstituicaoFinanceiraValorResgate InstituicaoFinanceiraValorResgate { get; set; }

        [JsonProperty("invstrOprn")]
        public DadosOperacaoInstituicao DadosOperacaoInstituicao { get; set; }
    }
}
