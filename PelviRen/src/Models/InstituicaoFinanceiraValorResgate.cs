using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Instituição Financeira es da lista do Valor do Resgate do investidor.
    /// </summary>
    public class InstituicaoFinanceiraValorResgate
    {
        /// <summary>
        /// Retorna a quantidade disponível para resgate na instituição selecionada.
        /// </summary>
        [JsonProperty("avlblBdsQty")]
        public double QuantidadeDisponivelResgateNaInstituicao { get; set; }

        /// <summary>
        /// Retorna o Valor bruto disponível para resgate na instituição selecionada.
        /// </summary>
        [JsonProperty("avlblBdsVal")]
        public double ValorBrutoDisponivelResgateNaInstituicao { get; set; }
    }
}
