/*
 * Fills a Prism container registry with every mapping the app resolves at runtime: a dialog,
 * shared services, feature repositories and use cases, page and view model pairs for navigation,
 * and the JSON serialization setup. RegisterTypesForInjection is the single entry point. It calls
 * the extension methods in one fluent chain, and each method returns the same registry it was
 * given. Services live once per container, repositories and use cases are built anew on each
 * resolution, and pages are found by navigation name. Apart from the HttpClient, the two
 * converters and the JSON objects, nothing is created here; the container builds everything else
 * when it is first resolved.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Prism.Ioc;
using System.Net.Http;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Features.Cadastro.GovBr.Data;
using PelviRen.Features.Cadastro.GovBr.Views;
using PelviRen.Features.Cadastro.GovBr.Views.ViewModel;
using PelviRen.Features.Cadastro.Tutorial.Views;
using PelviRen.Features.Cadastro.Tutorial.Views.ViewModel;
using PelviRen.Features.Cadastro.Views;
using PelviRen.Features.Cadastro.Views.ViewModel;
using PelviRen.Features.Consulta.Data;
using PelviRen.Features.Consulta.Domain;
using PelviRen.Features.Consulta.Views;
using PelviRen.Features.Consulta.Views.ViewModel;
using PelviRen.Features.Extrato.Data;
using PelviRen.Features.Extrato.Domain;
using PelviRen.Features.Extrato.Views;
using PelviRen.Features.Extrato.Views.ViewModel;
using PelviRen.Features.Inicio.Data;
using PelviRen.Features.Inicio.Domain;
using PelviRen.Features.Inicio.Views;
using PelviRen.Features.Inicio.Views.ViewModel;
using PelviRen.Features.Investir.Data;
using PelviRen.Features.Investir.Domain;
using PelviRen.Features.Investir.Views;
using PelviRen.Features.Investir.Views.ViewModel;
using PelviRen.Features.Login.Data;
using PelviRen.Features.Login.Domain;
using PelviRen.Features.Login.Views;
using PelviRen.Features.Login.Views.ViewModel;
using PelviRen.Features.MeusDados.Data;
using PelviRen.Features.MeusDados.Domain;
using PelviRen.Features.MeusDados.Views;
using PelviRen.Features.MeusDados.Views.ViewModel;
using PelviRen.Features.RendaMais.Data;
using PelviRen.Features.RendaMais.Domain;
using PelviRen.Features.RendaMais.Views;
using PelviRen.Features.RendaMais.Views.ViewModel;
using PelviRen.Features.Resgatar.Data;
using PelviRen.Features.Resgatar.Domain;
using PelviRen.Features.Resgatar.Views;
using PelviRen.Features.Resgatar.Views.ViewModel;
using PelviRen.Features.Senha.Data;
using PelviRen.Features.Senha.Domain;
using PelviRen.Features.Senha.Views;
using PelviRen.Features.Senha.Views.ViewModel;
using PelviRen.Features.Simulador.Data;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Features.Simulador.Views;
using PelviRen.Features.Simulador.Views.ViewModel;
using PelviRen.Features.Sonhos;
using PelviRen.Features.Sonhos.Data;
using PelviRen.Features.Sonhos.Domain;
using PelviRen.Features.Sonhos.Views;
using PelviRen.Features.Sonhos.Views.ViewModel;
using PelviRen.Features.Tutorial.Views;
using PelviRen.Features.Tutorial.Views.ViewModel;
using PelviRen.Features.Utils.Views;
using PelviRen.Features.Utils.Views.ViewModel;
using PelviRen.Features.WebView.Views;
using PelviRen.Features.WebView.Views.ViewModel;
using PelviRen.Integration;
using PelviRen.Seguranca;
using PelviRen.Servicos;

namespace PelviRen.Configuration
{
    /// <summary>
    /// The class is static so its methods can be extension methods on IContainerRegistry. Only
    /// RegisterTypesForInjection, AddRepositories and AddUseCases are visible outside it, so the
    /// other steps can run only through the chain.
    /// </summary>
    public static class DependencyInjectionConfiguration
    {
        /// <summary>
        /// Registers the dialog under Prism's default key, which is its class name, so code that
        /// opens it through the dialog service must pass "DialogNotification". Returning the
        /// registry lets the chain continue with AddServices.
        /// </summary>
        private static IContainerRegistry AddDialogs(this IContainerRegistry containerRegistry)
        {
            return containerRegistry.RegisterDialog<DialogNotification>();
        }

        /// <summary>
        /// Every mapping here is a singleton. The container creates the implementation the first
        /// time it is resolved and hands that same object to every later consumer for the
        /// container's lifetime. Any state these objects keep is therefore shared across all pages.
        /// A singleton that takes a transient dependency, such as a repository, keeps the one
        /// instance it received at construction for as long as it lives.
        /// </summary>
        private static IContainerRegistry AddServices(this IContainerRegistry containerRegistry)
        {
            // These three data holders are shared, so whatever one view model or service writes
            // through them is what every other consumer reads afterwards, until the container is
            // disposed.
            containerRegistry.RegisterSingleton<IDadosSeguranca, DadosSeguranca>();
            containerRegistry.RegisterSingleton<IDadosSessao, DadosSessao>();
            containerRegistry.RegisterSingleton<IDadosSettings, DadosSettings>();

            containerRegistry.RegisterSingleton<ITelemetria, Telemetria>();

            containerRegistry.RegisterSingleton<IBiometria, Biometria>();

            containerRegistry.RegisterSingleton<IServicoAutenticacao, ServicoAutenticacao>();

            containerRegistry.RegisterSingleton<IConexaoHttpForOpenBanking, ConexaoHttpForOpenBanking>();
            containerRegistry.RegisterSingleton<IConexaoHttpForLegacy, ConexaoHttpForLegacy>();

            // The integrations below take a plain HttpClient and send absolute addresses.
            containerRegistry.RegisterInstance(new HttpClient());
            // The RegisterInstance call above hands one HttpClient object to every type that asks
            // for HttpClient. A change to its BaseAddress, default headers or timeout would
            // therefore reach all of those types at once. This integration and the ones after it
            // are singletons, so any of them that takes the client holds it for the whole app
            // lifetime.
            containerRegistry.RegisterSingleton<IApplicationStaticInfoIntegration, ApplicationStaticInfoIntegration>();

            containerRegistry.RegisterSingleton<IGovBrInfoIntegration, GovBrInfoIntegration>();
            containerRegistry.RegisterSingleton<IGovBrSecurityIntegration, GovBrSecurityIntegration>();

            containerRegistry.RegisterSingleton<IAgenteDeCustodiaIntegration, AgenteDeCustodiaIntegration>();

            containerRegistry.RegisterSingleton<IServicoB3, ServicoB3>();

            containerRegistry.RegisterSingleton<IGovBrServices, GovBrServices>();
            containerRegistry.RegisterSingleton<IRegistroAparelho, RegistroAparelho>();
            containerRegistry.RegisterSingleton<IServicoAutenticacao, ServicoAutenticacao>();

            containerRegistry.RegisterSingleton<IRendaMaisService, RendaMaisService>();

            containerRegistry.RegisterSingleton<IAgenteDeCustodiaService, AgenteDeCustodiaService>();

            containerRegistry.RegisterSingleton<IParameterService, ParameterService>();
            containerRegistry.RegisterSingleton<IParameterIntegration, ParameterIntegration>();

            containerRegistry.RegisterSingleton<ICalculadoraRendaFixaIntegration, CalculadoraRendaFixaIntegration>();

            // Returning the registry lets RegisterTypesForInjection go straight on to
            // AddRepositories.
            return containerRegistry;
        }

        /// <summary>
        /// Register, unlike RegisterSingleton, is transient in Prism: each resolution builds a new
        /// repository. Two use cases resolved together therefore get different repository objects.
        /// Data cached inside a repository lasts only as long as the object that received it; state
        /// that must outlive a page belongs in the singletons from AddServices. This method is
        /// public, so it can also be called on its own outside the chain.
        /// </summary>
        public static IContainerRegistry AddRepositories(this IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<ISonhosRepository, SonhosRepository>();
            containerRegistry.Register<ILoginRepository, LoginRepository>();
            containerRegistry.Register<IConsultaRepository, ConsultaRepository>();
            containerRegistry.Register<IMeusDadosRepository, MeusDadosRepository>();
            containerRegistry.Register<ISenhaRepository, SenhaRepository>();
            containerRegistry.Register<IInicioRepository, InicioRepository>();
            containerRegistry.Register<ISimuladorRepository, SimuladorRepository>();
            containerRegistry.Register<IExtratoRepository, ExtratoRepository>();
            containerRegistry.Register<IInvestirRepository, InvestirRepository>();
            containerRegistry.Register<IResgatarRepository, ResgatarRepository>();
            containerRegistry.Register<IRendaMaisRepository, RendaMaisRepository>();
            containerRegistry.Register<IAgenteDeCustodiaRepository, AgenteDeCustodiaRepository>();
            return containerRegistry;
        }

        /// <summary>
        /// Use cases are transient too and are grouped by feature under the headings below. A view
        /// model built for a page gets fresh use cases each time that page is created. Every
        /// interface a constructor asks for must be registered before the first page or service
        /// needing it is resolved, or that resolution fails.
        /// </summary>
        public static IContainerRegistry AddUseCases(this IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IGetSonhosUseCase, GetSonhosUseCase>();
            containerRegistry.Register<IGetTitulosPorSonhoUseCase, GetTitulosPorSonhoUseCase>();
            containerRegistry.Register<IIncluirSonhoUseCase, IncluirSonhoUseCase>();
            containerRegistry.Register<IEditarSonhoUseCase, EditarSonhoUseCase>();
            containerRegistry.Register<IExcluirSonhoUseCase, ExcluirSonhoUseCase>();

            //Login
            containerRegistry.Register<IGetDadosCadastraisUseCase, GetDadosCadastraisUseCase>();
            containerRegistry.Register<IGetInstituicoesFinanceirasUseCase, GetInstituicoesFinanceirasUseCase>();
            containerRegistry.Register<IIncluirSonhoUseCase, IncluirSonhoUseCase>();
            containerRegistry.Register<IEditarSonhoUseCase, EditarSonhoUseCase>();
            containerRegistry.Register<IExcluirSonhoUseCase, ExcluirSonhoUseCase>();
            containerRegistry.Register<IHasRegistroAparelhoUseCase, HasRegistroAparelhoUseCase>();
            containerRegistry.Register<IPostAtivarAparelhoUseCase, PostAtivarAparelhoUseCase>();
            containerRegistry.Register<ISaveRegistroAparelhoUseCase, SaveRegistroAparelhoUseCase>();

            //Meus dados
            containerRegistry.Register<IGetDadosCadastraisUsuarioUseCase, GetDadosCadastraisUsuarioUseCase>();
            containerRegistry.Register<IGetInformacaoEstaticaUseCase, GetInformacaoEstaticaUseCase>();
            containerRegistry.Register<IAlterarSenhaUseCase, AlterarSenhaUseCase>();

            //Consulta
            containerRegistry.Register<IGetTaxasSemestraisUseCase, GetTaxasSemestraisUseCase>();
            containerRegistry.Register<ICancelarAgendamentoUseCase, CancelarAgendamentoUseCase>();
            containerRegistry.Register<IGetDetalheAgendamentoUseCase, GetDetalheAgendamentoUseCase>();
            containerRegistry.Register<IGetDetalheOperacaoUseCase, GetDetalheOperacaoUseCase>();
            containerRegistry.Register<IGetDetalheReinvestimentoUseCase, GetDetalheReinvestimentoUseCase>();
            containerRegistry.Register<IConsultarAgendamentoUseCase, ConsultarAgendamentoUseCase>();
            containerRegistry.Register<IConsultarOperacoesUseCase, ConsultarOperacoesUseCase>();
            containerRegistry.Register<IPagTesouroRequestPaymentRequestUseCase, PagTesouroRequestPaymentRequestUseCase>();

            //Resetar Senha
            containerRegistry.Register<IResetarSenhaUseCase, ResetarSenhaUseCase>();
            containerRegistry.Register<IAlterarSenhaExpiradaUseCase, AlterarSenhaExpiradaUseCase>();

            //Extrato
            containerRegistry.Register<IGetExtratoAnaliticoUseCase, GetExtratoAnaliticoUseCase>();
            containerRegistry.Register<IGetDadosGraficoRentabilidadeTituloUseCase, GetDadosGraficoRentabilidadeTituloUseCase>();

            //Inicio
            containerRegistry.Register<IGetExtratoConsolidadoUseCase, GetExtratoConsolidadoUseCase>();

            //Simulador
            containerRegistry.Register<IGetPrazosInvestimentoUseCase, GetPrazosInvestimentoUseCase>();
            containerRegistry.Register<IGetRemuneracaoOrientadorUseCase, GetRemuneracaoOrientadorUseCase>();
            containerRegistry.Register<IGetCupomInvestimentoOrientadorUseCase, GetCupomInvestimentoOrientadorUseCase>();
            containerRegistry.Register<IGetTitulosOrientadorUseCase, GetTitulosOrientadorUseCase>();
            containerRegistry.Register<IGetTitulosSimuladorUseCase, GetTitulosSimuladorUseCase>();
            containerRegistry.Register<IPostSimularUseCase, PostSimularUseCase>();
            containerRegistry.Register<IGetDadosSimulacaoAvancadaUseCase, GetDadosSimulacaoAvancadaUseCase>();
            containerRegistry.Register<IGetTitulosGeraisUseCase, GetTitulosGeraisUseCase>();
            containerRegistry.Register<IPostEnviarEmailSimulacaoUseCase, PostEnviarEmailSimulacaoUseCase>();

            //Investir
            containerRegistry.Register<ICalcularTaxasUseCase, CalcularTaxasUseCase>();
            containerRegistry.Register<IAgendarOperacaoUseCase, AgendarOperacaoUseCase>();
            containerRegistry.Register<IGetTitulosInvestirUseCase, GetTitulosInvestirUseCase>();
            containerRegistry.Register<IConfirmarInvestimentoUseCase, ConfirmarInvestimentoUseCase>();

            // Resgatar
            containerRegistry.Register<IGetTitulosUseCase, GetTitulosUseCase>();
            containerRegistry.Register<IGetDatasAgendamentoUseCase, GetDatasAgendamentoUseCase>();
            containerRegistry.Register<IPostAgendarOperacaoUseCase, PostAgendarOperacaoUseCase>();
            containerRegistry.Register<IPostCalcularTaxasUseCase, PostCalcularTaxasUseCase>();
            containerRegistry.Register<IPostConfirmarResgateUseCase, PostConfirmarResgateUseCase>();

            //Renda Mais
            containerRegistry.Register<IGetTitulosRendaMaisUseCase, GetTitulosRendaMaisUseCase>();
            containerRegistry.Register<IGetExtratoRendaMaisUseCase, GetExtratoRendaMaisUseCase>();
            containerRegistry.Register<IAtualizarCalculosUseCase, AtualizarCalculosUseCase>();
            containerRegistry.Register<ISalvarCalculosUseCase, SalvarCalculosUseCase>();
            containerRegistry.Register<IDeletarCalculosUseCase, DeletarCalculosUseCase>();
            containerRegistry.Register<ICalcularEstimativasUseCase, CalcularEstimativasUseCase>();
            containerRegistry.Register<IConsultarCalculosSalvosUsecase, ConsultarCalculosSalvosUsecase>();
            containerRegistry.Register<IGetDetalhesUseCase, GetDetalhesUseCase>();

            // Returning the registry lets the chain go on to AddNavigations.
            return containerRegistry;
        }

        /// <summary>
        /// Each call maps a page to its view model and uses the page's class name as the navigation
        /// key. A navigation request such as NavigateAsync("LoginPage") must use these exact names,
        /// and renaming a page class changes its key. Because each view model type is given
        /// explicitly, these pages do not rely on Prism's naming convention to find their view
        /// models. The container resolves a new page each time it is navigated to.
        /// </summary>
        private static IContainerRegistry AddNavigations(this IContainerRegistry containerRegistry)
        {
            //Sonhos
            containerRegistry.RegisterForNavigation<SonhoListaPage, SonhoListaViewModel>();
            containerRegistry.RegisterForNavigation<SonhoListaVaziaPage, SonhoListaVaziaViewModel>();
            containerRegistry.RegisterForNavigation<SonhoEdicaoPage, SonhoEdicaoViewModel>();
            containerRegistry.RegisterForNavigation<SonhoDetalhePage, SonhoDetalheViewModel>();
            containerRegistry.RegisterForNavigation<SonhoInclusaoPage, SonhoInclusaoViewModel>();

            //Login
            containerRegistry.RegisterForNavigation<LoginPage, LoginViewModel>();
            containerRegistry.RegisterForNavigation<LoginSenhaPage, LoginSenhaViewModel>();
            containerRegistry.RegisterForNavigation<LoginComBiometriaPage, LoginComBiometriaViewModel>();
            containerRegistry.RegisterForNavigation<AtivacaoAparelhoPage, AtivacaoAparelhoViewModel>();

            //Simulador
            containerRegistry.RegisterForNavigation<SimuladorPage, SimuladorViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorSelecaoSonhoPage, OrientadorSelecaoSonhoViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorSelecaoTempoPage, OrientadorSelecaoTempoViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorSelecaoRemuneracaoPage, OrientadorSelecaoRemuneracaoViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorSelecaoCupomPage, OrientadorSelecaoCupomViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorResultadoPage, OrientadorResultadoViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorDetalhesPage, SimuladorDetalhesViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorParametrosPage, SimuladorParametrosViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso1TitulosPage, SimuladorPasso1TitulosViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso2PerguntasPage, SimuladorPasso2PerguntasViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso3InvestirPage, SimuladorPasso3InvestirViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso3ResgatarPage, SimuladorPasso3ResgatarViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso4ModoInvestirPage, SimuladorPasso4ModoInvestirViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorPasso5AporteMensalPage, SimuladorPasso5AporteMensalViewModel>();
            containerRegistry.RegisterForNavigation<SimuladorResultadoPage, SimuladorResultadoViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorPasso1PerguntasPage, OrientadorPasso1PerguntasViewModel>();
            containerRegistry.RegisterForNavigation<OrientadorPasso2ResultadoPage, OrientadorPasso2ResultadoViewModel>();

            //Meus dados
            containerRegistry.RegisterForNavigation<MeusDadosPage, MeusDadosViewModel>();
            containerRegistry.RegisterForNavigation<MeusDadosAlterarSenhaPage, MeusDadosAlterarSenhaViewModel>();

            // Resgatar
            containerRegistry.RegisterForNavigation<ResgatarPage, ResgatarViewModel>();
            containerRegistry.RegisterForNavigation<ResgatarCarrinhoPage, ResgatarCarrinhoViewModel>();
            containerRegistry.RegisterForNavigation<ResgatarResumoHojePage, ResgatarResumoHojeViewModel>();
            containerRegistry.RegisterForNavigation<ResgatarResumoHojeApos18Page, ResgatarResumoHojeApos18ViewModel>();
            containerRegistry.RegisterForNavigation<ResgatarResumoAgendamentoPage, ResgatarResumoAgendamentoViewModel>();
            containerRegistry.RegisterForNavigation<ResgatarConfirmacaoSucessoPage, ResgatarConfirmacaoSucessoViewModel>();

            // Investir
            containerRegistry.RegisterForNavigation<InvestirPage, InvestirViewModel>();
            containerRegistry.RegisterForNavigation<InvestirCarrinhoPage, InvestirCarrinhoViewModel>();
            containerRegistry.RegisterForNavigation<InvestirResumoHojePage, InvestirResumoHojeViewModel>();
            containerRegistry.RegisterForNavigation<InvestirResumoHojeApos18Page, InvestirResumoHojeApos18ViewModel>();
            containerRegistry.RegisterForNavigation<InvestirResumoAgendamentoUnicoPage, InvestirResumoAgendamentoUnicoViewModel>();
            containerRegistry.RegisterForNavigation<InvestirResumoAgendamentoMensalPage, InvestirResumoAgendamentoMensalViewModel>();
            containerRegistry.RegisterForNavigation<InvestirSimuladorDetalhePage, InvestirSimuladorDetalheViewModel>();
            containerRegistry.RegisterForNavigation<InvestirConfirmacaoSucessoPage, InvestirConfirmacaoSucessoViewModel>();

            //Renda Mais
            containerRegistry.RegisterForNavigation<RendaMaisPage, RendaMaisViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisCarrinhoPage, RendaMaisCarrinhoViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisVazioPage, RendaMaisVazioViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisSimularPage, RendaMaisSimularViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisExtratoPage, RendaMaisExtratoViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisResumoPage, RendaMaisResumoViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisConfirmadoPage, RendaMaisConfirmadoViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisSobrePage, RendaMaisSobreViewModel>();
            containerRegistry.RegisterForNavigation<RendaMaisDetalhesPage, RendaMaisDetalhesViewModel>();

            // Extrato
            containerRegistry.RegisterForNavigation<ExtratoAnaliticoPage, ExtratoAnaliticoViewModel>();
            containerRegistry.RegisterForNavigation<ExtratoAnaliticoGraficoEvolucaoTituloPage, ExtratoAnaliticoGraficoEvolucaoTituloViewModel>();
            containerRegistry.RegisterForNavigation<SelecaoAnoMesPage, SelecaoAnoMesViewModel>();

            // Inicio
            containerRegistry.RegisterForNavigation<InicioLogadoPage, InicioLogadoViewModel>();
            containerRegistry.RegisterForNavigation<InicioNaoLogadoComTransicaoPage, InicioNaoLogadoComTransicaoViewModel>();
            containerRegistry.RegisterForNavigation<InicioOrientadorSimuladorPage, InicioOrientadorSimuladorViewModel>();

            // Consulta
            containerRegistry.RegisterForNavigation<ConsultaPage, ConsultaViewModel>();
            containerRegistry.RegisterForNavigation<ConsultaFiltroPage, ConsultaFiltroViewModel>();
            containerRegistry.RegisterForNavigation<ConsultaDetalheAgendamentoPage, ConsultaDetalheAgendamentoViewModel>();
            containerRegistry.RegisterForNavigation<ConsultaDetalheOperacaoPage, ConsultaDetalheOperacaoViewModel>();
            containerRegistry.RegisterForNavigation<ConsultaTaxaSemestralPage, ConsultaTaxaSemestralViewModel>();

            // Tutorial
            containerRegistry.RegisterForNavigation<ConhecaTesouroPage, ConhecaTesouroViewModel>();
            containerRegistry.RegisterForNavigation<PorqueInvestirPage, PorqueInvestirViewModel>();
            containerRegistry.RegisterForNavigation<ComoInvestirPage, ComoInvestirViewModel>();

            // Senha
            containerRegistry.RegisterForNavigation<AlteracaoSenhaExpiradaPage, AlteracaoSenhaExpiradaViewModel>();
            containerRegistry.RegisterForNavigation<EsqueceuSenhaPage, EsqueceuSenhaViewModel>();

            // Web Views
            containerRegistry.RegisterForNavigation<SobrePage, SobreViewModel>();
            containerRegistry.RegisterForNavigation<FaleConoscoPage, FaleConoscoViewModel>();
            containerRegistry.RegisterForNavigation<WebViewPagTesouroPage, WebViewPagTesouroViewModel>();

            // Utils
            containerRegistry.RegisterForNavigation<TDNavigationPage, TDNavigationPageViewModel>();
            // Menu has no Page suffix, so its navigation key is simply "Menu".
            containerRegistry.RegisterForNavigation<Menu, MenuViewModel>();

            // Cadastro
            containerRegistry.RegisterForNavigation<AindaNaoSouCadastradoPage, AindaNaoSouCadastradoViewModel>();
            containerRegistry.RegisterForNavigation<LoginNoGovBrPage, LoginNoGovBrViewModel>();
            containerRegistry.RegisterForNavigation<PerguntaDeSegurancaPage, PerguntaDeSegurancaViewModel>();
            containerRegistry.RegisterForNavigation<SuasInformacoesPage, SuasInformacoesViewModel>();
            containerRegistry.RegisterForNavigation<EscolhaCorretoraPage, EscolhaCorretoraViewModel>();
            containerRegistry.RegisterForNavigation<TutorialConcluidoPage, TutorialConcluidoViewModel>();
            // The view model's name does not follow the Page and ViewModel pairing used by the
            // other entries. This explicit pair is the only thing that links the two.
            containerRegistry.RegisterForNavigation<BemVindoModalPage, BemVindoViewModel>();
            containerRegistry.RegisterForNavigation<GovBrPage, GovBrViewModel>();
            containerRegistry.RegisterForNavigation<HelpGovBrPage, HelpGovBrViewModel>();
            containerRegistry.RegisterForNavigation<LiConcordoTermoPage, LiConcordoTermoViewModel>();
            containerRegistry.RegisterForNavigation<AumentoNivelSegurancaPage, AumentoNivelSegurancaViewModel>();
            containerRegistry.RegisterForNavigation<OtimaNoticiaPage, OtimaNoticiaViewModel>();

            // Returning the registry lets the chain finish with AddJsonSerializerSingleton.
            return containerRegistry;
        }

        /// <summary>
        /// Builds two JSON configurations that share the same two converter instances but differ in
        /// one way: only the JsonSerializer uses CamelCasePropertyNamesContractResolver. For
        /// example, a property DataVencimento holding a value is written as "DataVencimento"
        /// through jsonSettings and as "dataVencimento" through jsonSerializer; if its value is
        /// null, both leave it out. Code that resolves JsonSerializerSettings and code that
        /// resolves JsonSerializer will therefore produce different property names for the same
        /// object.
        /// </summary>
        private static IContainerRegistry AddJsonSerializerSingleton(this IContainerRegistry containerRegistry)
        {
            // StringEnumConverter writes enum values as their declared names instead of numbers
            // and accepts either names or numbers when reading. The camel-case resolver below
            // renames properties, not enum values, so enum text keeps its declared casing in both
            // configurations.
            var enumConverter = new StringEnumConverter();
            var tesouroDateTimeConverter = new TesouroDateTimeConverter();

            // DateTimeZoneHandling.Utc converts DateTime values to UTC on both write and read.
            // NullValueHandling.Ignore drops null members from the output and skips JSON nulls on
            // read, so the target property keeps whatever value it had before. Formatting.None
            // writes everything on one line with no indentation.
            var jsonSettings = new JsonSerializerSettings()
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.None
            };

            // Json.NET uses the first converter in this list whose CanConvert accepts a type, so
            // the order of these two additions matters only if both accept the same type.
            jsonSettings.Converters.Add(enumConverter);
            jsonSettings.Converters.Add(tesouroDateTimeConverter);

            // The camel-case resolver also camel-cases dictionary keys and overrides names set
            // through JsonProperty attributes. A payload that needs an exact mixed-case name
            // therefore cannot get it through this serializer by attribute alone.
            var jsonSerializer = new JsonSerializer()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.None
            };

            // The same converter objects are added here as in jsonSettings, so enum and date
            // handling match across both configurations; only property naming differs.
            jsonSerializer.Converters.Add(enumConverter);
            jsonSerializer.Converters.Add(tesouroDateTimeConverter);

            // Both objects are registered as instances, so every consumer shares them. Adding a
            // converter to either one at runtime changes serialization for everything that
            // resolves it.
            containerRegistry.RegisterInstance(jsonSettings);
            return containerRegistry.RegisterInstance(jsonSerializer);
        }

        /// <summary>
        /// The single entry point, taking the registry as a plain parameter and running every step
        /// in one chain. Nothing is resolved while the chain runs, so a type may be registered
        /// before or after the types its constructor needs. The whole chain must finish before the
        /// first page, dialog or service is resolved.
        /// </summary>
        public static void RegisterTypesForInjection(IContainerRegistry containerRegistry)
        {
            containerRegistry
                .AddDialogs()
                .AddServices()
                .AddRepositories()
                .AddUseCases()
                .AddNavigations()
                .AddJsonSerializerSingleton();
        }
    }
}
