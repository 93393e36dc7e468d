using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Sonhos.Views.ViewModel
{
    /// <summary>
    /// Creates a goal: a name (one of the default ones or typed), a target and the bonds that
    /// count toward it, each with the share of the bond allocated; the allocation is kept within
    /// the target as in SonhoEdicaoViewModel.
    /// </summary>
    public class SonhoInclusaoViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IIncluirSonhoUseCase _incluirSonhoUseCase;
        private readonly IGetTitulosPorSonhoUseCase _getTitulosPorSonhoUseCase;

        public IList<string> ListaNomeSonhoPadrao { get; } = new List<string>
        {
            Sonho.NOME_SONHO_PADRAO_Aposentadoria,
            Sonho.NOME_SONHO_PADRAO_Casa,
            Sonho.NOME_SONHO_PADRAO_Estudos,
            Sonho.NOME_SONHO_PADRAO_Automovel,
            Sonho.NOME_SONHO_PADRAO_Reserva_de_emergencia,
            Sonho.NOME_SONHO_PADRAO_Ferias,
            Sonho.NOME_SONHO_PADRAO_Outro
        };

        private string _nomeSonhoPadraoSelectedItem;
        public string NomeSonhoPadraoSelectedItem
        {
            get => _nomeSonhoPadraoSelectedItem;
            set => SetProperty(ref _nomeSonhoPadraoSelectedItem, value);
        }

        private string _nomeSonho;
        public string NomeSonho
        {
            get => _nomeSonho;
            set => SetProperty(ref _nomeSonho, value);
        }

        private string _valorMetaSonhoFormatado;
        public string ValorMetaSonhoFormatado
        {
            get => _valorMetaSonhoFormatado;
            set => SetProperty(ref _valorMetaSonhoFormatado, value);
        }

        private string _totalLiquidoCalculadoFormatado;
        public string TotalLiquidoCalculadoFormatado
        {
            get => _totalLiquidoCalculadoFormatado;
            set => SetProperty(ref _totalLiquidoCalculadoFormatado, value);
        }

        public ObservableCollection<TituloParaSonho> ListaTitulosDisponiveisSonho { get; }

        private bool _isBotaoHabilitado;
        public bool IsBotaoHabilitado
        {
            get => _isBotaoHabilitado;
            set => SetProperty(ref _isBotaoHabilitado, value);
        }

        private EnumTipoBotao _tipoBotaoAcao;
        public EnumTipoBotao TipoBotaoAcao
        {
            get => _tipoBotaoAcao;
            set => SetProperty(ref _tipoBotaoAcao, value);
        }

        public TDCommand SelectedIndexChangedNomeSonhoCommand => new TDCommand(() => ExecuteSelecionarNomeSonhoPadrao());

        public TDCommand ExibirInformacoesCadastroSonhoCommand => new TDCommand(async () =>
            await _pageDialogService.DisplayAlertAsync("Cadastrar Sonho",
                "Escolha ou digite o nome do sonho, informe a meta em reais e selecione os títulos que vão ajudar a realizá-lo, definindo a porcentagem de cada título.",
                "OK"));

        public TDCommand VerificaMetaVaziaCommand => new TDCommand(async () => await ExecuteVerificaMetaVaziaAsync());

        public DelegateCommand<TituloParaSonho> SelecionarTituloCommand => new DelegateCommand<TituloParaSonho>(async (TituloParaSonho tituloParaSonho) =>
           await ExecuteSelecionarTituloAsync(tituloParaSonho));

        public TDCommand SalvarCommand => new TDCommand(async () => await ExecuteSalvarAsync());

        public DelegateCommand<TituloParaSonho> AlteraValorAproximado
            => new DelegateCommand<TituloParaSonho>((TituloParaSonho tituloParaSonho) => ExecuteAlteraValorAproximado(tituloParaSonho));

        public DelegateCommand<TituloParaSonho> VerificaSeValorUltrapassaPorcentagemDisponivelCommand
            => new DelegateCommand<TituloParaSonho>((TituloParaSonho tituloParaSonho) => ExecuteVerificaSeValorUltrapassaMeta(tituloParaSonho));

        public SonhoInclusaoViewModel(INavigationService navigationService, IPageDialogService pageDialogService, ITelemetria telemetria, IDadosSettings dadosSettings,
            IIncluirSonhoUseCase incluirSonhoUseCase, IGetTitulosPorSonhoUseCase getTitulosPorSonhoUseCase) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _incluirSonhoUseCase = incluirSonhoUseCase;
            _getTitulosPorSonhoUseCase = getTitulosPorSonhoUseCase;
            ListaTitulosDisponiveisSonho = new ObservableCollection<TituloParaSonho>();
            CalculaTotalLiquido();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New || parameters.ContainsKey("paramBackOrigemLogin"))
            {
                await CarregaListaTitulosDisponiveisParaSonhoAsync();
                CalculaTotalLiquido();
            }
        }

        private async Task CarregaListaTitulosDisponiveisParaSonhoAsync()
        {
            await doAsync(async () =>
            {
                DreamAvailableBondsResponse titulosParaSonho = await _getTitulosPorSonhoUseCase.GetTitulos();

                ListaTitulosDisponiveisSonho.Clear();
                foreach (TituloParaSonho item in titulosParaSonho.ListaTitulosDisponiveisSonho ?? new List<TituloParaSonho>())
                {
                    // Only bonds with a share still free can back a new goal.
                    item.EstaAlocadoEmOutroSonho = item.PercentualDisponivelParaAlocacao <= 0;
                    if (item.ValorDisponivel <= 0)
                        continue;

                    item.Selecionado = false;
                    item.TipoBotaoItem = EnumTipoBotao.SECUNDARIO;
                    item.PercentualTituloAlocadoSonho = 0;
                    item.PercentualDisponivelParaSerEditado = item.PercentualDisponivelParaAlocacao;
                    item.PercentualTituloAlocadoSonhoEdicao = 0;
                    item.ValorSelecionadoSlider = 0;
                    item.ValorSelecionadoSliderFormatado = UtilFormatacao.FormataNumeroComMoeda(0, 2);

                    item.CommandAlterarValor = AlteraValorAproximado;
                    item.CommandVerificaValorMaiorQueMeta = VerificaSeValorUltrapassaPorcentagemDisponivelCommand;

                    ListaTitulosDisponiveisSonho.Add(item);
                }
            });
        }

        private void ExecuteSelecionarNomeSonhoPadrao()
        {
            // "Outro" leaves the name to be typed; any other default name is the goal's name.
            if (string.IsNullOrEmpty(NomeSonhoPadraoSelectedItem))
                return;

            NomeSonho = NomeSonhoPadraoSelectedItem == Sonho.NOME_SONHO_PADRAO_Outro ? string.Empty : NomeSonhoPadraoSelectedItem;
        }

        private bool IsMetaVazia() =>
            string.IsNullOrEmpty(ValorMetaSonhoFormatado) || ValorMetaSonhoFormatado.Equals("0,00");

        private async Task ExecuteVerificaMetaVaziaAsync()
        {
            if (IsMetaVazia())
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Informe a meta do sonho antes de alocar os títulos.", "OK");
        }

        private async Task ExecuteSelecionarTituloAsync(TituloParaSonho tituloParaSonho)
        {
            if (tituloParaSonho.EstaAlocadoEmOutroSonho)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Este título já está vinculado a outro sonho.", "OK");
                return;
            }

            tituloParaSonho.Selecionado = !tituloParaSonho.Selecionado;
            tituloParaSonho.TipoBotaoItem = tituloParaSonho.Selecionado
                        ? EnumTipoBotao.SELECIONADO
                        : EnumTipoBotao.SECUNDARIO;

            ExecuteVerificaSeValorUltrapassaMeta(tituloParaSonho);
            CalculaTotalLiquido();
        }

        private void ExecuteAlteraValorAproximado(TituloParaSonho tituloParaSonho)
        {
            if (tituloParaSonho == null)
                return;

            tituloParaSonho.ValorSelecionadoSlider = (tituloParaSonho.ValorLiquido * tituloParaSonho.PercentualTituloAlocadoSonhoEdicao) / 100;
            tituloParaSonho.ValorSelecionadoSliderFormatado = UtilFormatacao.FormataNumeroComMoeda(tituloParaSonho.ValorSelecionadoSlider, 2);

            CalculaTotalLiquido();
        }

        /// <summary>
        /// When the selected bonds pass the target, the bond just changed is trimmed to exactly
        /// fill it.
        /// </summary>
        private void ExecuteVerificaSeValorUltrapassaMeta(TituloParaSonho tituloParaSonho)
        {
            double valorSelecionado = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider);
            double valorMeta = UtilFormatacao.StringDecimalToDouble(UtilFormatacao.RetirarCaracteresNaoNumericos(ValorMetaSonhoFormatado));

            if (valorSelecionado > valorMeta && tituloParaSonho.ValorLiquido > 0)
            {
                double valorDisponivelSobra = Math.Max(valorMeta - (valorSelecionado - tituloParaSonho.ValorSelecionadoSlider), 0);

                tituloParaSonho.PercentualTituloAlocadoSonhoEdicao = (valorDisponivelSobra * 100) / tituloParaSonho.ValorLiquido;
                tituloParaSonho.ValorSelecionadoSliderFormatado = UtilFormatacao.FormataNumeroComMoeda(valorDisponivelSobra, 2);
                tituloParaSonho.ValorSelecionadoSlider = valorDisponivelSobra;
            }
        }

        private void CalculaTotalLiquido()
        {
            double totalAtingirMeta = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider);
            double totalLiquido = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorLiquido);

            TotalLiquidoCalculadoFormatado = UtilFormatacao.FormataNumeroComMoeda(totalAtingirMeta, 2);
            IsBotaoHabilitado = totalLiquido > 0;
            TipoBotaoAcao = IsBotaoHabilitado
                            ? EnumTipoBotao.PRIMARIO
                            : EnumTipoBotao.DESABILITADO;
        }

        private async Task ExecuteSalvarAsync()
        {
            if (!await ValidaInformacoesAsync())
                return;

            await doAsync(async () =>
            {
                var sonho = new Sonho
                {
                    Nome = NomeSonho,
                    MetaAtingir = UtilFormatacao.StringDecimalToDouble(UtilFormatacao.RetirarCaracteresNaoNumericos(ValorMetaSonhoFormatado)),
                    ListaTitulosVinculados = new List<TituloParaSonho>()
                };

                foreach (TituloParaSonho item in ListaTitulosDisponiveisSonho.Where(t => t.Selecionado))
                {
                    item.PercentualTituloAlocadoSonho = Math.Round(item.PercentualTituloAlocadoSonhoEdicao, 2, MidpointRounding.AwayFromZero);
                    sonho.ListaTitulosVinculados.Add(item);
                }

                await _incluirSonhoUseCase.IncluirSonho(sonho);

                // The list is rebuilt under the menu, so going back from it does not return here.
                await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SonhoListaPage");
            });
        }

        private async Task<bool> ValidaInformacoesAsync()
        {
            if (string.IsNullOrWhiteSpace(NomeSonho))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Informe um nome para o sonho.", "OK");
                return false;
            }

            if (IsMetaVazia())
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A meta do sonho deve ser maior que zero.", "OK");
                return false;
            }

            if (!ListaTitulosDisponiveisSonho.Any(t => t.Selecionado))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Escolha no mínimo um título para o sonho.", "OK");
                return false;
            }

            return true;
        }
    }
}
