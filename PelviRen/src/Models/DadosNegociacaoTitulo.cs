/*
 * Holds one trade's data for a title read from JSON (quantity, unit price, income-tax rate, fees,
 * gross amount and the nested Titulo) and exposes display strings built from those values. The
 * display getters are marked JsonIgnore, so they are never read from or written to JSON, and they
 * are recomputed on every read. Two of them read Titulo, so Titulo must be set before either is
 * used.
 */
using Newtonsoft.Json;
using System.Globalization;
using PelviRen.Utils;

namespace PelviRen.Models
{
    public class DadosNegociacaoTitulo
    {
        #region Propriedades
        [JsonProperty("bdQty")]
        public double Quantidade { get; set; }

        [JsonProperty("bdVal")]
        public double PrecoInvestido { get; set; }

        [JsonProperty("incmTaxAlqt")]
        public double AliquotaIR { get; set; }

        [JsonProperty("ctdyFee")]
        public double ValorTaxaB3 { get; set; }

        [JsonProperty("ptyFee")]
        public double ValorTaxaIF { get; set; }

        [JsonProperty("grssAmt")]
        public double ValorBruto { get; set; }

        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }
        #endregion

        #region GetSetTela
        [JsonIgnore]
        public string ValorBrutoFormatado
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorBruto, 2);
            }
        }

        [JsonIgnore]
        public string AliquotaIRFormatada
        {
            get
            {
                // A null indexer or the SELIC code picks the SELIC percent formatter, and any
                // other code uses the plain one. Titulo itself must not be null, since it is
                // dereferenced first.
                if (Titulo.IndexadorTitulo == null || Titulo.IndexadorTitulo.Codigo.Equals(Indexador.SELIC))
                {
                    return UtilFormatacao.FormataNumeroComPercentualSELIC(AliquotaIR);
                }
                else
                {
                    return UtilFormatacao.FormataNumeroComPercentual(AliquotaIR);
                }
            }
        }

        [JsonIgnore]
        public string ValorTaxaB3Formatada
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorTaxaB3, 2);
            }
        }

        [JsonIgnore]
        public string ValorTaxaIFFormatada
        {
            get
            {
                return UtilFormatacao.FormataNumeroComMoeda(ValorTaxaIF, 2);
            }
        }

        [JsonIgnore]
        public string QuantidadeFormatada
        {
            get
            {
                // The pt-BR "n" format gives two decimals with dot grouping and a comma decimal,
                // e.g. 1234.5 becomes "1.234,50".
                return string.Format(new CultureInfo("pt-BR"), "{0:n}", Quantidade);
            }
        }

        [JsonIgnore]
        public string TextoTaxaFormatada
        {
            get
            {
                // Puts the prefix text from Titulo before the rate from AliquotaIRFormatada, so
                // the same SELIC rule applies here.
                return Titulo.TextoPrefixoTaxa + AliquotaIRFormatada;
            }
        }
        #endregion
    }
}
