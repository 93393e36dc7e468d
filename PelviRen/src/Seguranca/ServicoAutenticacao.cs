/*
 * Performs OAuth login and logout against the configured token and revoke endpoints through the
 * legacy HTTP connection. Login posts a password grant with the CPF, the password, the client
 * credentials and a client certificate. On success it stores the returned token in the session;
 * otherwise it maps the failure to a StatusLogin code. Logout revokes the current session token
 * and ends the local session whether or not the server accepts the revocation.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Servicos;

namespace PelviRen.Seguranca
{
    public class ServicoAutenticacao : IServicoAutenticacao
    {
        private readonly IConexaoHttpForLegacy _conexaoHttp;
        private readonly IDadosSessao _dadosSessao;
        private readonly IDadosSeguranca _dadosSeguranca;
        private readonly ITelemetria _telemetria;

        public ServicoAutenticacao(
            IConexaoHttpForLegacy conexaoHttp,
            IDadosSessao dadosSessao,
            IDadosSeguranca dadosSeguranca,
            ITelemetria telemetria)
        {
            _conexaoHttp = conexaoHttp;
            _dadosSessao = dadosSessao;
            _dadosSeguranca = dadosSeguranca;
            _telemetria = telemetria;
        }

        public async Task<OauthTokenResponse> LoginAsync(string cpf, string senha)
        {
            var content = new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", cpf },
                { "password", senha },
                { "client_id", AppSettings.ObtemCID() },
                { "client_secret", AppSettings.ObtemCS() }
            };
            // The certificate is looked up per CPF and added after the base fields. Dictionary.Add
            // would throw if "cert" were already a key.
            var cert = await _dadosSeguranca.ObterCertificadoClienteAsync(cpf);
            content.Add("cert", cert);

            // No authorization header is passed here; the client id and secret travel in the form
            // body instead.
            var response = await _conexaoHttp.PostFormUrlEncodedContentAsync(AppSettings.ENDPOINT_Oauth_Token, content, null);

            if (response != null && response.IsSuccessStatusCode)
            {
                // Configured with camel-case names, string enums, the project's date converter and
                // UTC date handling. Null JSON values are skipped, so properties keep their
                // defaults.
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());
                serializer.Converters.Add(new TesouroDateTimeConverter());
                serializer.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                serializer.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                serializer.NullValueHandling = NullValueHandling.Ignore;
                using (var stream = await response.Content.ReadAsStreamAsync())
                using (var reader = new System.IO.StreamReader(stream))
                using (var jsonReader = new JsonTextReader(reader))
                {
                    var oauthTokenResponse = serializer.Deserialize<OauthTokenResponse>(jsonReader);
                    // Only this success path saves a token to the session; every error path
                    // returns without touching it.
                    _dadosSessao.SalvarTokenAutenticacaoCorrente(oauthTokenResponse.TokenOauth);
                    oauthTokenResponse.StatusLogin = OauthTokenResponse.STATUS_LOGIN_SUCESSO;
                    return oauthTokenResponse;
                }
            }

            return await MontaOauthTokenResponseErroAsync(response);
        }

        /// <summary>
        /// Maps a missing or failed response to a StatusLogin. Null gives the general error, 401
        /// and 403 inspect the body text, and any other code gives the general error. Only the null
        /// and other-code branches write to telemetry.
        /// </summary>
        private async Task<OauthTokenResponse> MontaOauthTokenResponseErroAsync(HttpResponseMessage response)
        {
            OauthTokenResponse oauthTokenResponse = new OauthTokenResponse();
            if (response == null)
            {
                // With no response there is no status code to report, so the connection's
                // MensagemErroChamadaHttp text is logged instead.
                oauthTokenResponse.StatusLogin = OauthTokenResponse.STATUS_LOGIN_ERRO_GERAL_VERIFICAR_TELEMETRIA;
                _telemetria.LogarErro(
                    $"Erro {nameof(ServicoAutenticacao)}.{nameof(ServicoAutenticacaoMock.LoginAsync)} : response = null.   _conexaoHttp.ObtemMensagemErroChamadaHTTP = {_conexaoHttp.MensagemErroChamadaHttp}",
                    null, null);
                return oauthTokenResponse;
            }

            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                var conteudo = await response.Content.ReadAsStringAsync();
                // The comparison is exact after upper-casing. "Client Id Invalido" matches, but
                // the same text with quotes or trailing spaces does not.
                var clientIdInvalido = conteudo.ToUpper().Equals("CLIENT ID INVALIDO");

                if (clientIdInvalido)
                    oauthTokenResponse.StatusLogin = "99";
                else
                    oauthTokenResponse.StatusLogin = OauthTokenResponse.STATUS_LOGIN_INFORMACOES_INVALIDAS;
                
                return oauthTokenResponse;
            }

            if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                var conteudo = await response.Content.ReadAsStringAsync();
                var senhaExpirada = conteudo.ToUpper().Equals("SENHA EXPIRADA");
                
                
                // As with 401, any other 403 body is reported as invalid login information.
                oauthTokenResponse.StatusLogin = senhaExpirada ?  OauthTokenResponse.STATUS_LOGIN_SENHA_EXPIRADA : OauthTokenResponse.STATUS_LOGIN_INFORMACOES_INVALIDAS;

                return oauthTokenResponse;
            }
            
            // Reached for every other status, such as 500, whose numeric code goes into the
            // telemetry message.
            oauthTokenResponse.StatusLogin = OauthTokenResponse.STATUS_LOGIN_ERRO_GERAL_VERIFICAR_TELEMETRIA;
            _telemetria.LogarErro(
                $"Erro {nameof(ServicoAutenticacao)}.{nameof(ServicoAutenticacaoMock.LoginAsync)} : response.StatusCode = {((int) response.StatusCode)}",
                null, null);

            return oauthTokenResponse;
        }

        public async Task LogoutAsync()
        {
            var content = new Dictionary<string, string>
            {
                { "token", _dadosSessao.ObterTokenAutenticacaoCorrente() }
            };
            // The Basic credentials are the Base64 of "id:secret" in UTF-8. For id "a" and secret
            // "b" the value is "YTpi".
            var tokenBasic = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppSettings.ObtemCID() + ":" + AppSettings.ObtemCS()));
            var authenticationHeaderValue = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", tokenBasic);

            var response = await _conexaoHttp.PostFormUrlEncodedContentAsync(AppSettings.ENDPOINT_Oauth_Revoke, content, authenticationHeaderValue);

            // The session ends in both branches, so the user is logged out locally even when
            // revocation fails or no response arrives. Only the failure is logged.
            if (response != null && response.IsSuccessStatusCode)
            {
                _dadosSessao.FinalizarSessao();
            }
            else
            {
                if (response == null)
                {
                    _telemetria.LogarErro(
                        $"Erro {nameof(ServicoAutenticacao)}.{nameof(ServicoAutenticacaoMock.LogoutAsync)} : response = null.   _conexaoHttp.ObtemMensagemErroChamadaHTTP = {_conexaoHttp.MensagemErroChamadaHttp}",
                        null, null);
                }
                else
                {
                    _telemetria.LogarErro($"Erro {nameof(ServicoAutenticacao)}.{nameof(ServicoAutenticacaoMock.LogoutAsync)} : {((int) response.StatusCode)}",
                        null, null);
                }
                _dadosSessao.FinalizarSessao();
            }
        }
    }
}
