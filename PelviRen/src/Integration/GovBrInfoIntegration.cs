/*
 * Asynchronously queries the trust levels of a CPF account, using a bearer token. The class
 * derives from BaseResponseMessage directly and declares its own ResponseMessage. The token and
 * the CPF are checked before any request. Failed checks and failed calls are both caught, and the
 * result of CreateExceptionResponseMessage is returned.
 */
namespace PelviRen.Integration
{
    using Models;
    using Models.Servicos;

    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    using Utils;

    public class GovBrInfoIntegration : BaseResponseMessage, IGovBrInfoIntegration
    {
        private readonly HttpClient _client;

        protected HttpResponseMessage ResponseMessage { get; set; }

        /// <summary>
        /// Instancia um novo objeto de <see cref="GovBrInfoIntegration"/>
        /// </summary>
        /// <param name="client"><see cref="HttpClient"/></param>
        public GovBrInfoIntegration(HttpClient client)
        {
            _client = client;
        }

        public async Task<GenericHttpResponseMessage> GetNiveisConta(string accessToken, string cpf)
        {
            try
            {
                if (string.IsNullOrEmpty(accessToken))
                    throw new ArgumentNullException(nameof(accessToken), "O Token de acesso é obrigatório para a consulta do nível da conta");
                // CPFValidation.IsValid decides; a CPF that passes goes into the path exactly as
                // given.
                if (!CPFValidation.IsValid(cpf))
                    throw new ArgumentException("O CPF informado é inválido");

                var path = $"/confiabilidades/v3/contas/{cpf}/niveis?response-type=ids";

                // The token is set on DefaultRequestHeaders and stays on this HttpClient for later
                // requests.
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                // The URL is InfoBaseAddress joined to the path by plain concatenation; the path
                // already starts with a slash.
                ResponseMessage = await _client.GetAsync(AppSettings.InfoBaseAddress + path);

                return new GenericHttpResponseMessage(ResponseMessage);
            }
            catch (Exception ex)
            {
                return CreateExceptionResponseMessage<GenericHttpResponseMessage>(ex);
            }
        }
    }
}
