using System.Threading.Tasks;
using PelviRen.Models.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public interface IGetInformacaoEstaticaUseCase
    {
        /// <summary>
        /// Static application text by code, e.g. "APP_PASSWORD_RULE".
        /// </summary>
        Task<ApplicationStaticInfoResponse> ObterInformacaoEstatica(string cdInformacaoEstatica);
    }
}
