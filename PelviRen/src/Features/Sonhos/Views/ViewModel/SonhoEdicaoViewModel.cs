/*
 * Drives the screen that edits an existing dream: its name, its target amount and which bonds fund
 * it, and how much of each bond goes to it. On navigation it takes the dream from the parameters,
 * loads every bond from the use case and splits them into bonds already linked to this dream and
 * other bonds that still have value free. Slider and toggle commands update each bond's allocated
 * value and percentage, cap the combined value at the target, and recompute the displayed total
 * and the save button state. Saving validates the inputs, rebuilds the dream's linked bonds from
 * the current selection, sends the edit, reloads the dream and navigates to its detail page.
 */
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
    public class SonhoEdicaoViewModel : TDBaseViewModel, INavigatedAware
    {
        private readonly IEditarSonhoUseCase _editarSonhoUseCase;
        private readonly IGetSonhosUseCase _getSonhosUseCase;
        private readonly IGetTitulosPorSonhoUseCase _getTitulosPorSonhoUseCase;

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

        /// <summary>
        /// Holds bonds not linked to this dream at load time that still have value free; bonds the
        /// user selects here stay in this list and are kept apart only by their Selecionado flag.
        /// </summary>
        public ObservableCollection<TituloParaSonho> ListaTitulosDisponiveisSonho { get; }
        /// <summary>
        /// Holds bonds already linked to this dream at load time; every total and save step reads
        /// both lists, filtered by Selecionado.
        /// </summary>
        public ObservableCollection<TituloParaSonho> ListaTitulosDisponiveisSonhoSelecionados { get; }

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

        /// <summary>
        /// Each read of these command properties builds a new command instance, so the instances
        /// handed to bond items during loading are separate objects from the ones a view binds to.
        /// </summary>
        public DelegateCommand<TituloParaSonho> SelecionarTituloCommand => new DelegateCommand<TituloParaSonho>(async (TituloParaSonho tituloParaSonho) =>
           await ExecuteSelecionarTituloAsync(tituloParaSonho));

        public TDCommand SalvarCommand => new TDCommand(async () =>
            await ExecuteSalvarAsync());

        public DelegateCommand<TituloParaSonho> AlteraValorAproximado
            => new DelegateCommand<TituloParaSonho>((TituloParaSonho tituloParaSonho) => ExecuteAlteraValorAproximado(tituloParaSonho));

        public TDCommand AtualizaTotalLiquido => new TDCommand(() => CalculaTotalLiquido());

        public DelegateCommand<TituloParaSonho> VerificaSeValorUltrapassaPorcentagemDisponivelCommand
            => new DelegateCommand<TituloParaSonho>((TituloParaSonho tituloParaSonho) => ExecuteVerificaSeValorUltrapassaPorcentagemDisponivelCommand(tituloParaSonho));

        /// <summary>
        /// Protected and settable so derived editors can work on the same dream; navigation sets it
        /// only while it is still null, which keeps a dream that was already loaded.
        /// </summary>
        protected Sonho SonhoAlteracao { get; set; }

        public SonhoEdicaoViewModel(IEditarSonhoUseCase editarSonhoUseCase, IGetSonhosUseCase getSonhosUseCase, IGetTitulosPorSonhoUseCase getTitulosPorSonhoUseCase, 
            INavigationService navigationService, IDadosSettings dadosSettings,IPageDialogService pageDialogService, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getSonhosUseCase = getSonhosUseCase;
            _editarSonhoUseCase = editarSonhoUseCase;
            _getTitulosPorSonhoUseCase = getTitulosPorSonhoUseCase;

            ListaTitulosDisponiveisSonho = new ObservableCollection<TituloParaSonho>();
            ListaTitulosDisponiveisSonhoSelecionados = new ObservableCollection<TituloParaSonho>();
        }

        /// <summary>
        /// The parameters built here are not passed to any call.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            INavigationParameters parameters1 = new NavigationParameters
            {
                { "paramSonho", SonhoAlteracao }
            };
        }

        /// <summary>
        /// Loads only on a fresh forward navigation, or on a back navigation that carries the
        /// login-return key; any other back navigation leaves the loaded state as it is. As async
        /// void, an exception thrown after the first await is not returned to the navigation
        /// caller.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                if (SonhoAlteracao == null)
                {
                    SonhoAlteracao = (Sonho)parameters["paramSonho"];
                }

                NomeSonho = SonhoAlteracao.Nome;
                ValorMetaSonhoFormatado = UtilFormatacao.FormataNumeroSemMoeda(SonhoAlteracao.MetaAtingir);

                // The bond lists must be filled before the total is computed, because
                // CalculaTotalLiquido only sums what those lists hold.
                await CarregaListaTitulosDisponiveisParaSonhoAsync();
                CalculaTotalLiquido();
                return;
            }

            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                if (parameters.ContainsKey("paramBackOrigemLogin"))
                {
                    if (SonhoAlteracao == null)
                    {
                        SonhoAlteracao = (Sonho)parameters["paramSonho"];
                    }

                    NomeSonho = SonhoAlteracao.Nome;
                    ValorMetaSonhoFormatado = UtilFormatacao.FormataNumeroSemMoeda(SonhoAlteracao.MetaAtingir);

                    await CarregaListaTitulosDisponiveisParaSonhoAsync();
                    CalculaTotalLiquido();
                }
            }
        }

        /// <summary>
        /// Caps the selected bonds' combined value at the target by shrinking this bond's share.
        /// Example: target 1000, selected sliders sum to 1200 with this bond at 500; the others
        /// then hold 700, leaving 300 free, and with a net value of 600 the bond is set to 300,
        /// which is 50 percent.
        /// </summary>
        public void ExecuteVerificaSeValorUltrapassaPorcentagemDisponivelCommand(TituloParaSonho tituloParaSonho)
        {
            double valorAtingirPorcTitulos = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider)
                    + ListaTitulosDisponiveisSonhoSelecionados.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider);

            // The target text is stripped of non-numeric characters before it is parsed, so
            // currency symbols and separators typed by the user are removed first.
            double valorPreenchidoMeta = UtilFormatacao.StringDecimalToDouble(UtilFormatacao.RetirarCaracteresNaoNumericos(ValorMetaSonhoFormatado));

            //Caso o valor preenchido no título em questão ultrapasse meta
            if (valorAtingirPorcTitulos > valorPreenchidoMeta)
            {
                valorAtingirPorcTitulos -= tituloParaSonho.ValorSelecionadoSlider;
                double valorDisponivelSobra = valorPreenchidoMeta - valorAtingirPorcTitulos;
                double porcDisponivel = (valorDisponivelSobra * 100) / tituloParaSonho.ValorLiquido;

                tituloParaSonho.PercentualTituloAlocadoSonhoEdicao = porcDisponivel;
                tituloParaSonho.ValorSelecionadoSliderFormatado = UtilFormatacao.FormataNumeroComMoeda(valorDisponivelSobra, 2);
                tituloParaSonho.ValorSelecionadoSlider = valorDisponivelSobra;
            }
        }

        /// <summary>
        /// Runs inside doAsync from the base class. If the response list is null or empty, both
        /// collections keep their previous contents; otherwise both are cleared and rebuilt from
        /// the response.
        /// </summary>
        private async Task CarregaListaTitulosDisponiveisParaSonhoAsync()
        {
            await doAsync(async () =>
            {
                DreamAvailableBondsResponse titulosParaSonho =
                    await _getTitulosPorSonhoUseCase.GetTitulos();

                if (titulosParaSonho.ListaTitulosDisponiveisSonho != null && titulosParaSonho.ListaTitulosDisponiveisSonho.Any())
                {
                    ListaTitulosDisponiveisSonho.Clear();
                    ListaTitulosDisponiveisSonhoSelecionados.Clear();

                    foreach (TituloParaSonho item in titulosParaSonho.ListaTitulosDisponiveisSonho)
                    {
                        // A bond with no percentage left to allocate is treated as taken by
                        // another dream, unless the next check finds it linked to this dream.
                        item.EstaAlocadoEmOutroSonho = item.PercentualDisponivelParaAlocacao <= 0 ? true : false;

                        //checa se o título está vinculado ao plano em questão
                        if (SonhoAlteracao.ListaTitulosVinculados.Any(t => t.CodigoTitulo == item.CodigoTitulo))
                        {
                            item.EstaAlocadoEmOutroSonho = false;
                            item.Selecionado = true;
                        }

                        // For linked bonds, the net value and the percentage stored on the dream
                        // replace the ones from the response, so the slider opens at the dream's
                        // saved share.
                        TituloParaSonho tituloVinculado = SonhoAlteracao.ListaTitulosVinculados.FirstOrDefault(t => t.CodigoTitulo == item.CodigoTitulo);

                        if (tituloVinculado != null)
                        {
                            item.ValorLiquido = tituloVinculado.ValorLiquido;
                            item.PercentualTituloAlocadoSonho = tituloVinculado.PercentualTituloAlocadoSonho;
                        }

                        item.TipoBotaoItem = item.Selecionado
                            ? EnumTipoBotao.SELECIONADO
                            : EnumTipoBotao.SECUNDARIO;

                        // Slider value is the net value times the allocated percentage over 100;
                        // for example 2000 at 25 percent gives 500.
                        item.ValorSelecionadoSliderFormatado =
                                   UtilFormatacao.FormataNumeroComMoeda((item.ValorLiquido * item.PercentualTituloAlocadoSonho) / 100, 2);
                        item.ValorSelecionadoSlider = (item.ValorLiquido * item.PercentualTituloAlocadoSonho) / 100;

                        // The editable ceiling adds back this dream's own share, so with 30
                        // percent free elsewhere and 25 percent here the user can go up to 55
                        // percent.
                        item.PercentualDisponivelParaSerEditado = item.PercentualDisponivelParaAlocacao + item.PercentualTituloAlocadoSonho;
                        // Edits work on this copy of the percentage; the stored percentage changes
                        // only when VinculaTitulos runs during save.
                        item.PercentualTituloAlocadoSonhoEdicao = item.PercentualTituloAlocadoSonho;

                        // Each bond carries these commands so its own slider can trigger
                        // recalculation and the cap check on this view model.
                        item.CommandAlterarValor = AlteraValorAproximado;
                        item.CommandVerificaValorMaiorQueMeta = VerificaSeValorUltrapassaPorcentagemDisponivelCommand;

                        // Unselected bonds with no available value go into neither list and cannot
                        // be picked.
                        if (item.Selecionado)
                            ListaTitulosDisponiveisSonhoSelecionados.Add(item);
                        else if (item.ValorDisponivel > 0)
                            ListaTitulosDisponiveisSonho.Add(item);

                    }
                }
            });
        }

        /// <summary>
        /// A bond taken by another dream raises an alert and is left unchanged; any other bond
        /// toggles its selection, runs the cap check against the target, and then refreshes the
        /// totals.
        /// </summary>
        private async Task ExecuteSelecionarTituloAsync(TituloParaSonho tituloParaSonho)
        {
            if (tituloParaSonho.EstaAlocadoEmOutroSonho)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Este título já está vinculado a outro sonho.", "OK");
            }
            else
            {
                tituloParaSonho.Selecionado = !tituloParaSonho.Selecionado;
                tituloParaSonho.TipoBotaoItem = tituloParaSonho.Selecionado
                            ? EnumTipoBotao.SELECIONADO
                            : EnumTipoBotao.SECUNDARIO;

                ExecuteVerificaSeValorUltrapassaPorcentagemDisponivelCommand(tituloParaSonho);
                CalculaTotalLiquido();
            }
        }

        /// <summary>
        /// Recomputes the slider value from the edited percentage; for example a net value of 2000
        /// at 40 percent gives 800, after which the totals are refreshed.
        /// </summary>
        private void ExecuteAlteraValorAproximado(TituloParaSonho tituloParaSonho)
        {
            if (tituloParaSonho == null)
                return;

            tituloParaSonho.ValorSelecionadoSliderFormatado =
                    UtilFormatacao.FormataNumeroComMoeda((tituloParaSonho.ValorLiquido * tituloParaSonho.PercentualTituloAlocadoSonhoEdicao) / 100, 2);
            tituloParaSonho.ValorSelecionadoSlider = (tituloParaSonho.ValorLiquido * tituloParaSonho.PercentualTituloAlocadoSonhoEdicao) / 100;

            CalculaTotalLiquido();
        }

        /// <summary>
        /// The displayed total is the sum of the selected bonds' slider values, while the button
        /// depends on their net values. For example, two selected bonds with net values 1000 and 0,
        /// at slider values 300 and 0, show 300 and enable the button, because 1000 is above zero.
        /// </summary>
        private void CalculaTotalLiquido()
        {
            double totalAtingirMeta
                = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider)
                + ListaTitulosDisponiveisSonhoSelecionados.Where(t => t.Selecionado).Sum(t => t.ValorSelecionadoSlider);

            double totalLiquido
               = ListaTitulosDisponiveisSonho.Where(t => t.Selecionado).Sum(t => t.ValorLiquido)
               + ListaTitulosDisponiveisSonhoSelecionados.Where(t => t.Selecionado).Sum(t => t.ValorLiquido);

            TotalLiquidoCalculadoFormatado = UtilFormatacao.FormataNumeroComMoeda(totalAtingirMeta, 2);
            IsBotaoHabilitado = totalLiquido > 0;
            TipoBotaoAcao = IsBotaoHabilitado
                            ? EnumTipoBotao.PRIMARIO
                            : EnumTipoBotao.DESABILITADO;
        }

        /// <summary>
        /// The dream object is changed only after every validation passes, so a rejected save
        /// leaves it as it was.
        /// </summary>
        private async Task ExecuteSalvarAsync()
        {
            await doAsync(async () =>
            {
                if (await ValidaInformacoesAsync())
                {
                    SonhoAlteracao.Nome = NomeSonho;
                    SonhoAlteracao.MetaAtingir = UtilFormatacao.StringDecimalToDouble(UtilFormatacao.RetirarCaracteresNaoNumericos(ValorMetaSonhoFormatado));
                    // VinculaTitulos only appends, so the list is replaced first; without that,
                    // bonds from the earlier linking would stay attached or appear twice.
                    SonhoAlteracao.ListaTitulosVinculados = new List<TituloParaSonho>();

                    VinculaTitulos(SonhoAlteracao);
                    await GravarSonhoAsync();
                }
            });
        }

        /// <summary>
        /// Saves the checked goal and leaves the editor.
        /// </summary>
        protected virtual async Task GravarSonhoAsync()
        {
            await _editarSonhoUseCase.EditarSonho(SonhoAlteracao);

            // The edited dream is fetched again by its code with bond returns refreshed, and the
            // first entry of the response is passed on, so the detail page receives the server's
            // current state and not the local copy.
            InvestorDreamGetResponse response = await _getSonhosUseCase.GetSonhos(
                       atualizaRentabilidadeTitulos: true, sonhoCodigo: new long?(SonhoAlteracao.Codigo));

            INavigationParameters parameters = new NavigationParameters
            {
                { "paramSonho", response.ListaSonho[0] }
            };

            // An absolute URI in Prism rebuilds the navigation stack, so the detail page sits
            // above the dream list and this editor is not left underneath it.
            await _navigationService.NavigateAsync("DrataDex:///Menu/TDNavigationPage/SonhoListaPage/SonhoDetalhePage", parameters);
        }

        /// <summary>
        /// Only empty text and the exact text "0,00" count as no target.
        /// </summary>
        protected bool IsMetaVazia() =>
            string.IsNullOrEmpty(ValorMetaSonhoFormatado) || ValorMetaSonhoFormatado.Equals("0,00");

        /// <summary>
        /// Checks run in order and stop at the first failure, each showing an alert: a missing
        /// name, an empty target, then no selected bond in either list.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            if (string.IsNullOrEmpty(NomeSonho) || NomeSonho.Equals("0,00"))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Informe um nome para o sonho.", "OK");
                return false;
            }


            if (IsMetaVazia())
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A meta do sonho deve ser maior que zero.", "OK");
                return false;
            }

            if (!ListaTitulosDisponiveisSonho.Any(t => t.Selecionado) && !ListaTitulosDisponiveisSonhoSelecionados.Any(t => t.Selecionado))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Escolha no mínimo um título para o sonho.", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each selected bond's edited percentage is rounded to two places, away from zero at
        /// midpoints, and becomes its stored percentage; 33.3333 becomes 33.33. Bonds from the
        /// available list are added first, then those from the linked list.
        /// </summary>
        private void VinculaTitulos(Sonho sonhoAVincular)
        {
            foreach (TituloParaSonho item in ListaTitulosDisponiveisSonho)
            {
                if (item.Selecionado)
                {
                    item.PercentualTituloAlocadoSonho = Math.Round(item.PercentualTituloAlocadoSonhoEdicao, 2, MidpointRounding.AwayFromZero);
                    sonhoAVincular.ListaTitulosVinculados.Add(item);
                }
            }

            foreach (TituloParaSonho item in ListaTitulosDisponiveisSonhoSelecionados)
            {
                if (item.Selecionado)
                {
                    item.PercentualTituloAlocadoSonho = Math.Round(item.PercentualTituloAlocadoSonhoEdicao, 2, MidpointRounding.AwayFromZero);
                    sonhoAVincular.ListaTitulosVinculados.Add(item);
                }
            }
        }

    }
}
