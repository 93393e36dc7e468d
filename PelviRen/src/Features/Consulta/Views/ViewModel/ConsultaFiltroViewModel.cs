/*
 * Backs a consultation filter screen. On arrival it reads the navigation origin, fills the
 * operation picker with labels for that origin, loads the logged user's financial institutions
 * sorted by name, and restores the last filter kept in the session. Applying the filter validates
 * the picker, dates and protocol number, then saves a copy with the raw picker index to the
 * session. It returns to the previous page carrying either a remapped filter or that raw copy,
 * depending on the origin. OnNavigatedTo must run before applying, because it sets the origin that
 * decides both the picker labels and which filter is sent back.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Enums;
using PelviRen.Models;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Consulta.Views.ViewModel
{
    public class ConsultaFiltroViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Set only in OnNavigatedTo; it chooses the picker labels and which of the two filters
        /// ExecuteAplicarFiltroAsync passes back.
        /// </summary>
        private EnumOrigemNavegacao origemNavegacao;
        private ObservableCollection<string> listaPickerItens;
        private readonly IDadosSessao _dadosSessao;
        /// <summary>
        /// A value of -1 means no picker option is chosen, and ExecuteAplicarFiltroAsync refuses to
        /// continue in that case.
        /// </summary>
        private int _itemPickerOperacaoSelectedIndex;

        public ObservableCollection<InstituicaoFinanceira> ListaInstituicoesFinanceiras { get; set; }

        public ObservableCollection<string> ListaPickerItens
        {
            get { return listaPickerItens; }
            set { SetProperty(ref listaPickerItens, value); }
        }

        public int ItemPickerOperacaoSelectedIndex
        {
            get { return _itemPickerOperacaoSelectedIndex; }
            set { SetProperty(ref _itemPickerOperacaoSelectedIndex, value); }
        }

        private string _dataInicio;

        public string DataInicio
        {
            get { return _dataInicio; }
            set { SetProperty(ref _dataInicio, value); }
        }

        private string _dataFim;

        public string DataFim
        {
            get { return _dataFim; }
            set { SetProperty(ref _dataFim, value); }
        }

        private string _numeroProtocolo;

        public string NumeroProtocolo
        {
            get { return _numeroProtocolo; }
            set { SetProperty(ref _numeroProtocolo, value); }
        }

        private InstituicaoFinanceira _instituicaoSelecionada;

        public InstituicaoFinanceira InstituicaoSelecionada
        {
            get { return _instituicaoSelecionada; }
            set { SetProperty(ref _instituicaoSelecionada, value); }
        }

        /// <summary>
        /// Each read of these properties builds a new TDCommand instance around the matching
        /// Execute method.
        /// </summary>
        public TDCommand FecharJanelaCommand => new TDCommand(async () => await ExecuteFecharJanelaAsync());

        public TDCommand AplicarFiltroCommand => new TDCommand(async () => await ExecuteAplicarFiltroAsync());

        /// <summary>
        /// Runs synchronously despite its name, since it only resets bound properties.
        /// </summary>
        public TDCommand LimparFiltroCommand => new TDCommand(ExecuteLimparFiltroAsync);

        public ConsultaFiltroViewModel(IPageDialogService pageDialogService, IServicoB3 servicoB3, IDadosSessao dadosSessao, INavigationService navigationService,
            IDadosSettings dadosSettings, ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _dadosSessao = dadosSessao;
            ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();
        }

        private async Task ExecuteFecharJanelaAsync() => await _navigationService.GoBackAsync();

        private async Task ExecuteAplicarFiltroAsync()
        {
            // Only the operation type is mandatory; dates, protocol and institution may stay
            // empty.
            if (ItemPickerOperacaoSelectedIndex == -1)
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Tipo da Operação é obrigatório.", "OK");
                return;
            }

            // Empty date fields are allowed and skip every date check below; only filled ones must
            // parse.
            if (!string.IsNullOrEmpty(DataInicio) && !UtilData.IsDate(DataInicio))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A data de início do período não é uma data válida.", "OK");
                return;
            }

            if (!string.IsNullOrEmpty(DataFim) && !UtilData.IsDate(DataFim))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A data de fim do período não é uma data válida.", "OK");
                return;
            }

            // Both dates must parse before the range is compared, so an end earlier than the start
            // is rejected. For example, a start of 10/05/2020 and an end of 01/05/2020 shows this
            // alert, while equal dates pass.
            if (UtilData.IsDate(DataInicio) && UtilData.IsDate(DataFim) && UtilData.IsData1MenorData2(UtilData.DateStringToDateTime(DataFim), UtilData.DateStringToDateTime(DataInicio)))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A data de fim do período deve ser maior que a data de início.", "OK");
                return;
            }

            if (UtilData.IsDate(DataInicio))
            {
                // The bounds 01/01/1753 and 31/12/9999 go through the same DateStringToDateTime as
                // the user input, so both sides are compared in the same way.
                if (UtilData.IsData1MenorData2(UtilData.DateStringToDateTime(DataInicio), UtilData.DateStringToDateTime("01/01/1753")) || UtilData.IsData1MaiorData2(UtilData.DateStringToDateTime(DataInicio), UtilData.DateStringToDateTime("31/12/9999")))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "As data de início do período deve estar entre 01/01/1753 e 31/12/9999.", "OK");
                    return;
                }
            }

            if (UtilData.IsDate(DataFim))
            {
                if (UtilData.IsData1MenorData2(UtilData.DateStringToDateTime(DataFim), UtilData.DateStringToDateTime("01/01/1753")) || UtilData.IsData1MaiorData2(UtilData.DateStringToDateTime(DataFim), UtilData.DateStringToDateTime("31/12/9999")))
                {
                    await _pageDialogService.DisplayAlertAsync("DrataDex", "As data de fim do período deve estar entre 01/01/1753 e 31/12/9999.", "OK");
                    return;
                }
            }

            // A filled protocol must parse as an int; the parsed value itself is discarded, and
            // the original string is what goes into the filter.
            if (!string.IsNullOrEmpty(NumeroProtocolo) && !int.TryParse(NumeroProtocolo, out int n))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "Número de Protocolo inválido.", "OK");
                return;
            }

            // The session copy stores the raw picker index as text, so OnNavigatedTo can convert
            // it straight back into ItemPickerOperacaoSelectedIndex.
            FiltroConsulta filtroConsultaParaSessao = new FiltroConsulta
            {
                TipoOperacao = ItemPickerOperacaoSelectedIndex == -1 ? null : ItemPickerOperacaoSelectedIndex.ToString(),
                DataInicio = DataInicio,
                DataFim = DataFim,
                NumeroProtocolo = NumeroProtocolo,
                InstituicaoSelecionada = InstituicaoSelecionada
            };

            // Remaps the picker index into the operation code sent for the Operacao origin. Since
            // -1 was rejected above, index 0 gives "1", indexes 1 to 4 give index plus one (for
            // example 2 gives "3"), and index 5 ("Outros") becomes 10 and so gives "11".
            int intTipoOperacao = 0;

            if (ItemPickerOperacaoSelectedIndex == 5)
            {
                intTipoOperacao = 10;
            }
            else
            {
                intTipoOperacao = ItemPickerOperacaoSelectedIndex;
            }

            FiltroConsulta filtroConsulta = new FiltroConsulta
            {
                TipoOperacao = intTipoOperacao <= 0 ? "1" : (intTipoOperacao + 1).ToString(),
                DataInicio = DataInicio,
                DataFim = DataFim,
                NumeroProtocolo = NumeroProtocolo,
                InstituicaoSelecionada = InstituicaoSelecionada
            };

            // Saved before navigating back, so the next visit to this screen reopens with the same
            // values.
            _dadosSessao.SalvarUltimoFiltroConsulta(filtroConsultaParaSessao);

            var parametros = new NavigationParameters();

            // Only the Operacao origin receives the remapped codes; every other origin receives
            // the raw-index copy that was also saved to the session.
            if (origemNavegacao == EnumOrigemNavegacao.Operacao)
            {
                parametros.Add("paramFiltroConsulta", filtroConsulta);
            }
            else
            {
                parametros.Add("paramFiltroConsulta", filtroConsultaParaSessao);
            }

            await _navigationService.GoBackAsync(parametros);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        private void CarregarListaInstituicoesFinanceirasUsuario()
        {
            // When no user is logged in, the method returns before clearing, so the institution
            // list keeps whatever it held before.
            if (!_dadosSessao.IsLogado())
                return;

            // Cleared before the user's list is read, so a user with no institutions ends up with
            // an empty list rather than stale entries.
            ListaInstituicoesFinanceiras.Clear();
            var usuario = _dadosSessao.ObterUsuarioLogado();

            if (usuario.ListaInstituicaoFinanceira == null || !usuario.ListaInstituicaoFinanceira.Any())
                return;

            if (!(ListaInstituicoesFinanceiras != null))
                ListaInstituicoesFinanceiras = new ObservableCollection<InstituicaoFinanceira>();

            // Adds a new InstituicaoFinanceira copied field by field for each institution, in
            // ascending order of Nome.
            foreach (var item in usuario.ListaInstituicaoFinanceira.OrderBy(x => x.Nome))
            {
                ListaInstituicoesFinanceiras.Add(new InstituicaoFinanceira
                {
                    Codigo = item.Codigo,
                    DadosOperacaoInstituicao = item.DadosOperacaoInstituicao,
                    Nome = item.Nome,
                    InstituicaoFinanceiraValorResgate = item.InstituicaoFinanceiraValorResgate
                });
            }
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            ListaPickerItens = new ObservableCollection<string>();

            origemNavegacao = (EnumOrigemNavegacao)parameters["OrigemNavegacao"];

            if (origemNavegacao == EnumOrigemNavegacao.Operacao)
            {
                ListaPickerItens.Add("Investimento");
                ListaPickerItens.Add("Investimento Programado");
                ListaPickerItens.Add("Resgate");
                ListaPickerItens.Add("Resgate Programado");
                ListaPickerItens.Add("Reinvestimento");
                ListaPickerItens.Add("Outros");
            }
            else
            {
                ListaPickerItens.Add("Todos");
                ListaPickerItens.Add("Investimento");
                ListaPickerItens.Add("Resgate");
                ListaPickerItens.Add("Reinvestimento");
            }

            CarregarListaInstituicoesFinanceirasUsuario();

            var ultimoFiltroConsulta = _dadosSessao.ObterUtimoFiltroConsulta();

            if (ultimoFiltroConsulta != null)
            {
                NumeroProtocolo = ultimoFiltroConsulta.NumeroProtocolo;
                DataInicio = ultimoFiltroConsulta.DataInicio;
                DataFim = ultimoFiltroConsulta.DataFim;
                // A null TipoOperacao restores "nothing selected" (-1); otherwise the stored raw
                // index is converted back to an int.
                ItemPickerOperacaoSelectedIndex = ultimoFiltroConsulta.TipoOperacao == null ? -1 : Convert.ToInt32(ultimoFiltroConsulta.TipoOperacao);
                InstituicaoSelecionada = ultimoFiltroConsulta.InstituicaoSelecionada;

                if (ItemPickerOperacaoSelectedIndex == 0)
                {
                    //Força o refresh de tela
                    ItemPickerOperacaoSelectedIndex = 1;
                    // SetProperty only raises a change when the value differs, so the detour
                    // through 1 makes sure the view is notified even if the index was already 0.
                    ItemPickerOperacaoSelectedIndex = 0;
                }
            }
            else
            {
                //Força o refresh de tela
                ItemPickerOperacaoSelectedIndex = 1;
                // With no saved filter, the picker defaults to its first option through the same
                // two-step assignment.
                ItemPickerOperacaoSelectedIndex = 0;
            }
        }

        private void ExecuteLimparFiltroAsync()
        {
            // Resets to the first option rather than -1, so a cleared filter still passes the
            // mandatory operation-type check when applied.
            ItemPickerOperacaoSelectedIndex = 0;
            DataInicio = null;
            DataFim = null;
            NumeroProtocolo = null;
            InstituicaoSelecionada = null;
        }
    }
}
