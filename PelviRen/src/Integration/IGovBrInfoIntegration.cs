/*
 * Declares one asynchronous call that takes an access token and a cpf string.
 */
namespace PelviRen.Integration
{
    using Models;

    using System.Threading.Tasks;

    public interface IGovBrInfoIntegration
    {
        Task<GenericHttpResponseMessage> GetNiveisConta(string accessToken, string cpf);
    }
}
