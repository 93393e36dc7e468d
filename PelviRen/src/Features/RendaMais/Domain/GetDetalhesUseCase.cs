/*
 * Fetches one bond's details by integer code from IRendaMaisRepository.GetDetalhes. Unlike the
 * calculation and statement use cases, the result is a TituloDetalhesResponse rather than a
 * wrapped B3 response, but it still goes through ProcessarResposta before being returned.
 */
using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// Details of one Renda+ bond.
    /// </summary>
    public class GetDetalhesUseCase : TDBaseUseCase, IGetDetalhesUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public GetDetalhesUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<TituloDetalhesResponse> GetDetalhes(int codigoTitulo)
        {
            var response = await _rendaMaisRepository.GetDetalhes(codigoTitulo);
            ProcessarResposta(response);
            return response;
        }
    }
}
