/*
 * Declares two asynchronous calls: GetTokens takes a scheme, its info and a string dictionary,
 * while GetJwk takes nothing.
 */
namespace PelviRen.Integration
{
    using Models;

    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IGovBrSecurityIntegration
    {
        Task<GenericHttpResponseMessage> GetTokens(string authenticationScheme, string authenticationInfo, Dictionary<string, string> request);

        Task<GenericHttpResponseMessage> GetJwk();
    }
}
