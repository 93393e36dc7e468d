/*
 * Builds response envelopes with an error list and a metadata dictionary, and a generic variant
 * that adds a data payload. Both collections are created on first add, so Erros stays null until
 * an error is added, and PossuiErros treats null and empty alike. The generic ResponseData and
 * ResponseError factories return either a data envelope or an envelope holding one error.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms.Internals;

    public class BaseB3OpenBankingResponse
    {
        [JsonProperty("errors")]
        public ICollection<ErroDetalhe> Erros { get; set; }

        /// <summary>
        /// Each overload builds an ErroDetalhe, whose constructor throws when the detail text is
        /// null or empty.
        /// </summary>
        public void AdicionarErro(string erro) => AdicionarErro(new ErroDetalhe(erro));
        public void AdicionarErro(string titulo, string erro) => AdicionarErro(new ErroDetalhe(titulo, erro));
        public void AdicionarErro(string codigo, string titulo, string erro) => AdicionarErro(new ErroDetalhe(codigo, titulo, erro));

        public void AdicionarErro(ErroDetalhe erro)
        {
            if (Erros == null)
                Erros = new List<ErroDetalhe>();

            Erros.Add(erro);
        }

        public void AdicionarErros(IEnumerable<ErroDetalhe> erros)
        {
            // A null sequence is ignored, and each item goes through AdicionarErro, so the list is
            // created if needed.
            if (erros != null)
                erros.ForEach(AdicionarErro);
        }

        public bool PossuiErros()
        {
            return Erros?.Any() ?? false;
        }

        #region Meta tags

        [JsonProperty("meta")]
        public Dictionary<string, string> Metas { get; set; }

        public void AdicionarMetaTag(string key, string value)
        {
            if (Metas == null)
            {
                Metas = new Dictionary<string, string>() { { key, value } };
                return;
            }

            // The first value for a key wins: a repeated key is dropped rather than overwriting
            // the value or throwing as Dictionary.Add would.
            if (Metas.ContainsKey(key))
            {
                return;
            }

            Metas.Add(key, value);
        }

        #endregion
    }

    public class BaseB3OpenBankingResponse<TResponse> : BaseB3OpenBankingResponse where TResponse : class
    {
        #region Propriedades

        [JsonProperty("data")]
        public TResponse Data { get; set; } = Activator.CreateInstance<TResponse>();

        #endregion

        #region Construtores

        public BaseB3OpenBankingResponse(TResponse data) : base()
        {
            Data = data;
        }

        public BaseB3OpenBankingResponse()
        {

        }
        #endregion

        #region Métodos

        /// <summary>
        /// Takes the same parameters as the base three-argument overload but returns the instance,
        /// so the call can be chained as in ResponseError.
        /// </summary>
        public BaseB3OpenBankingResponse<TResponse> AdicionarErro(string code, string title, string error)
        {
            if (Erros == null)
                Erros = new List<ErroDetalhe>();

            Erros.Add(new ErroDetalhe(code, title, error));
            return this;
        }

        #endregion

        #region Métodos estáticos

        public static BaseB3OpenBankingResponse<TResponse> ResponseData(TResponse data)
        {
            return new BaseB3OpenBankingResponse<TResponse>(data);
        }

        public static BaseB3OpenBankingResponse<TResponse> ResponseError(
            bool isException = false,
            string titulo = "Ops",
            string descricao = "Houve uma falha ao processar a sua solicitação. Por favor, tente novamente.")
        {
            // Code "-1" marks an exception and "1" an ordinary failure, and
            // ErroDetalhe.EhUmaFalhaFatal reports true only for "-1".
            return new BaseB3OpenBankingResponse<TResponse>().AdicionarErro(isException ? "-1" : "1", titulo, descricao);
        }

        #endregion
    }
}
