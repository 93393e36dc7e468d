/*
 * Logic for an empty-state screen that offers two actions, each turning a bound command into a
 * Prism navigation to a page named by string through the base class's navigation service.
 */
using System;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    public class RendaMaisVazioViewModel : TDBaseViewModel
    {
        private readonly DadosLocais.IDadosSessao _dadosSessao;

        /// <summary>
        /// These properties are expression-bodied, so every read of either one builds a new
        /// TDCommand wrapping the async handler.
        /// </summary>
        public Commando.TDCommand InvistaAgoraCommand => new Commando.TDCommand(async () => await ExecuteInvistaAgora());
        public Commando.TDCommand SaberMaisCommand => new Commando.TDCommand(async () => await ExecuteSaberMais());

        public RendaMaisVazioViewModel(Prism.Navigation.INavigationService navigationService,
            DadosLocais.IDadosSettings dadosSettings,
            DadosLocais.IDadosSessao dadosSessao,
            Prism.Services.IPageDialogService pageDialogService,
            Servicos.ITelemetria telemetria) 
            : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
        }


        /// <summary>
        /// Prism resolves the page name through its page registration, so this string must match a
        /// registered key.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteSaberMais()
        {
            await _navigationService.NavigateAsync("RendaMaisSobrePage");
        }

        public async System.Threading.Tasks.Task ExecuteInvistaAgora() 
        {
            await _navigationService.NavigateAsync("RendaMaisSimularPage");
        }

    }
}
