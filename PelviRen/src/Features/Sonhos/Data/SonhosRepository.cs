/*
 * Forwards each dream operation (listing, deleting, listing available bonds, altering and
 * including) to the injected IServicoB3 and returns the awaited response as is. No mapping,
 * caching or exception handling is done here, so any failure from the service reaches the calling
 * use case directly.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.Sonhos.Data
{
    public class SonhosRepository : ISonhosRepository
    {
        /// <summary>
        /// Set once in the constructor and shared by all five methods.
        /// </summary>
        private readonly IServicoB3 _servicoB3;

        public SonhosRepository(IServicoB3 servicoB3)
        {
            _servicoB3 = servicoB3;
        }


        /// <summary>
        /// Both arguments pass through untouched; omitting codigoSonho sends null to the service.
        /// </summary>
        public async Task<Models.Servicos.InvestorDreamGetResponse> GetSonhos(bool listarTitulosSonho, long? codigoSonho = null)
        {
            return await _servicoB3.ObterSonhoAsync(listarTitulosSonho, codigoSonho);
        }


        public async Task<Models.Servicos.InvestorDreamDeleteResponse> ExcluirSonho(long codigoSonho)
        {
            return await _servicoB3.ExcluirSonhoAsync(codigoSonho);
        }


        public async Task<Models.Servicos.DreamAvailableBondsResponse> GetTitulosDisponiveisParaSonho()
        {
            return await _servicoB3.ObterTitulosDisponiveisParaSonhoAsync();
        }


        public async Task<Models.Servicos.InvestorDreamPutResponse> AlterarSonho(Sonho sonho)
        {
            return await _servicoB3.AlterarSonhoAsync(sonho);
        }


        public async Task<Models.Servicos.InvestorDreamPostResponse> IncluirSonho(Sonho sonho)
        {
            return await _servicoB3.IncluirSonhoAsync(sonho);
        }
    }
}
