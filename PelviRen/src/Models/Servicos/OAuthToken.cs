/*
 * Base for deserialized OAuth tokens; expiry is computed from the local creation time plus
 * expires_in, so CreateAt must reflect when the token was received.
 */
using Newtonsoft.Json;
using System;

namespace PelviRen.Models.Servicos
{
    public abstract class OAuthToken
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// One second short: ExpiresIn 3600 expires at CreateAt plus 3599 s.
        /// </summary>
        [JsonProperty("expires")]
        public DateTime Expiration => CreateAt.AddSeconds(ExpiresIn - 1);

        [JsonIgnore]
        public bool IsExpired => DateTime.Now > Expiration;

        [JsonIgnore]
        public DateTime CreateAt { get; set; } = DateTime.Now;
    }
}
