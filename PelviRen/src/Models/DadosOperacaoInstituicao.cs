using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Per-bank operation flags and blocking reasons for the investor.
    /// </summary>
    public class DadosOperacaoInstituicao
    {
        /// <summary>
        /// Retorna indicador que informa se a operação está habilitada, para ser executada. true significa que pode proceder com a operação e false caso contrário.
        /// </summary>
        [JsonProperty("invstmtSchgInd")]
        public bool HabilitadoAgendamentoInvestimento { get; set; }

        /// <summary>
        /// Retorna indicador que informa se a operação está habilitada, para ser executada. true significa que pode proceder com a operação e false caso contrário.
        /// </summary>
        [JsonProperty("redSchgInd")]
        public bool HabilitadoAgendamentoResgate { get; set; }

        /// <summary>
        /// Retorna indicador que informa se a operação está habilitada, para ser executada. true significa que pode proceder com a operação e false caso contrário.
        /// </summary>
        [JsonProperty("rinvstmtInd")]
        public bool HabilitadoReinvestimento { get; set; }


        /// <summary>
        /// Retorna indicador que informa se a operação está bloqueada, impedindo a sua execução. Ou seja, significa que não é possível prosseguir com a operação.
        /// </summary>
        [JsonProperty("invstmtInd")]
        public bool BloqueadoInvestimento { get; set; }

        /// <summary>
        /// Retorna descrição de bloqueio que informa os motivos para impossibilidade de executar operação
        /// </summary>
        [JsonProperty("invstmtBlckDesc")]
        public string DescricaoBloqueioInvestimento { get; set; }

        /// <summary>
        /// Retorna indicador que informa se a operação está bloqueada, impedindo a sua execução. Ou seja, significa que não é possível prosseguir com a operação.
        /// </summary>
        [JsonProperty("redInd")]
        public bool BloqueadoResgate { get; set; }

        /// <summary>
        /// Retorna descrição de bloqueio que informa os motivos para impossibilidade de executar operação
        /// </summary>
        [JsonProperty("redBlckDesc")]
        public string DescricaoBloqueioResgate { get; set; }

        /// <summary>
        /// Retorna código do cliente perante o Agente
        /// </summary>
        [JsonProperty("invstrCd")]
        public int CodigoCliente { get; set; }

        /// <summary>
        /// Retorna percentual de comissão cobrado pelo Agente
        /// </summary>
        [JsonProperty("ctdyFee")]
        public double TaxaAgente { get; set; }

        /// <summary>
        /// Retorna indicador que informa se o usuário é operador ou não.
        /// </summary>
        [JsonProperty("oprnInd")]
        public bool UsuarioEhOperador { get; set; }


        /// <summary>
        /// This has no JsonIgnore, so it will be written out whenever this object is serialized.
        /// </summary>
        public string TaxaAgenteFormatada
        {
            get
            {
                return UtilFormatacao.FormataNumeroComPercentual(TaxaAgente);
            }
        }
    }
}
