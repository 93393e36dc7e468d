using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Request for the value and fee calculation. Only codes and amounts are sent, wrapped in small
    /// objects so the JSON nests as Pty.cd, TrsrBdTradgList[].TrsrBd.cd and OprnTp.cd.
    /// </summary>
    public class OperationValueAndTaxCalculationRequest
    {
        /// <summary>
        /// Instituição financeira associada ao título
        /// </summary>
        [JsonProperty("Pty")]
        public OperationValueAndTaxCalculationRequestInstituicaoFinanceira InstituicaoFinanceira { get; set; }

        /// <summary>
        /// Lista de títulos necessários para cálculo de taxa e valor de operação
        /// </summary>
        [JsonProperty("TrsrBdTradgList")]
        public List<OperationValueAndTaxCalculationRequestTituloValorOperacao> ListaTituloValor { get; set; }

        /// <summary>
        /// Objeto que contém o codigo de tipo de operação relacionado a ação
        /// </summary>
        [JsonProperty("OprnTp")]
        public OperationValueAndTaxCalculationRequestTipoTransacao TipoTransacao { get; set; }
    }

    /// <summary>
    /// The int code is always serialized, so an unset code is sent as 0.
    /// </summary>
    public class OperationValueAndTaxCalculationRequestInstituicaoFinanceira
    {
        /// <summary>
        /// Código da instituição financeira
        /// </summary>
        [JsonProperty("cd")]
        public int CodigoInstituicao { get; set; }
    }

    /// <summary>
    /// ValorTotalBruto is a double, so an amount such as 0.1 is not held exactly in binary.
    /// </summary>
    public class OperationValueAndTaxCalculationRequestTituloValorOperacao
    {
        /// <summary>
        ///  Valor para o cálculo de operação
        /// </summary>
        [JsonProperty("grssAmt")]
        public double ValorTotalBruto { get; set; }

        /// <summary>
        /// Título utilizado no cálculo de taxa e valor de operação
        /// </summary>
        [JsonProperty("TrsrBd")]
        public OperationValueAndTaxCalculationRequestTitulo Titulo { get; set; }
    }

    public class OperationValueAndTaxCalculationRequestTitulo
    {
        /// <summary>
        /// Código do título
        /// </summary>
        [JsonProperty("cd")]
        public int CodigoTitulo { get; set; }
    }

    public class OperationValueAndTaxCalculationRequestTipoTransacao
    {
        /// <summary>
        /// Código do tipo de operação
        /// </summary>
        [JsonProperty("cd")]
        public int CodigoTipoTransacao { get; set; }
    }
}
