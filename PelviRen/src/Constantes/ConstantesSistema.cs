/*
 * Holds compile-time constants shared across the app: environment names, the keys screens use to
 * pass data during navigation, product and advisor display texts, session-expiry markers, a page
 * size, external addresses and orientation tokens. All members but two are const strings, so code
 * that writes and reads a value under one of these keys agrees only through the string's text. C#
 * copies const values into every referencing assembly at compile time, so a changed value takes
 * effect only once every consumer is rebuilt. Nothing here holds state or runs code.
 */
namespace PelviRen.Constantes
{
    /// <summary>
    /// Static class with only const members, so it is never instantiated; the #region blocks only
    /// group members in the editor and affect neither names nor access.
    /// </summary>
    public static class ConstantesSistema
    {
        #region AMBIENTES
        /// <summary>
        /// This text equals the name of EnumAmbiente.PRODUCAO, and the next constant equals the
        /// name of CERTIFICACAO, so ToString() on those members yields the same strings;
        /// EnumAmbiente's other three members have no string here.
        /// </summary>
        public const string AMBIENTE_PRODUCAO = "PRODUCAO";
        public const string AMBIENTE_CERTIFICACAO = "CERTIFICACAO";
        #endregion

        #region APP

        /// <summary>
        /// Scheme-style prefix ending in "://"; keeping it in one constant gives any URI built on
        /// it a single spelling.
        /// </summary>
        public const string RAIZ_TD = "DrataDex://";

        #region Navegacao 

        //Tela Destino Apos Login
        public const string PARAM_TELA_DESTINO_APOS_LOGIN = "paramTelaDestinoAposLogin";

        //Parametros Enviados para a Tela de Login
        public const string PARAM_CPF_LOGIN = "paramCpfLogin";
        /// <summary>
        /// Every navigation key in this region has a distinct value; a new key must keep that,
        /// because code that looks entries up by text could not tell two constants with equal
        /// values apart.
        /// </summary>
        public const string PARAM_SENHA_LOGIN = "paramSenhaLogin";
        public const string PARAM_EMAIL_ATIVACAO = "paramEmailAtivacao";
        public const string PARAM_BACK_ORIGEM_LOGIN = "paramBackOrigemLogin";
        public const string PARAM_ATIVACAO_REALIZADA_SUCESSO = "paramAtivacaoRealizadaSucesso";
        public const string PARAM_ALTERACAO_SENHA_SUCESSO = "paramAlteracaoSenhaSucesso";
        public const string PARAM_ALTERACAO_SENHA_NOVA_SENHA = "paramAlteracaoSenhaNovaSenha";

        /// <summary>
        /// Several values from here on drop the "param" prefix the constant names suggest; only the
        /// value matters at run time, so renaming a constant is harmless, but editing its text cuts
        /// off any data stored under the old text.
        /// </summary>
        public const string PARAM_ANO_MES_ATUAL = "anoMesAtual";
        public const string PARAM_ANO_MES_SELECIONADO = "anoMesSelecionado";
        public const string PARAM_NAO_RECARREGAR_INSTITUICOES_FINANCEIRAS = "naoRecarregarInstituicoesFinanceiras";

        public const string PARAM_MENSAGEM_ERRO = "mensagemErro";
        

        //Dados Consulta Extrato Analitico-Consolidado
        public const string PARAM_ITEM_EXTRATO_CONSOLIDADO = "itemExtratoConsolidado";
        public const string PARAM_INSTITUICAO_FINANCEIRA = "instituicaoFinanceira";

        //Dados Transferencia para Extrato Analitico-Consolidado
        public const string PARAM_CONSOLIDATED_REPORT_ITEM_COD_TITULO = "consolidatedReportItemCodTitulo";
        public const string PARAM_CONSOLIDATED_REPORT_ITEM_COD_INSTITUICAO = "consolidatedReportItemCodInsituicao";
        
        //Dados Transferencia para Investir
        public const string PARAM_OPERATION_VALUE_AND_TAX_CALCULATION_RESPONSE = "operationValueAndTaxCalculationResponse";
        public const string PARAM_LISTA_TITULOS_CARRINHO = "paramListaTitulosCarrinho";

        //Dados Transferencia para Agendar
        public const string PARAM_AGEND_UNICO_DATA = "agendamentoUnicoData";
        public const string PARAM_AGEND_MENSAL_DATA_PRIM_APLICACAO = "agendamentoMensalDtPrimAplic";
        public const string PARAM_TIPO_INVESTIMENTO = "tipoInvestimento";
        public const string PARAM_AGEND_MENSAL_QTD_MESES = "agendamentoMensalQtdMeses";


        //Dados Transferencia para Sucesso no Investimento
        public const string PARAM_INVESTIMENTO_SUCESSO_NUM_PROTOCOLO = "numeroProtocolo";

        //Dados Transferencia para Confirmar Nova Senha
        public const string PARAM_FLUXO_CONFIRMACAO = "fluxoConfirmacao";


        //Parametros Enviados para a Tela Sessao Expirada
        public const string PARAM_SESSAO_EXPIRADA = "paramSessaoExpirada";


        //Parametros Enviados para a Tela de Grafico de Evolucao
        public const string PARAM_GRAFICO_EVOLUCAO_COD_TITULO = "paramCodigoTitulo";
        /// <summary>
        /// The keys in this group line up with the parameters of GetDadosGraficoRentabilidadeTitulo
        /// (title code, quantity, application date, position date, contracted rate), which takes
        /// all of them except the title code as strings.
        /// </summary>
        public const string PARAM_GRAFICO_EVOLUCAO_NOME_TITULO = "paramNomeTitulo";
        public const string PARAM_GRAFICO_EVOLUCAO_DATA_APLICACAO = "paramDataAplicacao";
        public const string PARAM_GRAFICO_EVOLUCAO_VALOR_BRUTO = "paramValorBruto";
        public const string PARAM_GRAFICO_EVOLUCAO_QTD_TITULO = "paramQtdTitulo";
        public const string PARAM_GRAFICO_EVOLUCAO_DT_POSICAO = "paramDtPosicao";
        public const string PARAM_GRAFICO_EVOLUCAO_RENTABILIDADE_CONTRATADA = "rentabilidadeContratada";
        public const string PARAM_GRAFICO_EVOLUCAO_RENTABILIDADE_ACUMULADA = "rentabilidadeacumuldada";
        public const string PARAM_MODEL_GRAFICO_TITULO = "paramModelGraficoTitulo";
        public const string PARAM_MANTER_BIOMETRIA_LIGADA = "paramManterBiometriaLigada";

        //Parametros Enviados para a tela de Consulta de Agendamentos e Operacoes
        public const string PARAM_SONHO = "paramSonho";
        public const string PARAM_BACK_ORIGEM_FILTRO_CONSULTA = "paramFiltroConsulta";

        //Parametros Enviados para a tela de Detalhes dos Agendamentos e Operacoes
        public const string PARAM_DETALHE_AGENDAMENTO_CD_TIPO_AGEND = "paramDetalheAgendamentoTipo";
        public const string PARAM_DETALHE_AGENDAMENTO_NUM_PROTOCOLO = "paramDetalheAgendamentoProtocolo";
        public const string PARAM_DETALHE_AGENDAMENTO_SITUACAO_PROTOCOLO = "paramSituacaoProtocolo";
        public const string PARAM_BACK_ORIGEM_CANCELAR_AGEND_SUCESSO = "paramBackCancelarAgendSucesso";


        //Parametros Enviados para a tela do Simulador Inicial
        public const string PARAM_SIMULADOR_TITULO = "paramSimuladorTitulo";
        public const string PARAM_SIMULADOR_TIPO = "paramSimuladorTipo";
        public const string PARAM_SIMULADOR_PRAZO_SELECIONADO = "paramSimuladorPrazoSelecionado";
        public const string PARAM_SIMULADOR_REMUNERACAO_SELECIONADA = "paramSimuladorRemuneracaoSelecionada";
        public const string PARAM_SIMULADOR_CUPOM_SELECIONADO = "paramSimuladorCupomSelecionado";
        public const string PARAM_SIMULADOR_VALOR_APLIC_MENSAL_INVEST = "paramSimuladorValorAplicMensalInvest";
        /// <summary>
        /// Differs from PARAM_SIMULADOR_VALOR_INI_INVEST further down only by the "OuResgate"
        /// suffix, so data written under one key is not read by code using the other.
        /// </summary>
        public const string PARAM_SIMULADOR_VALOR_INI_INVEST_OU_RESG = "paramSimuladorValorIniInvestOuResgate";
        public const string PARAM_SIMULADOR_VALOR_RESG = "paramSimuladorValorResg";

        //Parametros Enviados para a tela do Grafico Evolucao (apos o Simulador)
        public const string PARAM_SIMULADOR_SIMULAR_RESPONSE = "paramSimuladorResponse";
        public const string PARAM_SIMULADOR_VALOR_INI_INVEST = "paramSimuladorValorIniInvest";
        public const string PARAM_SIMULADOR_VALOR_TOTAL_INVEST = "paramSimuladorValorTotalInvest";
        public const string PARAM_SIMULADOR_DATA_RESG = "paramSimuladorDataResg";
        public const string PARAM_SIMULADOR_LISTA_DADOS_PADRAO = "paramSimuladorListaDadosPadrao";
        public const string PARAM_SIMULADOR_GRAFICO_EVOLUCAO = "paramSimuladorGraficoEvolucao";
        /// <summary>
        /// The only double in this class. It is a plain number rather than a key, and because it is
        /// const it is folded into callers' expressions at compile time.
        /// </summary>
        public const double PARAM_SIMULADOR_TAXA_CUSTODIA_B3 = 0.25;

        public const string PARAM_DADOS_GRAFICO_EVOLUCAO = "paramDadosGraficoEvolucao";

        //Parametros Enviados para a tela do Grafico Rentabilidade
        public const string PARAM_SIMULADOR_GRAFICO_RENTABILIDADE = "paramSimuladorGraficoRentabilidade";
        public const string PARAM_SIMULADOR_TIPO_COM_APORTE = "paramSimuladorTipoComAporte";
        public const string PARAM_SIMULADOR_TIPO_APLICACAO = "paramSimuladorTipoAplicacao";
        /// <summary>
        /// The value reads "Parametros" where the name reads AVANCADO; it still differs from
        /// "paramSimuladorResponse", so the two simulator responses cannot overwrite each other.
        /// </summary>
        public const string PARAM_SIMULADOR_AVANCADO_RESPONSE = "paramSimuladorParametrosResponse";

        //Parametros Enviados para as telas de Origem de Navegacao ao Simular
        public const string PARAM_SIMULADOR_BACK_ORIGEM_BTN_RECALCULAR = "paramSimuladorBackOrigemBotaoRecalcular";

        //Parametros Enviados para as telas de Origem de Navegacao de Investir a Carrinho (do Orientador Virtual)
        public const string PARAM_INVESTIR_CARRINHO_ORIGEM_SIMULADOR_ORIENTADOR = "paramInvestirCarrinhoOrigemSimuladorOrientador";
        public const string PARAM_INVESTIR_CARRINHO_ORIGEM_SIM_ORI_NOME_TITULO = "paramInvestirCarrinhoOrigemSimOriNomeTitulo";


        //Parametros Enviados para as telas do Orientador Virtual
        public const string PARAM_ORIENTADOR_PRAZO = "paramOrientadorPrazo";
        public const string PARAM_ORIENTADOR_REMUNERACAO = "paramOrientadorRemuneracao";
        public const string PARAM_ORIENTADOR_CUPOM = "paramOrientadorCupom";
        public const string PARAM_ORIENTADOR_RESPONSE_OBTER_TITULOS = "paramOrientadorResponse";

        //Parametros Enviados para a tela de Detalhes da Operacao
        public const string PARAM_DETALHE_OPERACAO_TIPO_OP = "paramDetalhesOperacaoTipoOperacao";
        public const string PARAM_DETALHE_OPERACAO_NUM_PROTOCOLO = "paramDetalhesOperacaoNumeroProtocolo";
        public const string PARAM_DETALHE_OPERACAO_AGEND_NUM_PROTOCOLO = "paramDetalhesOperacaoAgendNumeroProtocolo";

        //Parametros Enviados para a tela de Rotinas para Deixar a Senha Pendente
        public const string PARAM_URL_PAG_TESOURO = "paramUrlPagTesouro";



        //Parametro chamada navegação para investir ou agendar
        public const string PARAM_ORIGEM_NAVEGACAO = "OrigemNavegacao";

        //Parâmetros de Titulo Renda Mais Inicial
        public const string PARAM_COD_TITULO_RENDA_MAIS = "paramCodTituloRendaMaisInicial";
        public const string PARAM_VAL_INVESTIMENTO_INICIAL = "paramValInvestimentoInicial";
        public const string PARAM_QTD_INVESTIMENTO_MENSAL = "paramQtdInvestimentoMensal";
        public const string PARAM_COD_INSTITUICAO_RENDA_MAIS = "paramCodInstituicaoRendaMaisInicial";
        public const string PARAM_NOM_INSTITUICAO_RENDA_MAIS = "paramNomInstituicaoRendaMaisInicial";

        #endregion

        #region NOMES PRODUTOS

        /// <summary>
        /// Display names for products. EnumProdutos holds numeric codes for four of them (1, 2, 3
        /// and 5), PRODUTO_TITULO has no enum member, and this class defines no mapping between the
        /// two.
        /// </summary>
        public const string PRODUTO_CDB = "CDB";
        public const string PRODUTO_FUNDO_DI = "Fundo DI";
        /// <summary>
        /// Contains "ç". An ordinal comparison treats it as different from plain "c", so a source
        /// text without the accent will not match.
        /// </summary>
        public const string PRODUTO_POUPANCA = "Poupança";
        public const string PRODUTO_LCILCA = "LCI/LCA";
        public const string PRODUTO_TITULO = "Título";

        #endregion

        #region CONSTANTES ORIENTADOR VIRTUAL

        /// <summary>
        /// CamelCase tokens rather than sentences, unlike the other advisor constants below.
        /// </summary>
        public const string ORIENTADOR_COMCUPOM = "comCupom";
        public const string ORIENTADOR_SEMCUPOM = "semCupom";

        /// <summary>
        /// From here to the picker heights, the values are full Portuguese phrases with spaces and
        /// accents (for example "Não sei"). Any equality check against them depends on the exact
        /// wording, accents and case.
        /// </summary>
        public const string ORIENTADOR_TODANOVENCIMENTO = "Toda no vencimento";
        public const string ORIENTADOR_SEMESTRALMENTE = "Semestralmente";

        public const string ORIENTADOR_NECESSIDADESEVENTUAIS = "Para necessidades eventuais";
        public const string ORIENTADOR_3E9ANOS = "Entre 3 a 9 anos";
        public const string ORIENTADOR_10OUMAIS = "10 anos ou mais";

        public const string ORIENTADOR_SABEREXATAMENTE = "Saber quanto vou ganhar";
        public const string ORIENTADOR_PRESERVARPODER = "Preservar poder de compra";
        public const string ORIENTADOR_NAOSEI = "Não sei";

        /// <summary>
        /// These heights are stored as strings, not numbers, so arithmetic needs parsing first:
        /// int.Parse("40") gives 40, and the two-line value is 20 more than the one-line value.
        /// </summary>
        public const string ORIENTADOR_ALTURA_PICKER_UMA_LINHA = "40";
        public const string ORIENTADOR_ALTURA_PICKER_DUAS_LINHAS = "60";
        #endregion

        #region CONSTANTES SESSAO ESPIRADA
        /// <summary>
        /// Upper-case texts with spaces. String == and Equals are ordinal and case-sensitive by
        /// default, so "Senha Expirada" does not equal BODY_SENHA_EXPIRADA.
        /// </summary>
        public const string BODY_CLIENT_ID_INVALIDO = "CLIENT ID INVALIDO";
        public const string BODY_SENHA_EXPIRADA = "SENHA EXPIRADA";

        /// <summary>
        /// These two markers differ only in their last three digits. Keep them distinct, or code
        /// that tells the two cases apart by value would see only one.
        /// </summary>
        public const string SESSAO_EXPIRADA_401 = "IndicadorSessaoExpirada401";
        public const string SESSAO_EXPIRADA_403 = "IndicadorSessaoExpirada403";
        #endregion

        #region TOKEN API PUBLICA

        /// <summary>
        /// Follows the same "Indicador..." style as the session-expiry markers but has its own
        /// value, so it never equals either of them.
        /// </summary>
        public const string TOKEN_API_PUBLICA_EXPIRADO = "IndicadorTokenApiPublicaExpirado";

        #endregion

        #region Extrato

        /// <summary>
        /// An int, matching the int? numeroItensPorPagina parameters of the extrato and consulta
        /// queries, so it passes without conversion. Used as a page size, 25 items fill pages of
        /// 10, 10 and 5.
        /// </summary>
        public const int EXTRATO_ANALITICO_NUMERO_ITENS_POR_PAGINA = 10;

        
        
        #endregion

        #region "URLS TD"

        /// <summary>
        /// Absolute https addresses on the same host, so moving that host means editing both.
        /// </summary>
        public const string URL_INSTITUICOES_FINANC_CAD_TD = "https://www.dratadex.com.br/conheca/bancos-e-corretoras.htm";
        public const string URL_FALE_CONOSCO_TD = "https://www.dratadex.com.br/central-de-atendimento/";

        #endregion

        #region NAVEGAÇÃO 

        /// <summary>
        /// Plain lower-case tokens; nothing in this class ties the orientation pair to
        /// IOrientationHandler.
        /// </summary>
        public const string NAVEGACAO_TELA_ANTERIOR = "tela_anterior";
        public const string ORIENTACAO_LANDSCAPE = "landscape";
        public const string ORIENTACAO_PORTRAIT = "portrait";
        #endregion

        #region OFFLINE
        /// <summary>
        /// Verbatim (@) literals, but neither contains a backslash, so the @ changes nothing. Both
        /// are complete store addresses, query strings included.
        /// </summary>
        public const string URL_GOOGLE_PLAY = @"https://play.google.com/store/apps/details?id=br.gov.fazenda.tesouro.td";
        public const string URL_APP_STORE = @"https://itunes.apple.com/us/app/dratadex-oficial/id1331929575?l=pt&ls=1&mt=8";
        #endregion

        #endregion

    }
}
