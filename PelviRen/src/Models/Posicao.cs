using Newtonsoft.Json;
using PelviRen.Utils;

namespace PelviRen.Models
{
    /// <summary>
    /// Posição do investidor de um título específico.
    /// </summary>
    public class Posicao
    {
        /// <summary>
        /// Valor total investido.
        /// </summary>
        [JsonProperty("invstmtAmt")]
        public double TotalInvestido { get; set; }

        /// <summary>
        /// Valor alocado na carteira: investimento total inicial menos 
        /// resgates de títulos com o mesmo indexado.
        /// </summary>
        [JsonProperty("prtflCmpnPctg")]
        public double PercentualAlocadoNaCarteira { get; set; }

        /// <summary>
        /// Índexador do título.
        /// <remarks>
        /// Retorno será um dos seguintes: <br />
        /// INFLATION: IPC-A<br />
        /// FINANCIAL: Taxa Selic<br />
        /// PRE-FIXED: Pré-Fixado
        /// </remarks>
        /// </summary>
        [JsonProperty("FinIndxs")]
        public Indexador IndexadorTitulo { get; set; }

        /// <summary>
        /// Ignored by JSON, so the app sets this value itself; it feeds the currency text below.
        /// </summary>
        [JsonIgnore]
        public double Valor { get; set; }

        /// <summary>
        /// Nome indexador com valor do percentual alocado na carteira formatado.
        /// </summary>
        [JsonIgnore]
        public string NomeTituloValorAlocadoNaCarteiraFormatado =>
            IndexadorTitulo.Nome + ": " + UtilFormatacao.FormataNumeroComMoeda(Valor, 2);

        /// <summary>
        /// Nome indexador com valor do percentual alocado na carteira formatado.
        /// </summary>
        [JsonIgnore]
        public string NomeTituloPercentualAlocadoNaCarteiraFormatado =>
            IndexadorTitulo.Nome + ": " +
            UtilFormatacao.FormataNumeroComPercentualSomenteUmaCasa(PercentualAlocadoNaCarteira);
    }
}
