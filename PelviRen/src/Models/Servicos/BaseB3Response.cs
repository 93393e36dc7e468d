namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// BizSts starts with return code "0", so a response with no BizSts in the JSON keeps the
    /// default code.
    /// </summary>
    public class BaseB3Response
    {
        [JsonProperty("BizSts")]
        public BizSts BizSts { get; set; } = new BizSts { CodigoRetorno = "0" };

        /// <summary>
        /// Preenchido apenas quando <see cref="SucessoChamadaHTTP"/> for false.
        /// </summary>
        public string DescricaoErroChamadaHTTP { get; set; }

        /// <summary>
        /// Preenchido apenas quando <see cref="SucessoChamadaHTTP"/> for false.
        /// </summary>
        public Exception Excecao { get; set; }

        /// <summary>
        /// Dica:
        /// Para verificar se o web service respondeu com sucesso, devem-se realizar as duas verificações a seguir:
        /// -> SucessoChamadaHTTP == true;
        /// -> BizSts == null || BizSts.CodigoRetorno == "0";
        /// </summary>
        public bool SucessoChamadaHTTP { get; set; } = true;
    }

    /// <summary>
    /// Data starts as a new instance, so TResponse needs a public parameterless constructor.
    /// </summary>
    public class BaseB3Response<TResponse> : BaseB3Response where TResponse : class
    {
        [JsonProperty("data")]
        public TResponse Data { get; set; } = Activator.CreateInstance<TResponse>();
    }
}
