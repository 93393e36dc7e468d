/*
 * Extends the OAuth token with the "id_token" string from the token response.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class GovBrOAuthToken : OAuthToken
    {
        [JsonProperty("id_token")]
        public string IdToken { get; set; }
    }
}
