/*
 * Holds the OAuth token call's JSON result, mapped onto properties through Newtonsoft.Json
 * attributes, and the string codes named for the possible values of StatusLogin.
 */
using Newtonsoft.Json;
using PelviRen.Models;

namespace PelviRen.Seguranca
{
    public class OauthTokenResponse
    {
        public const string STATUS_LOGIN_SUCESSO = "1";
        public const string STATUS_LOGIN_INFORMACOES_INVALIDAS = "2";
        public const string STATUS_LOGIN_SENHA_EXPIRADA = "3";
        public const string STATUS_LOGIN_ERRO_GERAL_VERIFICAR_TELEMETRIA = "5";
        public const string STATUS_LOGIN_ATUALIZAR_APP = "9";
        public const string STATUS_LOGIN_SISTEMA_INDISPONIVEL = "99";

        [JsonProperty("access_token")]
        public string TokenOauth { get; set; }
        [JsonProperty("usrNm")]
        public string NomeUsuario { get; set; }
        /// <summary>
        /// This property has no JsonProperty attribute, so Newtonsoft.Json binds it under the
        /// property's own name.
        /// </summary>
        public string StatusLogin { get; set; }
        [JsonProperty("token_type")]
        public string Tokey_Type { get; set; }
        [JsonProperty("expires_in")]
        public string Expires_In { get; set; }
    }
}
