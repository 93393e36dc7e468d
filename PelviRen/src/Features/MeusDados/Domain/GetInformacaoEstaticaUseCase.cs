/*
 * Looks up one static information entry by its code through the repository, runs the inherited
 * ProcessarResposta on the result, and returns it.
 */
using System;
using System.Threading.Tasks;
using PelviRen.Features.MeusDados.Data;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.MeusDados.Domain
{
    public class GetInformacaoEstaticaUseCase : TDBaseUseCase, IGetInformacaoEstaticaUseCase
    {
        private readonly IMeusDadosRepository _meusDadosRepository;

        public GetInformacaoEstaticaUseCase(IMeusDadosRepository meusDadosRepository,
            ITelemetria telemetria) : base(telemetria)
        {
            _meusDadosRepository = meusDadosRepository;
        }

        public async Task<ApplicationStaticInfoResponse> ObterInformacaoEstatica(string cdInformacaoEstatica)
        {
            ApplicationStaticInfoResponse response = await _meusDadosRepository.ObterInformacaoEstatica(cdInformacaoEstatica);

            // This is the same order as in the other use cases: fetch, then ProcessarResposta,
            // then return.
            ProcessarResposta(response);

            return response;
        }
    }
}
