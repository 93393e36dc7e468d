/*
 * Shapes an investment order: the financial institution by code, and a list of bond trades, each
 * with unit price, quantity, gross amount and the bond's code and annual rate. Every field maps to
 * a short JSON key.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class InvestmentRequest
    {
        [JsonProperty("Pty")]
        public InvestmentRequestInstituicaoFinanceira InstituicaoFinanceira { get; set; }

        [JsonProperty("TrsrBdTradgList")]
        public List<InvestmentRequestTituloInvestimento> ListaTituloInvestimento { get; set; }
    }

    public class InvestmentRequestInstituicaoFinanceira
    {
        [JsonProperty("cd")]
        public int Codigo { get; set; }
    }

    public class InvestmentRequestTituloInvestimento
    {
        [JsonProperty("bdVal")]
        public double PrecoUnitario { get; set; }

        [JsonProperty("bdQty")]
        public double QuantidadeInvestimento { get; set; }

        /// <summary>
        /// The gross amount is sent as its own field, and nothing in this file derives it from
        /// price and quantity.
        /// </summary>
        [JsonProperty("grssAmt")]
        public double ValorInvestimento { get; set; }

        [JsonProperty("TrsrBd")]
        public InvestmentRequestTitulo Titulo { get; set; }
    }

    public class InvestmentRequestTitulo
    {
        [JsonProperty("cd")]
        public int Codigo { get; set; }

        [JsonProperty("anulInvstmtRate")]
        public double TaxaInvestimentoAnual { get; set; }
    }
}
