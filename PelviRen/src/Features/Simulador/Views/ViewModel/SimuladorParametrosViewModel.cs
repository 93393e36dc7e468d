/*
 * Backs the simulator's advanced-parameters screen. On first navigation it reads a Titulo and an
 * AdvancedSimulationDataResponse from the navigation parameters. It copies their numbers into
 * formatted string properties that the view binds to and the user edits. Recalcular validates the
 * redemption date and writes the edited strings back into that same response object. It then posts
 * a new simulation using the session's last amounts and navigates back with the result. Restaurar
 * padrões fetches a fresh response for the title's code and refills the fields; IPCA and Selic
 * expectations fall back on the session's last simulation data when the response has none.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Utils;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    /// <summary>
    /// Implements INavigatedAware so Prism calls OnNavigatedTo with the parameters sent by the
    /// previous page; the base class supplies the navigation, dialog and telemetry services and
    /// doAsync used below.
    /// </summary>
    public class SimuladorParametrosViewModel : TDBaseViewModel, INavigatedAware
    {
        public string NomeTitulo
        {
            get => _nomeTitulo;
            set => SetProperty(ref _nomeTitulo, value);
        }

        public string AnoTitulo
        {
            get => _anoTitulo;
            set => SetProperty(ref _anoTitulo, value);
        }

        public string LblInfoParametrosTrimestre
        {
            get => _lblInfoParametrosTrimestre;
            set => SetProperty(ref _lblInfoParametrosTrimestre, value);
        }

        public string ValorRentPrefixadaTitulo
        {
            get => _valorRentPrefixadaTitulo;
            set => SetProperty(ref _valorRentPrefixadaTitulo, value);
        }

        public string ValorTxAdminTd
        {
            get => _valorTxAdminTd;
            set => SetProperty(ref _valorTxAdminTd, value);
        }

        public string ValorRentLciLca
        {
            get => _valorRentLciLca;
            set => SetProperty(ref _valorRentLciLca, value);
        }

        public string ValorTxAdmFundoDi
        {
            get => _valorTxAdmFundoDi;
            set => SetProperty(ref _valorTxAdmFundoDi, value);
        }

        public string ValorExpecIpca
        {
            get => _valorExpecIpca;
            set => SetProperty(ref _valorExpecIpca, value);
        }

        public string ValorExpecSelic
        {
            get => _valorExpecSelic;
            set => SetProperty(ref _valorExpecSelic, value);
        }

        public string ValorTxCustodiaTd
        {
            get => _valorTxCustodiaTd;
            set => SetProperty(ref _valorTxCustodiaTd, value);
        }

        public string ValorRentCdb
        {
            get => _valorRentCdb;
            set => SetProperty(ref _valorRentCdb, value);
        }

        public string ValorRentFundoDi
        {
            get => _valorRentFundoDi;
            set => SetProperty(ref _valorRentFundoDi, value);
        }

        public string DataResgate
        {
            get => _dataResgate;
            set => SetProperty(ref _dataResgate, value);
        }

        /// <summary>
        /// Each read of this property builds a new TDCommand around the async handler, and the view
        /// uses whichever instance it read at binding time.
        /// </summary>
        public TDCommand RestaurarPadroesCommand => new TDCommand(async () => await ExecuteRestaurarPadroesAsync());

        public string CorTitulo
        {
            get => _corTitulo;
            set => SetProperty(ref _corTitulo, value);
        }

        public TDCommand RecalcularCommand => new TDCommand(async () => await ExecuteRecalcularAsync());

        public TDCommand ExibirInfoFundoDiCommand => new TDCommand(async () => await ExecuteExibirInfoFundoDiAsync());

        public TDCommand ExibirInfoIpcaCommand => new TDCommand(async () => await ExecuteExibirInfoIpcaAsync());

        public TDCommand ExibirInfoSelicCommand => new TDCommand(async () => await ExecuteExibirInfoSelicAsync());

        /// <summary>
        /// Server data for the current title. It is set in OnNavigatedTo and replaced in
        /// ExecuteRestaurarPadroesAsync. AtualizaParametros changes it in place before it is posted
        /// and handed back through navigation.
        /// </summary>
        private AdvancedSimulationDataResponse advancedSimulationDataResponse;

        /// <summary>
        /// Title received on navigation; it provides the header texts and the code used to reload
        /// defaults.
        /// </summary>
        private Titulo titulo;

        #region Propriedades da tela

        private string _nomeTitulo;
        private string _anoTitulo;
        private string _lblInfoParametrosTrimestre;
        private string _valorRentPrefixadaTitulo;
        private string _valorTxAdminTd;
        private string _valorRentLciLca;
        private string _valorTxAdmFundoDi;
        private string _valorExpecIpca;
        private string _valorExpecSelic;
        private string _valorTxCustodiaTd;
        private string _valorRentCdb;
        private string _valorRentFundoDi;
        private string _dataResgate;
        private string _corTitulo;

        #endregion

        private readonly IGetDadosSimulacaoAvancadaUseCase _getDadosSimulacaoAvancadaUseCase;

        private readonly IPostSimularUseCase _postSimularUseCase;

        private readonly IDadosSessao _dadosSessao;

        /// <summary>
        /// The base class keeps navigation, dialogs, telemetry and settings; this class keeps only
        /// the two use cases and the session store.
        /// </summary>
        public SimuladorParametrosViewModel(
            INavigationService navigationService,
            IDadosSettings dadosSettings,
            IDadosSessao dadosSessao,
            IGetDadosSimulacaoAvancadaUseCase getDadosSimulacaoAvancadaUseCase,
            IPostSimularUseCase postSimularUseCase,
            IPageDialogService pageDialogService,
            ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _getDadosSimulacaoAvancadaUseCase = getDadosSimulacaoAvancadaUseCase;
            _postSimularUseCase = postSimularUseCase;
            _dadosSessao = dadosSessao;
        }

        #region Interface navegacao

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// State is loaded only when NavigationMode is New, so returning to this page keeps
        /// whatever the user typed. Any exception, such as a missing key or a value of another
        /// type, is logged through telemetry and swallowed, and the fields set after the failing
        /// step stay unset.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    // The keys must match those set by the calling page; the response key is
                    // reused unchanged when navigating back from ExecuteRecalcularAsync.
                    titulo = (Titulo)parameters["paramSimuladorTitulo"];
                    advancedSimulationDataResponse = (AdvancedSimulationDataResponse)parameters["paramSimuladorParametrosResponse"];
                    NomeTitulo = titulo.NomeTituloFormatado;
                    AnoTitulo = titulo.AnoTitulo;
                    CorTitulo = titulo.CorTitulo;
                    LblInfoParametrosTrimestre = MontaTextoInfoParametrosTrimestre(advancedSimulationDataResponse.BizSts.DataHoraProcessamento);
                    SetaParametrosDefault();
                }
            }
            catch (Exception e)
            {
                _telemetria.LogarErro("[" + GetType().Name + "]", e, null);
            }
        }

        /// <summary>
        /// Takes only month and year from the processing timestamp: for month 5,
        /// UtilData.GetDescTrimestrePeloMes(5) supplies the quarter wording and the year is
        /// appended after it.
        /// </summary>
        private string MontaTextoInfoParametrosTrimestre(DateTime dataHoraProcessamento)
        {
            var ano = dataHoraProcessamento.Year;
            var mes = dataHoraProcessamento.Month;
            return $"Parâmetros referenciados no {UtilData.GetDescTrimestrePeloMes(mes)} trimestre de {ano}";
        }

        /// <summary>
        /// Fills the bound strings from advancedSimulationDataResponse, on first navigation and
        /// after restoring defaults. Product values are matched by CodigoProduto: code 3 feeds
        /// ValorRentLciLca, code 2 feeds ValorRentCdb, and code 5 feeds both fund fields.
        /// </summary>
        private void SetaParametrosDefault()
        {
            DataResgate = advancedSimulationDataResponse.Titulo.DataVencimento;
            ValorRentPrefixadaTitulo = UtilFormatacao.FormataNumeroSemMoeda(advancedSimulationDataResponse.Titulo.RentabilidadePrefixadaTitulo);
            ValorTxAdminTd = UtilFormatacao.FormataNumeroSemMoeda(advancedSimulationDataResponse.SimulacaoPadrao.TaxaAdministracaoTD);
            // The custody rate default is a fixed string, not read from the response;
            // AtualizaParametros later parses it into SimulacaoPadrao.TaxaCustodiaTD.
            ValorTxCustodiaTd = "0,20";
            ValorRentLciLca = UtilFormatacao.FormataNumeroSemMoeda(advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 3).Rentabilidade);
            // TaxaAdministracao goes through the nullable formatter, while the other product
            // values use FormataNumeroSemMoeda.
            ValorTxAdmFundoDi = UtilFormatacao.FormataNumeroSemMoedaNullable(advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 5).TaxaAdministracao);
            ValorRentCdb = UtilFormatacao.FormataNumeroSemMoeda(advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 2).Rentabilidade);
            ValorRentFundoDi = UtilFormatacao.FormataNumeroSemMoeda(advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 5).Rentabilidade);

            // Indexers stored in the session by the last simulation; below they serve as the
            // fallback source for the IPCA and Selic expectations.
            var lstIndexadoresUltimoRetorno = _dadosSessao.ObterUltimosDadosSimulacao().ListaSimulacaoAvancadaIndexadores;

            // Projections from the current response take priority, each matched by the exact
            // indexer name "IPCA" or "Taxa Selic".
            if (advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores != null && advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Count > 0)
            {
                var projecaoIpca = advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("IPCA"));
                var projecaoSelic = advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic"));
                if (projecaoIpca != null)
                {
                    ValorExpecIpca = UtilFormatacao.FormataNumeroSemMoeda(projecaoIpca.MediaProjecao);
                }
                if (projecaoSelic != null)
                {
                    ValorExpecSelic = UtilFormatacao.FormataNumeroSemMoeda(projecaoSelic.MediaProjecao);
                }
            }

            // The fallback applies only while the field is null or empty. ValorExpecIpca is not
            // reset at the start of this method, so a value left from an earlier call also blocks
            // it.
            if (string.IsNullOrEmpty(ValorExpecIpca) && lstIndexadoresUltimoRetorno != null && lstIndexadoresUltimoRetorno.Count > 0)
            {
                ValorExpecIpca = UtilFormatacao.FormataNumeroSemMoeda(lstIndexadoresUltimoRetorno.SingleOrDefault(i => i.Indexador.Equals("IPCA")).MediaProjecao);
            }

            // Same fallback for Selic, under the same condition on ValorExpecSelic.
            if (string.IsNullOrEmpty(ValorExpecSelic) && lstIndexadoresUltimoRetorno != null && lstIndexadoresUltimoRetorno.Count > 0)
            {
                ValorExpecSelic = UtilFormatacao.FormataNumeroSemMoeda(lstIndexadoresUltimoRetorno.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic")).MediaProjecao);
            }
        }

        #endregion

        #region Execução comandos

        /// <summary>
        /// Runs inside doAsync from the base class. Validation comes first, and a false result
        /// returns before any data is touched.
        /// </summary>
        private async Task ExecuteRecalcularAsync()
        {
            await doAsync(async () =>
            {
                if (!await ValidaInformacoesAsync())
                {
                    return;
                }

                // Amounts and simulation types come from the session's last simulation, so between
                // runs only the parameters edited on this screen change.
                var ultimosDadosSimulacao = _dadosSessao.ObterUltimosDadosSimulacao();
                var valorAporte = ultimosDadosSimulacao.ValorAporteMensal;
                var valorBrutoResgate = ultimosDadosSimulacao.ValorBrutoResgate;
                var valorAplicacao = ultimosDadosSimulacao.ValorInicial;
                var tipoAplicacao = ultimosDadosSimulacao.TipoAplicacao;
                var tipoSimulacao = ultimosDadosSimulacao.TipoSimulacao;

                // Must run before the post. It writes the edited strings into
                // advancedSimulationDataResponse, whose Titulo, SimulacaoPadrao and both lists are
                // the arguments passed next.
                AtualizaParametros();

                var response = await _postSimularUseCase.SimularInvestimento(
                    advancedSimulationDataResponse.Titulo,
                    valorAporte,
                    valorBrutoResgate,
                    valorAplicacao,
                    advancedSimulationDataResponse.SimulacaoPadrao,
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores,
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos,
                    tipoAplicacao,
                    tipoSimulacao);

                // These keys are read by the page being returned to. The extra
                // "paramSimuladorBackOrigemBotaoRecalcular" entry marks that the return came from
                // recalculating.
                var navigation = new NavigationParameters
                {
                    {"paramSimuladorTitulo", titulo},
                    {"paramSimuladorResponse", response},
                    {"paramSimuladorTipo", ultimosDadosSimulacao.TipoSimulador},
                    {"paramSimuladorTipoComAporte", ultimosDadosSimulacao.ComAporteMensal},
                    {"paramSimuladorParametrosResponse", advancedSimulationDataResponse},
                    {"paramSimuladorBackOrigemBotaoRecalcular", "origemBackRecalcular"},
                };
                await _navigationService.GoBackAsync(navigation);
            });
        }

        /// <summary>
        /// Parses each edited string with UtilFormatacao.StringDecimalToDouble and stores it on the
        /// existing response objects, so the instance later passed back through navigation carries
        /// the edits.
        /// </summary>
        private void AtualizaParametros()
        {
            advancedSimulationDataResponse.Titulo.DataVencimento = DataResgate;
            advancedSimulationDataResponse.Titulo.RentabilidadePrefixadaTitulo = UtilFormatacao.StringDecimalToDouble(ValorRentPrefixadaTitulo);
            advancedSimulationDataResponse.SimulacaoPadrao.TaxaAdministracaoTD = UtilFormatacao.StringDecimalToDouble(ValorTxAdminTd);
            advancedSimulationDataResponse.SimulacaoPadrao.TaxaCustodiaTD = UtilFormatacao.StringDecimalToDouble(ValorTxCustodiaTd);
            advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 3).Rentabilidade = UtilFormatacao.StringDecimalToDouble(ValorRentLciLca);
            advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 5).TaxaAdministracao = UtilFormatacao.StringDecimalToDouble(ValorTxAdmFundoDi);
            advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 2).Rentabilidade = UtilFormatacao.StringDecimalToDouble(ValorRentCdb);
            advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 5).Rentabilidade = UtilFormatacao.StringDecimalToDouble(ValorRentFundoDi);
            // The session's last IPCA and Selic entries supply the name and info text for any
            // entry created below, and the reference value the edited field is compared against.
            var indexadorIpcaUltimoRetorno = _dadosSessao.ObterUltimosDadosSimulacao().ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("IPCA"));
            var indexadorSelicUltimoRetorno = _dadosSessao.ObterUltimosDadosSimulacao().ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic"));

            // The IPCA entry is removed when the field is empty or when its parsed value prints
            // the same as the session's last projection. For example, a field parsing to 4.5
            // against a session projection of 4.5 gives equal ToString text, so the entry is
            // dropped from the list sent to the simulation.
            if (string.IsNullOrEmpty(ValorExpecIpca) || UtilFormatacao.StringDecimalToDouble(ValorExpecIpca).ToString().Equals(indexadorIpcaUltimoRetorno.MediaProjecao.ToString()))
            {
                advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.RemoveAll(i => i.Indexador.Equals("IPCA"));
            }
            else if (UtilFormatacao.StringDecimalToDouble(ValorExpecIpca) > 0)
            {
                // Reached only for a positive parsed value; zero or negative leaves the list as it
                // is. The new entry copies name and info text from the session entry and takes the
                // edited projection.
                var inxIpca = new SimulacaoIndexador()
                {
                    Indexador = indexadorIpcaUltimoRetorno.Indexador,
                    InformacaoProjecaoIndexador = indexadorIpcaUltimoRetorno.InformacaoProjecaoIndexador,
                    MediaProjecao = UtilFormatacao.StringDecimalToDouble(ValorExpecIpca),
                };

                // Adds the entry when the list has no IPCA item; otherwise it only overwrites the
                // existing item's MediaProjecao.
                if (advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Where(i => i.Indexador.Equals("IPCA")).Count() == 0)
                {
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Add(inxIpca);
                }
                else
                {
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("IPCA")).MediaProjecao = UtilFormatacao.StringDecimalToDouble(ValorExpecIpca);
                }
            }

            // Same rule for Selic: it is removed when empty or equal to the session's last
            // projection, and otherwise added or updated when positive.
            if (string.IsNullOrEmpty(ValorExpecSelic) || UtilFormatacao.StringDecimalToDouble(ValorExpecSelic).ToString().Equals(indexadorSelicUltimoRetorno.MediaProjecao.ToString()))
            {
                advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.RemoveAll(i => i.Indexador.Equals("Taxa Selic"));
            }
            else if (UtilFormatacao.StringDecimalToDouble(ValorExpecSelic) > 0)
            {
                var inxSelic = new SimulacaoIndexador()
                {
                    Indexador = indexadorSelicUltimoRetorno.Indexador,
                    InformacaoProjecaoIndexador = indexadorSelicUltimoRetorno.InformacaoProjecaoIndexador,
                    MediaProjecao = UtilFormatacao.StringDecimalToDouble(ValorExpecSelic),
                };

                // Mirrors the IPCA branch: add when no "Taxa Selic" item exists, else update its
                // MediaProjecao.
                if (advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Where(i => i.Indexador.Equals("Taxa Selic")).Count() == 0)
                {
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.Add(inxSelic);
                }
                else
                {
                    advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic")).MediaProjecao = UtilFormatacao.StringDecimalToDouble(ValorExpecSelic);
                }
            }
        }

        /// <summary>
        /// Only the redemption date is checked. An empty date passes, and a non-empty one must
        /// satisfy UtilData.IsDate. On failure an alert is shown, and false makes
        /// ExecuteRecalcularAsync return before AtualizaParametros runs.
        /// </summary>
        private async Task<bool> ValidaInformacoesAsync()
        {
            if (!String.IsNullOrEmpty(DataResgate) && !UtilData.IsDate(DataResgate))
            {
                await _pageDialogService.DisplayAlertAsync("DrataDex", "A data do resgate não é uma data válida.", "OK");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows an alert telling that the named field must be below 100,00 %.
        /// </summary>
        private async Task ExibeMensagemValidacaoPercentual(string nomeCampo)
        {
            await _pageDialogService.DisplayAlertAsync("DrataDex", $"O {nomeCampo} deve ser menor que 100,00 %.", "OK");
        }

        /// <summary>
        /// Replaces the whole response with a fresh one for titulo.Codigo and reapplies defaults.
        /// Edits already written into the previous object by AtualizaParametros are discarded with
        /// it.
        /// </summary>
        private async Task ExecuteRestaurarPadroesAsync()
        {
            await doAsync(async () =>
            {
                advancedSimulationDataResponse = await _getDadosSimulacaoAvancadaUseCase.GetDadosSimulacaoAvancada(titulo.Codigo);
                SetaParametrosDefault();
            });
        }

        /// <summary>
        /// Takes the IPCA info text from the current response, then from the session's last data.
        /// It shows an empty message when neither has an IPCA entry.
        /// </summary>
        private async Task ExecuteExibirInfoIpcaAsync()
        {
            var projecaoIpcaAtual = advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("IPCA"));
            string mensagem;
            if (projecaoIpcaAtual != null)
            {
                mensagem = projecaoIpcaAtual.InformacaoProjecaoIndexador;
            }
            else
            {
                var projecaoIpcaUltmoRetorno = _dadosSessao.ObterUltimosDadosSimulacao().ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("IPCA"));
                mensagem = projecaoIpcaUltmoRetorno != null ? projecaoIpcaUltmoRetorno.InformacaoProjecaoIndexador : "";
            }

            await _pageDialogService.DisplayAlertAsync("DrataDex", mensagem, "Ok");
        }

        /// <summary>
        /// Selic counterpart of ExecuteExibirInfoIpcaAsync, with the same two-level lookup and the
        /// same empty-message result when nothing matches.
        /// </summary>
        private async Task ExecuteExibirInfoSelicAsync()
        {
            var projecaoSelicAtual = advancedSimulationDataResponse.ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic"));
            string mensagem;
            if (projecaoSelicAtual != null)
            {
                mensagem = projecaoSelicAtual.InformacaoProjecaoIndexador;
            }
            else
            {
                var projecaoSelicUltmoRetorno = _dadosSessao.ObterUltimosDadosSimulacao().ListaSimulacaoAvancadaIndexadores.SingleOrDefault(i => i.Indexador.Equals("Taxa Selic"));
                mensagem = projecaoSelicUltmoRetorno != null ? projecaoSelicUltmoRetorno.InformacaoProjecaoIndexador : "";
            }

            await _pageDialogService.DisplayAlertAsync("DrataDex", mensagem, "Ok");
        }

        /// <summary>
        /// Shows the administration-fee information of the product with code 5 in the current
        /// response.
        /// </summary>
        private async Task ExecuteExibirInfoFundoDiAsync()
        {
            await _pageDialogService.DisplayAlertAsync("DrataDex", advancedSimulationDataResponse.ListaSimulacaoAvancadaProdutos.SingleOrDefault(p => p.CodigoProduto == 5).InformacaoTaxaAdministracao, "Ok");
        }

        #endregion
    }
}
