using System;
using System.IO;
using System.Threading.Tasks;
using Backend;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Integration;
using PelviRen.Seguranca;
using PelviRen.Servicos;
using PhoneHost;
using Prism.Events;
using Xunit;

namespace PelviRen.Tests
{
    // The phone and its back end for tests that run the app against stubs/Backend: the Xamarin.Forms
    // platform of stubs/PhoneHost, the back end started in this process on a free loopback port and
    // PELVIREN_SERVIDOR pointing the app at it. Every test that touches AppSettings or sets
    // PELVIREN_DADOS belongs to this collection: AppSettings fixes its addresses when first touched.
    [CollectionDefinition("Ambiente")]
    public class AmbienteCollection : ICollectionFixture<AmbienteFixture>
    {
    }

    public class AmbienteFixture
    {
        public string Servidor { get; }

        public AmbienteFixture()
        {
            NovaPastaDados();
            Plataforma.Iniciar();
            Plataforma.Laco.Executar(InicializadorAparelho.RegistrarDependencias);
            Servidor = PhoneHost.Servidor.Iniciar();
            Environment.SetEnvironmentVariable("PELVIREN_SERVIDOR", Servidor);
        }

        /// <summary>The back end's state (investors, pending activations, market, operations).</summary>
        public Estado Backend => Estado.Atual;

        /// <summary>
        /// A freshly installed app: an empty data folder (preferences and secure storage).
        /// </summary>
        public void NovaPastaDados()
            => Environment.SetEnvironmentVariable("PELVIREN_DADOS", Path.Combine(Path.GetTempPath(), "pelviren-" + Guid.NewGuid().ToString("N")));

        /// <summary>
        /// The app's services on a freshly installed app, built as AddServices registers them
        /// (Configuration/DependencyInjectionConfiguration.cs): one of each, sharing the stores and
        /// the legacy connection.
        /// </summary>
        public ServicosApp NovoApp()
        {
            NovaPastaDados();
            return new ServicosApp();
        }

        /// <summary>
        /// The activation code the back end "mailed" for the device that registered this CPF.
        /// </summary>
        public async Task<string> CodigoAtivacaoAsync(ServicosApp app, string cpf)
        {
            var dvcId = await app.DadosSeguranca.ObterIdUnicoAppNoDispositivoAsync(cpf);
            lock (Backend.Trava)
                return Backend.Ativacoes[dvcId].Codigo;
        }

        /// <summary>
        /// Registers and activates this device for the CPF, then signs in, as the login and
        /// activation screens do; the session starts as the login's InicializarSessaoAsync does.
        /// </summary>
        public async Task EntrarAsync(ServicosApp app, string cpf, string senha)
        {
            await app.RegistroAparelho.RegistrarAparelhoAsync(cpf, senha);
            await app.RegistroAparelho.AtivarAparelhoAsync(cpf, senha, await CodigoAtivacaoAsync(app, cpf));
            var token = await app.Autenticacao.LoginAsync(cpf, senha);
            Assert.Equal("1", token.StatusLogin);
            app.DadosSessao.InicializarSessao(new Models.Usuario { CPF = cpf, Nome = token.NomeUsuario });
        }
    }

    public class ServicosApp
    {
        public DadosSeguranca DadosSeguranca { get; } = new DadosSeguranca();
        public DadosSessao DadosSessao { get; } = new DadosSessao();
        public Telemetria Telemetria { get; } = new Telemetria();
        public ConexaoHttpForLegacy Conexao { get; }
        public ServicoAutenticacao Autenticacao { get; }
        public RegistroAparelho RegistroAparelho { get; }
        public ServicoB3 ServicoB3 { get; }

        public ServicosApp()
        {
            // As AddJsonSerializer builds the settings the connection takes.
            var settings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc, NullValueHandling = NullValueHandling.Ignore };
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new TesouroDateTimeConverter());
            Conexao = new ConexaoHttpForLegacy(settings, DadosSessao, Telemetria);
            Autenticacao = new ServicoAutenticacao(Conexao, DadosSessao, DadosSeguranca, Telemetria);
            RegistroAparelho = new RegistroAparelho(DadosSeguranca, Conexao, Telemetria, new EventAggregator());
            var parametros = new ParameterService(new ParameterIntegration(new System.Net.Http.HttpClient()));
            ServicoB3 = new ServicoB3(Conexao, parametros, new CalculadoraRendaFixaIntegration(Conexao), Telemetria);
        }
    }
}
