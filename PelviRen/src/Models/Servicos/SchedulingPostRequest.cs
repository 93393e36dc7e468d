using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// The titles to buy are nested inside the institution object as Pty.TrsrBdTradgList, not at
    /// the top level as in the redemption request.
    /// </summary>
    public class SchedulingPostRequest
    {
        /// <summary>
        /// Detalhes da instituição financeira da execução do agendamento
        /// </summary>
        [JsonProperty("Pty")]
        public SchedulingRequestInstituicaoFinanceira InstituicaoFinanceira { get; set; }


        /// <summary>
        /// Detalhes do agendamento a ser registrado
        /// </summary>
        [JsonProperty("Schg")]
        public SchedulingRequestAgendamento Agendamento { get; set; }
    }

    public class SchedulingRequestInstituicaoFinanceira
    {
        /// <summary>
        /// Código da instituição financeira
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }

        /// <summary>
        /// Detalhes dos títulos de investimento a serem comprados por agendamento
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<SchedulingRequestTituloOperacao> ListaTitulosOperacaoAgendamento { get; set; }
    }

    /// <summary>
    /// Quantity and value are independent doubles and are always serialized; each is sent as 0 when
    /// unset.
    /// </summary>
    public class SchedulingRequestTituloOperacao
    {
        /// <summary>
        /// Quantidade total
        /// </summary>
        [JsonProperty("bdQty")]
        public double Quantidade { get; set; }

        /// <summary>
        /// Valor total
        /// </summary>
        [JsonProperty("grssAmt")]
        public double Valor { get; set; }

        /// <summary>
        /// Detalhes do título de investimento
        /// </summary>
        [JsonProperty("TrsrBd")]
        public SchedulingRequestTitulo Titulo { get; set; }
    }

    public class SchedulingRequestTitulo
    {
        /// <summary>
        /// Código do título de investimento
        /// </summary>
        [JsonProperty("cd")]
        public int Codigo { get; set; }
    }

    /// <summary>
    /// All codes are ints and always serialized, so 0 is sent for any code left unset. The start
    /// date and the duration detail are strings passed through as given.
    /// </summary>
    public class SchedulingRequestAgendamento
    {
        /// <summary>
        /// ID do Tipo de Agendamento: Resgate ou Aplicação
        /// </summary>
        [JsonProperty("tpCd")]
        public int CodigoTipo { get; set; }

        /// <summary>
        /// Código do Período de Tempo
        /// </summary>
        [JsonProperty("prdCd")]
        public int CodigoPeriodo { get; set; }

        /// <summary>
        /// Forma de pagamento (Débito em Conta ou Boleto)
        /// </summary>
        [JsonProperty("pmtMtdCd")]
        public int CodigoFormaPagamento { get; set; }

        /// <summary>
        /// Código que indica se é recorrente ou tem data de fim definida
        /// </summary>
        [JsonProperty("drtnTpCd")]
        public int CodigoDuracao { get; set; }

        /// <summary>
        /// Data da primeira operação
        /// </summary>
        [JsonProperty("startDt")]
        public string DataPrimeiraOperacao { get; set; }

        /// <summary>
        /// Detalhe da duração do agendamento
        /// </summary>
        [JsonProperty("itrnDtl")]
        public string DetalheDuracao { get; set; }

        /// <summary>
        /// Sent under mdltTpCd; like the other codes, it defaults to 0.
        /// </summary>
        [JsonProperty("mdltTpCd")]
        public int CodigoModalidade { get; set; }
    }
}
