using System;
using Newtonsoft.Json;
using PelviRen.Enums;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// A scheduled purchase, redemption or reinvestment as received from the server.
    /// </summary>
    public class Agendamento
    {
        /// <summary>
        /// Código do agendamento (Compra, Resgate, Reinvestimento)
        /// </summary>
        [JsonProperty("tpCd")]
        public int CodigoTipo { get; set; }
        /// <summary>
        /// Descrição do tipo de agendamento
        /// </summary>
        [JsonProperty("tpDesc")]
        public string DescricaoTipoAgendamento { get; set; }
        /// <summary>
        /// Periodo do agendamento
        /// </summary>

        [JsonProperty("prdDesc")]
        public string DescricaoPeriodoAgendamento { get; set; }

        /// <summary>
        /// Forma de pagamento - débito em conta corrente
        /// </summary>
        [JsonProperty("pmtMtdDesc")]
        public string DescicaoFormaPagamento { get; set; }

        /// <summary>
        /// Modalidade operacional do agendamento - Exemplo: DrataDex
        /// </summary>
        [JsonProperty("mdltTpDesc")]
        public string DescricaoModalidade { get; set; }

        /// <summary>
        /// Recorrência do agendamento - Exemplo: diário, semanal, mensal
        /// </summary>
        [JsonProperty("drtnTpDesc")]
        public string DescricaoDuracaoAgendamento { get; set; }

        // Código da recorrência do agenmento.
        [JsonProperty("drtnTpCd")]
        public int CodigoDuracaoAgendamento { get; set; }

        // Detalhe da recorrência do agenamento.
        [JsonProperty("itrnDtl")]
        public string DetalheDuracaoAgendamento { get; set; }
      

        /// <summary>
        /// Data de agendamento do aporte
        /// </summary>
        [JsonProperty("schgDt")]
        public DateTime DataAgendamento { get; set; }

        /// <summary>
        /// Data da primeira operação do agendamento
        /// </summary>
        [JsonProperty("startDt")]
        public DateTime DataPrimeiraOperacao { get; set; }

        /// <summary>
        /// Situação do protocolo : Pendente, Realizada, Cancelado
        /// </summary>
        [JsonProperty("prtcolSts")]
        public string SituacaoProtocolo { get; set; }

        [JsonProperty("Prtcol")]
        public Operacao Protocolo { get; set; }

        [JsonProperty("Pty")]
        public InstituicaoFinanceira InstituicaoFinanceira { get; set; }

        [JsonIgnore]
        public string DataAgendamentoFormatada => UtilData.FormataDataDDMMYYYYSeparadorBarra(DataAgendamento);

        [JsonIgnore]
        public string DataPrimeiraOperacaoFormatada => UtilData.FormataDataDDMMYYYYSeparadorBarra(DataPrimeiraOperacao);

        [JsonIgnore]
        public string LabelDataTipoFormatada => GetDataTipoFormatada(CodigoTipo);

        /// <summary>
        /// Type 1 gives "Início em:", 3 "Data reinvestimento:", 2 "Data do resgate:"; any other
        /// code gives an empty label.
        /// </summary>
        public string GetDataTipoFormatada(int codigoTipo)
        {
            var label = "Data do ";

            switch (codigoTipo)
            {
                case (int)EnumTipoAgendamento.INVESTIMENTO:
                    return $"Início em:";
                case (int)EnumTipoAgendamento.REINVESTIMENTO: // reinvestimento
                    return $"Data reinvestimento:";
                case (int)EnumTipoAgendamento.RESGATE: // resgate
                    return $"{label}resgate:";
            }

            return "";
        }

        /// <summary>
        /// Recurrence codes 2 and 7 treat the detail as a date, and 4 and 5 as an amount; any other
        /// code shows the detail text unchanged.
        /// </summary>
        public string GetDuracaoAgendamentoFormatada()
        {
            switch (CodigoDuracaoAgendamento)
            {
                case 2: // ÚNICO
                case 7: // REPETIR TODOS OS ANOS
                    // DateTime.Parse throws if the detail is null or not a date.
                    return $"{DescricaoDuracaoAgendamento} {UtilData.FormataDataDDMMYYYYSeparadorBarra(DateTime.Parse(DetalheDuracaoAgendamento))}";

                case 4:
                    return $"{DescricaoDuracaoAgendamento} {UtilFormatacao.FormataNumeroComMoeda(Convert.ToDouble(DetalheDuracaoAgendamento.Replace(".", ",")))}";

                case 5:
                    return $"{DescricaoDuracaoAgendamento} {UtilFormatacao.FormataNumeroComMoeda(Convert.ToDouble(DetalheDuracaoAgendamento.Replace(".", ",")))}";

                default:
                    return $"{DescricaoDuracaoAgendamento} {DetalheDuracaoAgendamento}".Trim();
            }
        }
    }
}
