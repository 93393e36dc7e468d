/*
 * Keeps long alert texts as string constants, so pages that show them share one wording.
 */
namespace PelviRen.Constantes
{
    /// <summary>
    /// Textos longos mostrados em alertas.
    /// </summary>
    public static class MensagensSistema
    {
        /// <summary>
        /// The doubled CRLF pairs make blank lines that set the three value definitions apart from
        /// the opening and closing notes.
        /// </summary>
        public const string MSG_TEXTO_INFO_EXTRATO_ANALITICO =
            "O extrato mostra cada aplicação feita no título, na data de posição escolhida.\r\n\r\n" +
            "Valor investido: quanto foi aplicado.\r\n" +
            "Valor bruto: quanto a aplicação vale hoje, antes de impostos e taxas.\r\n" +
            "Valor líquido: o valor bruto menos o Imposto de Renda, o IOF e as taxas de custódia e da instituição financeira, ou seja, quanto você receberia ao vender o título nessa data.\r\n\r\n" +
            "A rentabilidade é a contratada na compra; a alíquota do Imposto de Renda diminui com o tempo da aplicação.";
    }
}
