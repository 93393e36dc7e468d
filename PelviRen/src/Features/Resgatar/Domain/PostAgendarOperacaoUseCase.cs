using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Servicos;

namespace PelviRen.Features.Resgatar.Domain
{
    /// <summary>
    /// The buy flow's scheduling, through the redemption repository.
    /// </summary>
    public class PostAgendarOperacaoUseCase : AgendarOperacaoUseCase, IPostAgendarOperacaoUseCase
    {
        public PostAgendarOperacaoUseCase(IResgatarRepository resgatarRepository, ITelemetria telemetria) : base(resgatarRepository, telemetria)
        {
        }
    }
}
