using System.Threading.Tasks;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;

namespace PelviRen.Features.RendaMais.Domain
{
    /// <summary>
    /// The bond listing narrowed to Renda+ bonds (indexer Indexador.RENDAMAIS).
    /// </summary>
    public class GetTitulosRendaMaisUseCase : TDBaseUseCase, IGetTitulosRendaMaisUseCase
    {
        private readonly IRendaMaisRepository _rendaMaisRepository;

        public GetTitulosRendaMaisUseCase(IRendaMaisRepository rendaMaisRepository, ITelemetria telemetria) : base(telemetria)
        {
            _rendaMaisRepository = rendaMaisRepository;
        }

        public async Task<TreasuryBondsInfoResponse> GetTitulos(int cdTipoTransacao)
        {
            var response = await _rendaMaisRepository.GetTitulos(cdTipoTransacao, Indexador.RENDAMAIS);
            ProcessarResposta(response);
            return response;
        }

        /// <summary>
        /// Todas is every Renda+ bond; the redemption listing carries IsDisponivelResgate and the
        /// amounts per institution that the redemption cart reads.
        /// </summary>
        public async Task<TreasuryBondsInfoResponse> GetTitulos(GetTitulosModalidadesEnum modalidade)
        {
            return await GetTitulos(TipoTransacao.RESGATAR);
        }
    }
}
