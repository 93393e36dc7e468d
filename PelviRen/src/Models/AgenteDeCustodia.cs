using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// A custody agent, with the flags saying which kinds of scheduling it accepts.
    /// </summary>
    public class AgenteDeCustodia
    {
        /// <summary>
        /// Código do CNPJ do agente Custódia
        /// </summary>
        [JsonProperty("cnpjNumber")]
        public string Codigo { get; set; }
        /// <summary>
        /// Nome fantasia do agente Custódia
        /// </summary>
        [JsonProperty("custodyAgentName")]
        public string Nome { get; set; }
        /// <summary>
        /// Descrição do agente Custódia
        /// </summary>
        [JsonProperty("custodyAgentDescription")]
        public string Descricao { get; set; }
        /// <summary>
        /// CNPJ do agente Custódia
        /// </summary>
        [JsonProperty("custodyAgentCnpjNumber")]
        public string Cnpj { get; set; }
        /// <summary>
        /// Email do agente Custódia
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// Indica se o agente Custódia está ativo ou inativo
        /// </summary>
        [JsonProperty("activeIndicator")]
        public bool IndicadorAtivo { get; set; }
        /// <summary>
        /// Indica se o agente Custódia permite agendamento de investimento
        /// </summary>
        [JsonProperty("investmentSchedulingIndicator")]
        public bool IndicadorDeAgendamentoDeInvestimento { get; set; }

        /// <summary>
        /// Indica se o agente Custódia permite agendamento de resgate
        /// </summary>
        [JsonProperty("redemptionSchedulingIndicator")]
        public bool IndicadorDeAgendamentoDeResgate { get; set; }
        /// <summary>
        /// Indica se o agente Custódia permite agendamento de reinvestimento
        /// </summary>
        [JsonProperty("reinvestmentSchedulingIndicator")]
        public bool IndicadorDeAgendamentoDeReinvestimento { get; set; }
    }
}
