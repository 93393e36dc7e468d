/*
 * Request and response for changing an expired password: the request pairs the user's document
 * ("Doc") with the investor ("IndvPrsn"), and the response adds nothing to BaseB3Response.
 */
using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    public class InvestorExpiredPasswordChangeRequest
    {
        /// <summary>
        /// Documento do usuário
        /// </summary>
        [JsonProperty("Doc")]
        public DocumentoUsuario DocumentoUsuario { get; set; }

        /// <summary>
        /// Usuário investidor
        /// </summary>
        [JsonProperty("IndvPrsn")]
        public Usuario Usuario { get; set; }
    }

    public class InvestorExpiredPasswordChangeResponse : BaseB3Response
    {
    }
}
