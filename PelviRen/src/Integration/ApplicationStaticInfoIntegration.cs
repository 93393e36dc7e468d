/*
 * Fetches application static info synchronously through the BaseIntegration helpers. A null or
 * empty code asks for the whole list; any other code is appended to the path. Non-success status
 * codes and any other failure end in CreateExceptionResponseMessage.
 */
namespace PelviRen.Integration
{
    using Models;

    using System;
    using System.Net.Http;

    public class ApplicationStaticInfoIntegration : BaseIntegration, IApplicationStaticInfoIntegration
    {
        private readonly HttpClient _client;

        /// <summary>
        /// Instancia um novo objeto de <see cref="ApplicationStaticInfoIntegration"/>
        /// </summary>
        /// <param name="client"><see cref="HttpClient"/></param>
        public ApplicationStaticInfoIntegration(HttpClient client)
        {
            _client = client;
        }

        public ApplicationStaticInfoListResponse Get(string code)
        {
            try
            {
                // Example: code "ABC" gives td/api/v1.0/ApplicationStaticInfo/ABC. ExecuteGet may
                // still drop the "td/" part.
                var path = string.IsNullOrEmpty(code)
                               ? "td/api/v1.0/ApplicationStaticInfo"
                               : $"td/api/v1.0/ApplicationStaticInfo/{code}";
                var httpResponse = ExecuteGet(_client, path);
                // Throws on a non-success status, so the catch builds the failure response and an
                // error body is never deserialized.
                httpResponse.EnsureSuccessStatusCode();

                return DeserializeObject<ApplicationStaticInfoListResponse>(httpResponse);
            }
            catch (Exception exception)
            {
                return CreateExceptionResponseMessage<ApplicationStaticInfoListResponse>(exception);
            }
        }

        /// <summary>
        /// An empty code takes the list branch of Get.
        /// </summary>
        public ApplicationStaticInfoListResponse List() =>
            Get(string.Empty);
    }
}
