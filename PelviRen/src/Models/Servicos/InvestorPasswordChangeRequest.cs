using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Unlike the expired-password request, only IndvPrsn is sent; there is no separate Doc object.
    /// </summary>
    public class InvestorPasswordChangeRequest
    {
        /// <summary>
        /// Documento e senha do usuário
        /// </summary>
        [JsonProperty("IndvPrsn")]
        public Usuario Usuario { get; set; }
    }

    public class InvestorPasswordChangeResponse : BaseB3Response
    {
    }
}
