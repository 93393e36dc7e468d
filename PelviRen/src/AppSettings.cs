/*
 * Central static source of environment settings: a list of per-environment configuration objects
 * is searched once for the one that accepts PRODUCAO, and keys, client credentials, crypto values
 * and base URLs are then read through it. Base URLs go through ObtemUrlBase, which prefers the
 * PELVIREN_SERVIDOR environment variable over the configured host. The endpoint properties append
 * fixed paths to those bases. Static fields initialize in textual order on the first use of the
 * class, so the configuration must stay above anything that builds a URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelviRen.Configuration;
using PelviRen.Enums;
using Xamarin.Forms;

namespace PelviRen
{
    public static class AppSettings
    {
        public const EnumAmbiente AMBIENTE_APP = EnumAmbiente.PRODUCAO;

        public const int TIMEOUT_SEGUNDOS_CONEXAO_HTTP = 25;

        /// <summary>
        /// Candidates in search order; First returns the earliest whose ServiceLocator accepts the
        /// environment, so if two accept the same value the one listed first wins.
        /// </summary>
        private static readonly List<IAmbienteConfiguration> configurations = new List<IAmbienteConfiguration>
        {
            new DesenvolvimentoConfiguration(),
            new HomologacaoConfiguration(),
            new CertificacaoConfiguration(),
            new ProducaoConfiguration(),
            new SemAtivacaoConfiguration()
        };

        /// <summary>
        /// Resolved once during type initialization. If no entry accepts PRODUCAO, First throws
        /// InvalidOperationException, which surfaces as a TypeInitializationException on the first
        /// touch of AppSettings. This field must be declared before the URL fields below, because
        /// they call ObtemUrlBase during the same initialization and would otherwise read null.
        /// </summary>
        private static readonly IAmbienteConfiguration ambienteConfiguration = configurations.First(c => c.ServiceLocator(EnumAmbiente.PRODUCAO));

        // APIS

        public static string ENDPOINT_BASE_REGISTRO_ATIVACAO = ObtemUrlBase() + "/auth_webapitd/v1.0";
        /// <summary>
        /// The base URLs are plain static fields evaluated once at type initialization, so they
        /// read PELVIREN_SERVIDOR only then. They are also writable, and every getter built on them
        /// follows a later reassignment.
        /// </summary>
        public static string ENDPOINT_BASE_AUTENTICACAO_OAUTH = ObtemUrlBase() + "/webapitd";

        public static string ENDPOINT_BASE_FUNCIONAIS = ObtemUrlBase() + "/td/api/v1.0";
        /// <summary>
        /// The v1.1 base; TreasuryBondsDetailMarket and the OperationProtocol endpoints use it,
        /// while ENDPOINT_TreasuryBondsInfo uses the same path on v1.0.
        /// </summary>
        public static string ENDPOINT_BASE_FUNCIONAIS_OPERATION_PROTOCOL = ObtemUrlBase() + "/td/api/v1.1";

        /// <summary>
        /// Base for the simulator endpoints, most of which also appear in LISTA_APIS_PUBLICAS.
        /// </summary>
        public static string ENDPOINT_BASE_SIMULADOR = ObtemUrlBase() + "/std/api/v1.0";

        /// <summary>
        /// Lista de APIs que podem utilizar as chaves de registro antes de emitir o token.
        /// </summary>
        public static readonly List<string> LISTA_APIS_REGISTRO = new List<string>()
        {
            ENDPOINT_CryptoKeyRequest,
            ENDPOINT_CryptoKeyConfirmation
        };

        /// <summary>
        /// Like LISTA_APIS_REGISTRO, this list stores the endpoint strings as they are at type
        /// initialization, so reassigning a base field later leaves the old URLs in it. Both lists
        /// rely on the base fields above already being set; declared earlier, they would
        /// concatenate null bases and hold bare paths such as "/ApplicationStaticInfo".
        /// </summary>
        public static readonly List<string> LISTA_APIS_PUBLICAS = new List<string>()
        {
            ENDPOINT_ApplicationStaticInfo,
            ENDPOINT_InvestmentProfitability,
            ENDPOINT_InvestorPasswordReset,
            ENDPOINT_InvestorExpiredPasswordChange,
            ENDPOINT_TreasuryBondsInfo,
            ENDPOINT_AdvancedSimulationData,
            ENDPOINT_CouponPayment, 
            ENDPOINT_DeadlineSimulation, 
            ENDPOINT_InvestmentAdvisor, 
            ENDPOINT_Remuneration, 
            ENDPOINT_Simulation, 
            ENDPOINT_SimulationSendEmail,
            ENDPOINT_TreasuryBondsSimulator
        };

        /// <summary>
        /// Like the other Obtem accessors, this reads the configuration chosen at type
        /// initialization on every call.
        /// </summary>
        public static string[] ObtemChavesPublicasBackend()
        {
            return ambienteConfiguration.GetPublicKeys();
        }

        public static string ObtemCID()
        {
            // Any platform string other than exactly "iOS" (ordinal, case-sensitive) takes the
            // Android client ID, so every other platform gets the Android credentials.
            if (!Device.RuntimePlatform.Equals("iOS"))
            {
                return ambienteConfiguration.GetClientIdForAndroid();
            }

            return ambienteConfiguration.GetClientIdForIOS();
        }

        public static string ObtemCS()
        {
            // Uses the same iOS test as ObtemCID, so the secret always pairs with the client ID of
            // the same platform.
            if (!Device.RuntimePlatform.Equals("iOS"))
            {
                return ambienteConfiguration.GetClientSecretForAndroid();
            }

            return ambienteConfiguration.GetClientSecretForIOS();
        }

        public static string ObtemClientIdGovBr()
        {
            return ambienteConfiguration.GetClientIdGovBr();
        }

        public static bool ObtemBypassSslCertificate()
        {
            return ambienteConfiguration.BypassSslCertificate();
        }

        public static string ObtemSecretGovBr()
        {
            return ambienteConfiguration.GetSecretGovBr();
        }

        public static string GetInfoBaseAdressGovBr()
        {
            return ObtemServidorLocal() ?? ambienteConfiguration.GetInfoBaseAdressGovBr();
        }

        public static string GetSegurancaBaseAdressGovBr()
        {
            return ObtemServidorLocal() ?? ambienteConfiguration.GetSegurancaBaseAdressGovBr();
        }

        public static string ObtemChaveCriptografia()
        {
            return ambienteConfiguration.GetChaveCriptografia();
        }

        public static string ObtemVetorCriptografia()
        {
            return ambienteConfiguration.GetVetorCriptografia();
        }

        public static string ObtemUrlBase()
        {
            // With PELVIREN_SERVIDOR unset or empty, the configured base is returned. When it is
            // set to a value ending in "/", the slash is dropped, so ENDPOINT_BASE_FUNCIONAIS
            // becomes that value plus "/td/api/v1.0" with a single separator.
            return ObtemServidorLocal() ?? ambienteConfiguration.GetUrlBase();
        }

        /// <summary>
        /// The local back-end stand-in named by PELVIREN_SERVIDOR (e.g. http://127.0.0.1:5180), which then
        /// replaces the configured hosts, gov.br included; null when the variable is not set.
        /// </summary>
        private static string ObtemServidorLocal()
        {
            // Not cached, so getters that call this pick up changes to the variable made while the
            // app runs.
            var servidor = Environment.GetEnvironmentVariable("PELVIREN_SERVIDOR");
            // TrimEnd removes every trailing slash, not just one. An empty value counts as unset,
            // so the ?? fallbacks in the callers apply.
            return string.IsNullOrEmpty(servidor) ? null : servidor.TrimEnd('/');
        }

        #region ENDPOINTS

        public static string ENDPOINT_CryptoKeyRequest
        {
            get { return ENDPOINT_BASE_REGISTRO_ATIVACAO + "/CryptoKeyRequest"; }
        }

        public static string ENDPOINT_CryptoKeyConfirmation
        {
            get { return ENDPOINT_BASE_REGISTRO_ATIVACAO + "/CryptoKeyConfirmation"; }
        }

        /// <summary>
        /// The OAuth token and revoke endpoints live on the separate /webapitd base, not on the
        /// functional API base.
        /// </summary>
        public static string ENDPOINT_Oauth_Token
        {
            get { return ENDPOINT_BASE_AUTENTICACAO_OAUTH + "/oauth/token"; }
        }

        public static string ENDPOINT_Oauth_Revoke
        {
            get { return ENDPOINT_BASE_AUTENTICACAO_OAUTH + "/oauth/revoke"; }
        }
       
        public static string ENDPOINT_InvestorRegistrationData
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorRegistrationData"; }
        }

        public static string ENDPOINT_InvestorPasswordChange
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorPasswordChange"; }
        }

        public static string ENDPOINT_InvestorExpiredPasswordChange
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorExpiredPasswordChange"; }
        }

        public static string ENDPOINT_InvestorPasswordReset
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorPasswordReset"; }
        }

        public static string ENDPOINT_PagTesouroRequestPayment
        {
            // Unlike the getters built on the ENDPOINT_BASE_* fields, this getter and the other
            // ObtemUrlBase getters below read PELVIREN_SERVIDOR on every access.
            get { return ObtemUrlBase() + "/api/pagtesouro-integration/v1/request-payment"; }
        }

        public static string ENDPOINT_TreasuryBondsInfo
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/TreasuryBondsInfo"; }
        }

        public static string ENDPOINT_TreasuryBondsDetailMarket
        {
            // Same TreasuryBondsInfo path as ENDPOINT_TreasuryBondsInfo but on the v1.1 base; only
            // the v1.0 one is listed in LISTA_APIS_PUBLICAS.
            get { return ENDPOINT_BASE_FUNCIONAIS_OPERATION_PROTOCOL + "/TreasuryBondsInfo"; }
        }

        public static string ENDPOINT_TreasuryBondsDetail
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/TreasuryBondDetail"; }
        }

        public static string ENDPOINT_ApplicationStaticInfo
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/ApplicationStaticInfo"; }
        }

        public static string ENDPOINT_InvestorFinancialInstitution
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorFinancialInstitution"; }
        }

        public static string ENDPOINT_InvestorConsolidatedInvestmentReport
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorConsolidatedInvestmentReport"; }
        }

        public static string ENDPOINT_InvestorAnalyticalInvestmentReport
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorAnalyticalInvestmentReport"; }
        }

        public static string ENDPOINT_OperationValueAndTaxCalculation
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/OperationValueAndTaxCalculation"; }
        }

        public static string ENDPOINT_PositionSummary
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/PositionSummary"; }
        }

        public static string ENDPOINT_RedemptionAvailableDates
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/RedemptionAvailableDates"; }
        }

        public static string ENDPOINT_Investment
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/Investment"; }
        }

        public static string ENDPOINT_Redemption
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/Redemption"; }
        }

        public static string ENDPOINT_Scheduling
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/Scheduling"; }
        }

        public static string ENDPOINT_InvestmentProfitability
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestmentProfitability"; }
        }

        public static string ENDPOINT_InvestorDream
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/InvestorDream"; }
        }

        public static string ENDPOINT_DreamAvailableBonds
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/DreamAvailableBonds"; }
        }

        public static string ENDPOINT_SchedulingDetail
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/SchedulingDetail"; }
        }

        public static string ENDPOINT_ReinvestimentDetail
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/ReinvestimentDetail"; }
        }

        public static string ENDPOINT_OperationProtocol
        {
            get { return ENDPOINT_BASE_FUNCIONAIS_OPERATION_PROTOCOL + "/OperationProtocol"; }
        }

        public static string ENDPOINT_OperationProtocolDetail
        {
            get { return ENDPOINT_BASE_FUNCIONAIS_OPERATION_PROTOCOL + "/OperationProtocolDetail"; }
        }

        public static string ENDPOINT_SemiannualTax
        {
            get { return ENDPOINT_BASE_FUNCIONAIS + "/SemiannualTax"; }
        }

        public static string ENDPOINT_Retirements
        {
            get { return ObtemUrlBase() + "/api/td-calculator/v1/retirements"; }
        }

        public static string ENDPOINT_Calculator_Retirements
        {
            get { return ObtemUrlBase() + "/api/td/calculators-retirement/v1/calculate-retirements"; }
        }

        public static string ENDPOINT_Report_Retirments
        {
            get { return ObtemUrlBase() + "/api/td-report/v1/retirementconsolidatedreports"; }
        }

        public static string ENDPOINT_AgentesDeCustodia
        {
            get { return ObtemUrlBase() + "/api/custodies/v2/integrated-custodies-agents"; }
        }

        /// <summary>
        /// A field, not a property, so like the base fields it is fixed at type initialization. Its
        /// value ends in "/", so anything appended to it should not start with one, or the URL gets
        /// "//".
        /// </summary>
        public static string ENDPOINT_Parameters = ObtemUrlBase() + "/api/parameters/v2/parameters/";

        /// <summary>
        /// Also a field, so it is computed once at type initialization and ignores later changes to
        /// PELVIREN_SERVIDOR.
        /// </summary>
        public static string ENDPOINT_CalculateCurves = ObtemUrlBase() + "/api/bonds-calculation/v1/calculate-curves";

        public static string ENDPOINT_TreasuryBondsSimulator
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/treasurybondsimulator"; }
        }

        public static string ENDPOINT_Simulation
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/simulation"; }
        }

        public static string ENDPOINT_DeadlineSimulation
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/deadlinesimulation"; }
        }

        public static string ENDPOINT_CouponPayment
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/couponpayment"; }
        }

        public static string ENDPOINT_Remuneration
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/remuneration"; }
        }

        public static string ENDPOINT_InvestmentAdvisor
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/investmentadvisor"; }
        }

        public static string ENDPOINT_SimulationSendEmail
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/simulationsendemail"; }
        }

        public static string ENDPOINT_AdvancedSimulationData
        {
            get { return ENDPOINT_BASE_SIMULADOR + "/advancedsimulationdata"; }
        }

        #endregion

        #region AUTH GOVBR

        /// <summary>
        /// The gov.br properties are evaluated on each read, so each read goes back through the
        /// local-server check and the configuration.
        /// </summary>
        public static string SegurancaBaseAddress => GetSegurancaBaseAdressGovBr();

        /// <summary>
        /// "code" requests the OAuth 2.0 authorization code flow.
        /// </summary>
        public static string ResponseType => "code";

        public static string ClientId => ObtemClientIdGovBr();

        public static string Secret => ObtemSecretGovBr();

        /// <summary>
        /// Scopes are joined with '+', the form-encoded space, so they go into a query string as
        /// written. Encoding this again would turn each '+' into %2B.
        /// </summary>
        public static string Scope => @"openid+email+phone+profile+govbr_confiabilidades";

        public static string RedirectUri => ConfiguracoesCidadao.SchemaURLRetornaLogin + "://retornologinunico";

        /// <summary>
        /// Constant because the Android callback activity names the scheme in an attribute.
        /// </summary>
        public static class ConfiguracoesCidadao
        {
            public const string SchemaURLRetornaLogin = "dratadex";
        }

        public static string InfoBaseAddress => GetInfoBaseAdressGovBr();

        #endregion

        /// <summary>
        /// The page is named by a string, so renaming the page class is not caught by the compiler.
        /// </summary>
        public static string TelaInicial => "InicioNaoLogadoComTransicaoPage";

        /// <summary>
        /// Caminho para o banco de dados local
        /// </summary>
        public static string BancoDadosLocal => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tesouro.db");

        /// <summary>
        /// Quantidade máxima de tentativas para chamadas de serviços GET
        /// </summary>
        public static int RETENTATIVAS_GET => 3;

        #region Forma Integração gráfico rentabilidade

        public static int FormaIntegracaoGraficoRentabilidade => 551;

        #endregion

        public static string Parameter_Key => "PARAMETER_KEY_PLACEHOLDER";
        public static string Parameter_Vector => "PARAMETER_VECTOR_PLACEHOLDER";
    }
}
