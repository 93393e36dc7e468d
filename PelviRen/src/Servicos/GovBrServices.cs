using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using PelviRen.Integration;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using Xamarin.Essentials;

namespace PelviRen.Servicos
{
    public class GovBrServices : IGovBrServices
    {
        private readonly IGovBrSecurityIntegration _govBrSecurityIntegration;
        private readonly IGovBrInfoIntegration _govBrInfoIntegration;

        public GovBrServices(IGovBrSecurityIntegration govBrSecurityIntegration, IGovBrInfoIntegration govBrInfoIntegration)
        {
            _govBrSecurityIntegration = govBrSecurityIntegration;
            _govBrInfoIntegration = govBrInfoIntegration;
        }

        /// <summary>
        /// Opens the gov.br sign-in, which returns to AppSettings.RedirectUri with a code, then
        /// trades the code for the tokens (Basic clientId:secret). Null when the exchange fails; a
        /// sign-in the user leaves throws TaskCanceledException.
        /// </summary>
        public async Task<GovBrOAuthToken> AutenticarAsync()
        {
            var urlAutorizacao = new Uri($"{AppSettings.SegurancaBaseAddress}/authorize?response_type={AppSettings.ResponseType}&client_id={AppSettings.ClientId}&scope={AppSettings.Scope}&redirect_uri={Uri.EscapeDataString(AppSettings.RedirectUri)}");
            var resultado = await WebAuthenticator.AuthenticateAsync(urlAutorizacao, new Uri(AppSettings.RedirectUri));

            var credencial = Convert.ToBase64String(Encoding.UTF8.GetBytes(AppSettings.ClientId + ":" + AppSettings.Secret));
            var formulario = new Dictionary<string, string>
            {
                { "grant_type", "authorization_code" },
                { "code", resultado.Get("code") },
                { "redirect_uri", AppSettings.RedirectUri }
            };

            var resposta = await _govBrSecurityIntegration.GetTokens("Basic", credencial, formulario);
            if (!resposta.Success)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<GovBrOAuthToken>(await resposta.ResponseMessage.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The CPF is the subject of the id_token, accepted only with a valid signature from the
        /// keys gov.br publishes and within its lifetime. Null when the keys cannot be read.
        /// </summary>
        public async Task<string> ObterCpfAsync(GovBrOAuthToken token)
        {
            var resposta = await _govBrSecurityIntegration.GetJwk();
            if (!resposta.Success)
            {
                return null;
            }

            var jwk = JsonConvert.DeserializeObject<JWKToken>(await resposta.ResponseMessage.Content.ReadAsStringAsync());
            var parametros = new TokenValidationParameters
            {
                IssuerSigningKeys = jwk.Keys,
                ValidateIssuer = false,
                ValidateAudience = false
            };

            new JwtSecurityTokenHandler().ValidateToken(token.IdToken, parametros, out var tokenValidado);
            return ((JwtSecurityToken)tokenValidado).Subject;
        }

        /// <summary>
        /// The levels come as a JSON list of {id, dataAtualizacao}; a failed call keeps its status.
        /// </summary>
        public async Task<NivelContaGovBrResponse> ObterNiveisContaAsync(string accessToken, string cpf)
        {
            var resposta = await _govBrInfoIntegration.GetNiveisConta(accessToken, cpf);
            if (!resposta.Success)
            {
                return new NivelContaGovBrResponse { ProcessingStatus = resposta.ProcessingStatus };
            }

            return new NivelContaGovBrResponse
            {
                Niveis = JsonConvert.DeserializeObject<List<NivelContaGovBr>>(await resposta.ResponseMessage.Content.ReadAsStringAsync())
            };
        }
    }
}
