using Newtonsoft.Json;
using System;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo do Orientador
    /// </summary>
    public class Orientador
    {
        /// <summary>
        /// Título vinculado ao sonho.
        /// </summary>
        [JsonProperty("TrsrBd")]
        public Titulo Titulo { get; set; }

        /// <summary>
        /// Se possui título associado
        /// </summary>
        [JsonProperty("assoctdTitleInd")]
        public bool PossuiTituloAssociado { get; set; }

        /// <summary>
        /// Forma de Recebimento do Cupom
        /// </summary>
        [JsonProperty("cpnPmt")]
        public string TipoPagamentoCupom { get; set; }

        /// <summary>
        /// Descrição do valor da propriedade cpnPmt
        /// </summary>
        public string DescricaoTipoPagamentoCupom
        {
            // Computed on every read from the raw code, so it follows later changes to
            // TipoPagamentoCupom.
            get { return ObtemTipoPagamentoCupom(this.TipoPagamentoCupom); }
        }

        /// <summary>
        /// Descrição com recurso de acessibilidade do valor da propriedade cpnPmt
        /// </summary>
        public string DescricaoTipoPagamentoCupomAcess
        {
            // Same text as DescricaoTipoPagamentoCupom, with a button suffix for the screen
            // reader.
            get { return ObtemTipoPagamentoCupomAcess(this.TipoPagamentoCupom); }
        }

        /// <summary>
        /// Retorna descrição de acordo com valor da propriedade PrazoInvestimento
        /// </summary>
        public string DescricaoPrazo
        {
            // A null Titulo or an unknown term code gives an empty string.
            get { return ObtemDescricaoPrazo(this.Titulo); }
        }

        /// <summary>
        /// Retorna descrição com recurso de acessibilidade de acordo com valor da propriedade
        /// PrazoInvestimento
        /// </summary>
        public string DescricaoPrazoAcess
        {
            // Accessibility form of DescricaoPrazo; a null Titulo still gives an empty string.
            get { return ObtemDescricaoPrazoAcess(this.Titulo); }
        }

        /// <summary>
        /// Retorna descrição de acordo com o valor da propriedade PerfilInvestidor
        /// </summary>
        public string DescricaoRemuneracao
        {
            // The remuneration text comes from Titulo.PerfilInvestidor, not from a separate
            // remuneration field.
            get { return ObtemDescricaoRemuneracao(this.Titulo); }
        }

        /// <summary>
        /// Retorna descrição com recurso de acessibilidade de acordo com o valor da propriedade
        /// PerfilInvestidor
        /// </summary>
        public string DescricaoRemuneracaoAcess
        {
            // Accessibility form of DescricaoRemuneracao, with the same empty result for null or
            // unknown input.
            get { return ObtemDescricaoRemuneracaoAcess(this.Titulo); }
        }

        /// <summary>
        /// Retorna a descrição em conformidade com o valor passado.
        /// </summary>
        /// <param name="TipoPagamentoCupom">Valor que informa a descrição a ser retornada.</param>
        /// <returns></returns>
        public static string ObtemTipoPagamentoCupom(String TipoPagamentoCupom)
        {
            // Matching is exact and case-sensitive; null or any other value falls to the default.
            switch (TipoPagamentoCupom)
            {
                case "semCupom":
                    // "semCupom" means no coupon, so everything is paid at maturity.
                    return "Toda no vencimento";
                case "comCupom":
                    // "comCupom" means coupons are paid every six months.
                    return "Semestralmente";
                default:
                    // Unknown codes give an empty string, never null, so bindings show nothing.
                    return String.Empty;
            }
        }

        /// <summary>
        /// Retorna a descrição com recurso de acessibilidade em conformidade
        /// com o valor passado.
        /// </summary>
        /// <param name="TipoPagamentoCupom">
        /// Valor que informa a descrição a ser retornada.
        /// </param>
        /// <returns>Descrição com recurso de acessibilidade</returns>
        public static string ObtemTipoPagamentoCupomAcess(String TipoPagamentoCupom)
        {
            // Codes must match ObtemTipoPagamentoCupom so the visual and spoken texts stay in
            // step.
            switch (TipoPagamentoCupom)
            {
                case "semCupom":
                    // The ", Botão" suffix tells the screen reader the item is a button.
                    return "Toda no vencimento" + ", " + "Botão";
                case "comCupom":
                    return "Semestralmente" + ", " + "Botão";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Retorna a descrição em conformidade com o valor passado na propriedade Prazo
        /// </summary>
        /// <param name="Titulo">Título com a informação</param>
        /// <returns>Descrição em conformidade com o valor passado</returns>
        public static string ObtemDescricaoPrazo(Titulo Titulo)
        {
            // Guards against a null Titulo; the switch reads its PrazoInvestimento.
            if (Titulo != null)
            {
                // Term codes C, M, L and N; any other code, or null, falls through to an empty
                // string.
                switch (Titulo.PrazoInvestimento)
                {
                    case "C":
                        return "Para necessidades eventuais";
                    case "M":
                        return "Entre 3 a 9 anos";
                    case "L":
                        return "10 anos ou mais";
                    case "N":
                        return "Não sei";
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Retorna a descrição com recurso de acessibilidade em conformidade com o valor passado
        /// na propriedade Prazo
        /// </summary>
        /// <param name="Titulo">Título com a informação</param>
        /// <returns>Descrição em conformidade com o valor passado</returns>
        public static string ObtemDescricaoPrazoAcess(Titulo Titulo)
        {
            if (Titulo != null)
            {
                // The same four codes as ObtemDescricaoPrazo, each with the button suffix added.
                switch (Titulo.PrazoInvestimento)
                {
                    case "C":
                        return "Para necessidades eventuais" + ", " + "Botão";
                    case "M":
                        return "Entre 3 a 9 anos" + ", " + "Botão";
                    case "L":
                        return "10 anos ou mais" + ", " + "Botão";
                    case "N":
                        return "Não sei" + ", " + "Botão";
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Retorna a descrição em conformidade com o valor passado na propriedade Remuneracao
        /// </summary>
        /// <param name="Titulo">Título com as informações</param>
        /// <returns>Descrição em conformidade com o valor passado</returns>
        public static string ObtemDescricaoRemuneracao(Titulo Titulo)
        {
            if (Titulo != null)
            {
                // Only PRF and POF have text; other profiles give an empty string.
                switch (Titulo.PerfilInvestidor)
                {
                    case "PRF":
                        return "Saber quanto vou ganhar";
                    case "POF":
                        return "Preservar poder de compra";
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Retorna a descrição com recurso de acessibilidade em conformidade com
        /// o valor passado na propriedade Remuneracao
        /// </summary>
        /// <param name="Titulo">Título com as informações</param>
        /// <returns>Descrição em conformidade com o valor passado</returns>
        public static string ObtemDescricaoRemuneracaoAcess(Titulo Titulo)
        {
            if (Titulo != null)
            {
                // The same profile codes as ObtemDescricaoRemuneracao, with the button suffix for
                // accessibility.
                switch (Titulo.PerfilInvestidor)
                {
                    case "PRF":
                        return "Saber quanto vou ganhar" + ", " + "Botão";
                    case "POF":
                        return "Preservar poder de compra" + ", " + "Botão";
                }
            }

            return String.Empty;
        }
    }
}
