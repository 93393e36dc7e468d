/*
 * Loads the bonds offered for investing, lets the user pick one and set a desired monthly income,
 * asks the estimation use case for a result, and formats that result into display strings. On
 * arrival it resets the inputs to 500 and 0 and refills ListaTitulos. For a logged-in session it
 * also restores the first saved calculation, reselecting its bond and desired value. Each later
 * simulation by a logged-in user is stored through SalvarCalculoAsync, which keeps _calculoSalvo
 * as the single calculation it tracks. The cart and details commands pass the selected bond code
 * onward, so they need a selection, and the cart also needs a finished simulation.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;
using PelviRen.ValueObjects;

namespace PelviRen.Features.RendaMais.Views.ViewModel
{
    public class RendaMaisSimularViewModel : TDBaseViewModel, INavigatedAware

    {
        private bool _mostraResultado;
        private decimal _valorRendaDesejada;
        private string _valorRendaGarantida;
        private string _sugestaoAporteMensal;
        private string _rendaMensalText;
        private string _titulosNecessarios;
        private decimal _valorInvestimentoInicial;

        public ObservableCollection<TituloDisponivel> ListaTitulos { get; set; }
        public bool IsLogado { get; private set; }

        /// <summary>
        /// Set to false before each simulation and to true only after every result string is
        /// filled, so the result area never shows a mix of old and new values.
        /// </summary>
        public bool MostraResultado
        {
            get => _mostraResultado;
            set => SetProperty(ref _mostraResultado, value);
        }

        public decimal ValorRendaDesejada
        {
            get => _valorRendaDesejada;
            set => SetProperty(ref _valorRendaDesejada, value);
        }

        public string ValorRendaGarantida
        {
            get => _valorRendaGarantida;
            set => SetProperty(ref _valorRendaGarantida, value);
        }

        public string SugestaoAporteMensal
        {
            get => _sugestaoAporteMensal;
            set => SetProperty(ref _sugestaoAporteMensal, value);
        }

        public string RendaMensalText
        {
            get => _rendaMensalText;
            set => SetProperty(ref _rendaMensalText, value);
        }

        public string TitulosNecessarios
        {
            get => _titulosNecessarios;
            set => SetProperty(ref _titulosNecessarios, value);
        }

        public decimal ValorInvestimentoInicial
        {
            get => _valorInvestimentoInicial;
            set => SetProperty(ref _valorInvestimentoInicial, value);
        }

        private TituloDisponivel _tituloDisponivelSelecionado;

        public TituloDisponivel TituloDisponivelSelecionado
        {
            get => _tituloDisponivelSelecionado;
            set => SetProperty(ref _tituloDisponivelSelecionado, value);
        }

        private SimulacaoRendaMaisResponse _simulacaoReponse;

        public SimulacaoRendaMaisResponse SimulacaoResponse
        {
            get => _simulacaoReponse;
            set => SetProperty(ref _simulacaoReponse, value);
        }

        /// <summary>
        /// Each read of these properties builds a new TDCommand around the async method, so
        /// bindings never share one instance.
        /// </summary>
        public TDCommand SimularAposentadoriaCommand => new TDCommand(async () => await ExecuteSimularAposentadoria());

        public TDCommand SimularCommand => new TDCommand(async () => await ExecuteSimular());

        public TDCommand DetalhesCommand => new TDCommand(async () => await ExecuteDetalhes());

        private readonly IDadosSessao _dadosSessao;

        private readonly IGetTitulosRendaMaisUseCase _getTitulosRendaMais;
        private readonly IAtualizarCalculosUseCase _atualizarCalculos;
        private readonly ICalcularEstimativasUseCase _calcularEstimativas;
        private readonly IConsultarCalculosSalvosUsecase _consultarCalculosSalvos;
        private readonly ISalvarCalculosUseCase _salvarCalculos;
        private readonly IDeletarCalculosUseCase _deletarCalculos;

        /// <summary>
        /// The logged-in investor's saved calculation, restored on arrival and kept by each
        /// simulation.
        /// </summary>
        private CalculoRendaMaisResponse _calculoSalvo;

        public RendaMaisSimularViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IAtualizarCalculosUseCase atualizarCalculos,
            ICalcularEstimativasUseCase calcularEstimativas,
            IPageDialogService pageDialogService,
            IGetTitulosRendaMaisUseCase getTitulosRendaMais,
            ITelemetria telemetria,
            IConsultarCalculosSalvosUsecase consultarCalculosSalvos,
            ISalvarCalculosUseCase salvarCalculos,
            IDeletarCalculosUseCase deletarCalculos
        ) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _consultarCalculosSalvos = consultarCalculosSalvos;
            _salvarCalculos = salvarCalculos;
            _deletarCalculos = deletarCalculos;
            _dadosSessao = dadosSessao;
            _getTitulosRendaMais = getTitulosRendaMais;
            _atualizarCalculos = atualizarCalculos;
            _calcularEstimativas = calcularEstimativas;
            ListaTitulos = new ObservableCollection<TituloDisponivel>();

            MostraResultado = false;
        }

        #region Navigation

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// The defaults are set before the list loads, so a restored saved calculation then
        /// overwrites ValorRendaDesejada.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            ValorRendaDesejada = 500;
            ValorInvestimentoInicial = 0;
            await AtualizarListaTitulos();
        }

        #endregion Navigation

        private async Task AtualizarListaTitulos() =>
            await doAsync(async () =>
            {
                // Clearing first keeps repeated arrivals from adding the same bonds twice.
                ListaTitulos.Clear();

                var getTitulosResponse = await _getTitulosRendaMais.GetTitulos(TipoTransacao.INVESTIR);

                foreach (var titulo in getTitulosResponse.ListaTitulosDisponiveis)
                {
                    ListaTitulos.Add(titulo);
                }

                // Saved calculations are looked up only for a logged-in session, and only the
                // first one returned is used.
                if (!_dadosSessao.IsLogado()) { return; }
                _calculoSalvo = (await _consultarCalculosSalvos.ConsultarCalculosSalvos()).Data.FirstOrDefault();
                if (_calculoSalvo == null) { return; }
                // If the saved bond is not in the new list, FirstOrDefault leaves the selection
                // null, and simulating does nothing until the user picks a bond.
                TituloDisponivelSelecionado = ListaTitulos.FirstOrDefault(t => t.Titulo.Codigo == _calculoSalvo.Titulo.Codigo);
                ValorRendaDesejada = _calculoSalvo.Estimativa.Valor;
            });

        async System.Threading.Tasks.Task ExecuteSimularAposentadoria()
        {
            // With no bond selected the command returns before hiding the result, so the previous
            // result stays visible.
            if (TituloDisponivelSelecionado == null) return;

            MostraResultado = false;

            await doAsync(async () =>
            {
                // Sends the selected bond's code, the desired income and the initial investment,
                // and keeps the returned data in SimulacaoResponse for the cart command.
                var calculoEstimativasResponse = await _calcularEstimativas.CalcularEstimativas(
                    TituloDisponivelSelecionado.Titulo.Codigo,
                    ValorRendaDesejada,
                    ValorInvestimentoInicial,
                    0);

                SimulacaoResponse = calculoEstimativasResponse.Data;
                ValorRendaGarantida = UtilFormatacao.FormataNumeroComMoedaDecimal(ValorRendaDesejada, 2);
                // The suggested monthly contribution is the estimated monthly quantity times the
                // bond's unit value; for example, 0.5 times 100 gives 50, shown with two decimals.
                var sugestaoAporte = this.SimulacaoResponse.Calculo.QuantidadeEstimadaMensal * (decimal)TituloDisponivelSelecionado.Titulo.ValorTitulo;
                // A negative missing quantity is shown as "0".
                TitulosNecessarios = UtilFormatacao.StringDecimalToDouble(SimulacaoResponse.Calculo.QuantidadeFaltanteFormatada) < 0
                    ? "0"
                    : SimulacaoResponse.Calculo.QuantidadeFaltanteFormatada;
                // A negative suggestion is clamped to zero before formatting, so -20 is shown as
                // zero currency.
                SugestaoAporteMensal = UtilFormatacao.FormataNumeroComMoedaDecimal(sugestaoAporte > 0 ? sugestaoAporte : 0, 2);
                RendaMensalText = $"Renda mensal garantida em {TituloDisponivelSelecionado.Titulo.AnoTitulo}";
                MostraResultado = true;

                // Saving runs after MostraResultado is set, so the result is already visible when
                // the save starts.
                if (_dadosSessao.IsLogado()) { await SalvarCalculoAsync(); }
            });
        }

        /// <summary>
        /// Keeps one saved calculation: the same bond's is updated, another bond's is replaced.
        /// </summary>
        private async Task SalvarCalculoAsync()
        {
            // The bond code picks the branch below: a matching code updates, a different one
            // deletes and saves anew.
            var codigoTitulo = TituloDisponivelSelecionado.Titulo.Codigo;
            var calculo = new CalculoRendaMais(new CalculoRendaMaisRequest
            {
                Titulo = new TituloPublico(codigoTitulo),
                Estimativa = new EstimativaRendaMais(ValorRendaDesejada, Math.Max(0, SimulacaoResponse.Calculo.QuantidadeEstimadaMensal))
            });

            // With no saved calculation the null-conditional gives null, which never equals a
            // code, so this falls through to a plain save.
            if (_calculoSalvo?.Titulo.Codigo == codigoTitulo)
            {
                _calculoSalvo = (await _atualizarCalculos.AtualizarCalculos(calculo)).Data;
                return;
            }
            // The old calculation is deleted by its own bond code before the new one is saved, and
            // _calculoSalvo then holds what the save returns.
            if (_calculoSalvo != null) { await _deletarCalculos.DeletarCalculos(_calculoSalvo.Titulo.Codigo); }
            _calculoSalvo = (await _salvarCalculos.SalvarCalculos(calculo)).Data;
        }

        async System.Threading.Tasks.Task ExecuteSimular()
        {
            // Reads SimulacaoResponse.Calculo, so a simulation must have run first; the decimal
            // inputs are passed as double.
            INavigationParameters parameters = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", TituloDisponivelSelecionado.Titulo.Codigo },
                { "paramValInvestimentoInicial", (double)ValorInvestimentoInicial },
                { "paramQtdInvestimentoMensal", (double)SimulacaoResponse.Calculo.QuantidadeEstimadaMensal },
            };

            await _navigationService.NavigateAsync("RendaMaisCarrinhoPage", parameters);
        }

        /// <summary>
        /// Passes only the selected bond's code, so a bond must be selected first.
        /// </summary>
        public async System.Threading.Tasks.Task ExecuteDetalhes()
        {
            INavigationParameters parameters = new NavigationParameters
            {
                { "paramCodTituloRendaMaisInicial", TituloDisponivelSelecionado.Titulo.Codigo }
            };

            await _navigationService.NavigateAsync("RendaMaisDetalhesPage", parameters);
        }
    }
}
