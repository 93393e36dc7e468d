using Newtonsoft.Json;

namespace PelviRen.Models.Servicos
{
    /// <summary>
    /// Same shape and keys as InvestorExpiredPasswordChangeRequest, kept as a separate type.
    /// </summary>
    public class InvestorPasswordResetRequest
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

    /// <summary>
    /// The only password response here with a payload: the registered Email.
    /// </summary>
    public class InvestorPasswordResetResponse : BaseB3Response
    {
        /// <summary>
        /// Email cadastrado do usuário
        /// </summary>
        [JsonProperty("Email")]
        public Email Email { get; set; }
    }
}
