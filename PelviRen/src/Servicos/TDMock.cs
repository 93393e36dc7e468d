/*
 * Builds fixed sample responses and model objects for the service layer; every member is static in
 * an abstract class, so it is used without instances. The three response builders report a
 * successful call with return code "0" and compose their payload from the smaller Get methods, so
 * changing one Get method changes every response that uses it. Each call creates new objects, so a
 * caller may modify what it receives without affecting later calls. Institution code 3 appears
 * both in the institution list and in the consolidated statement, which keeps the two sets of data
 * consistent.
 */
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using System;
using System.Collections.Generic;

namespace PelviRen.Servicos
{
  public abstract class TDMock
  {
    /// <summary>
    /// Sets only the return code; the other BizSts fields keep their defaults.
    /// </summary>
    private static BizSts GetBizSts(string codigo)
    {
      return new BizSts()
      {
        CodigoRetorno = codigo
      };
    }

    /// <summary>
    /// Runs synchronously despite the name and returns no Task; the registration data and
    /// institution list come from the same builders used elsewhere.
    /// </summary>
    public static InvestorRegistrationDataResponse ObterDadosCadastraisAsync()
    {
      return new InvestorRegistrationDataResponse()
      {
        DadosCadastrais = GetDadosCadastrais(),
        ListaInstituicaoFinanceira = GetInstituicoesFinanceiras(),
        DescricaoErroChamadaHTTP = "",
        SucessoChamadaHTTP = true,
        BizSts = GetBizSts("0")
      };
    }

    public static InvestorFinancialInstitutionResponse ObterListaInstituicaoFinanceiraUsuarioAsync()
    {
      return new InvestorFinancialInstitutionResponse()
      {
        ListaInstituicaoFinanceira = GetInstituicoesFinanceiras(),
        DescricaoErroChamadaHTTP = "",
        SucessoChamadaHTTP = true,
        BizSts = GetBizSts("0")
      };
    }

    public static InvestorConsolidatedInvestmentReportResponse ObterExtratoConsolidadoAsync()
    {
      // AnoMesPosicao is left null, so this response supplies no position month.
      return new InvestorConsolidatedInvestmentReportResponse()
      {
        ListaExtratoConsolidadoInstituicao = GetListaExtratoConsolidadoInstituicao(),
        AnoMesPosicao = null,
        DescricaoErroChamadaHTTP = "",
        SucessoChamadaHTTP = true,
        BizSts = GetBizSts("0")
      };
    }

    /// <summary>
    /// Every block and scheduling flag is false and the agent rate is zero.
    /// </summary>
    public static DadosOperacaoInstituicao GetDadosOperacaoInstituicao()
    {
      return new DadosOperacaoInstituicao()
      {
        BloqueadoInvestimento = false,
        BloqueadoResgate = false,
        CodigoCliente = 6358016,
        HabilitadoAgendamentoInvestimento = false,
        HabilitadoAgendamentoResgate = false,
        HabilitadoReinvestimento = false,
        TaxaAgente = 0.0,
        UsuarioEhOperador = false
      };
    }

    public static DadosCadastrais GetDadosCadastrais()
    {
      // Celular is null and AutorizacaoSMS is false, so this user has no phone for SMS.
      return new DadosCadastrais()
      {
        Email = "teste@investidor.example",
        Celular = null,
        Habilitado = true,
        AutorizacaoSMS = false,
        Nome = "João DrataDex",
        Suspenso = false
      };
    }

    public static List<InstituicaoFinanceira> GetInstituicoesFinanceiras()
    {
      return new List<InstituicaoFinanceira>()
        {
          new InstituicaoFinanceira()
          {
            Codigo = 3,
            Nome = "XP INVESTIMENTOS CCTVM S/A",
            DadosOperacaoInstituicao = GetDadosOperacaoInstituicao(),
            InstituicaoFinanceiraValorResgate = null
          }
        };
    }

    /// <summary>
    /// Builds the same institution that GetInstituicoesFinanceiras puts in its list, for callers
    /// that need one object instead of a list.
    /// </summary>
    public static InstituicaoFinanceira GetInstituicaoFinanceira()
    {
      return new InstituicaoFinanceira()
      {
        Codigo = 3,
        Nome = "XP INVESTIMENTOS CCTVM S/A",
        DadosOperacaoInstituicao = GetDadosOperacaoInstituicao(),
        InstituicaoFinanceiraValorResgate = null
      };
    }

    public static List<ExtratoConsolidadoInstituicao> GetListaExtratoConsolidadoInstituicao()
    {
      return new List<ExtratoConsolidadoInstituicao>()
        {
          new ExtratoConsolidadoInstituicao()
          {
            CdInstituicao = 3,
            ListaExtratoConsolidadoInstituicaoTitulo = GetExtratoConsolidadoInstituicaoTitulo(),
            ExtratoConsolidadoInstituicaoTotal = GetExtratoConsolidadoInstituicaoTotal(),
            NomeInstituicao = "XP INVESTIMENTOS CCTVM S/A",            
          }
        };
    }

    /// <summary>
    /// Builds three holdings, two on the IPCA indexer and one on SELIC; their quantities, invested
    /// values and net values add up to the totals, for example invested 58.21 + 38.62 + 218.46 =
    /// 315.29.
    /// </summary>
    public static List<ExtratoConsolidadoInstituicaoTitulo> GetExtratoConsolidadoInstituicaoTitulo()
    {
      return new List<ExtratoConsolidadoInstituicaoTitulo>()
          {
            new ExtratoConsolidadoInstituicaoTitulo()
            {
              CodigoInstituicao = 0,
              PossuiIOF = true,
              PossuiValorBloqueado = false,
              QuantidadeTotal = 0.02,
              Titulo = GetTitulo(22, "IPCA", "Tesouro IPCA+ 2025"),
              ValorBloqueado = 0.0,
              ValorBruto = 58.26,
              ValorIOF = 0.03,
              ValorIR = 0.0,
              ValorInvestido = 58.21,
              ValorLiquido = 58.23,
              ValorTaxaB3 = 0.0,
              ValorTaxaIF = 0.0
            },
            new ExtratoConsolidadoInstituicaoTitulo()
            {
              CodigoInstituicao = 0,
              PossuiIOF = true,
              PossuiValorBloqueado = false,
              QuantidadeTotal = 0.02,
              Titulo = GetTitulo(22, "IPCA", "Tesouro IPCA+ 2025"),
              ValorBloqueado = 0.0,
              ValorBruto = 38.38,
              ValorIOF = 0.03,
              ValorIR = 0.0,
              ValorInvestido = 38.62,
              ValorLiquido = 38.38,
              ValorTaxaB3 = 0.0,
              ValorTaxaIF = 0.0
            },
            new ExtratoConsolidadoInstituicaoTitulo()
            {
              CodigoInstituicao = 0,
              PossuiIOF = true,
              PossuiValorBloqueado = false,
              QuantidadeTotal = 0.02,
              Titulo = GetTitulo(17, "SELIC", "Tesouro Selic 2024"),
              ValorBloqueado = 0.0,
              ValorBruto = 219.06,
              ValorIOF = 0.05,
              ValorIR = 0.11,
              ValorInvestido = 218.46,
              ValorLiquido = 218.9,
              ValorTaxaB3 = 0.0,
              ValorTaxaIF = 0.0
            }
          };
    }

 

    public static ExtratoConsolidadoInstituicaoTotal GetExtratoConsolidadoInstituicaoTotal()
    {
      // Holds the totals for the three holdings: quantity is 0.02 × 3 = 0.06, and net value is
      // 58.23 + 38.38 + 218.9 = 315.51.
      return new ExtratoConsolidadoInstituicaoTotal()
      {
        QuantidadeTotal = 0.06,
        ValorBloqueado = 0.0,
        ValorBruto = 315.72,
        ValorInvestido = 315.29,
        ValorLiquido = 315.51
      };
    }

    /// <summary>
    /// The codigo and tipo arguments set the indexer, not the title itself: Titulo.Codigo is always
    /// 170 and DataVencimento is DateTime.MinValue. Called with no arguments, it gives the default
    /// name with indexer code 22 and type "IPCA".
    /// </summary>
    public static Titulo GetTitulo(int codigo = 22, string tipo = "IPCA", string nome = "Tesouro IPCA+ 2025" )
    {
      return new Titulo()
      {
        AdicionadoAoCarrinho = false,
        CdTipoTitulo = 0,
        CdTipoTransacao = 0,
        Codigo = 170,
        DataVencimento = new DateTime(),
        IsExibirCamposResgate = false,
        IsResgateTotal = false,
        JurosSemestrais = false,
        Nome = nome,
        TaxaInvestimentoAnual = 0.0,
        TaxaResgateAnual = 0.0,
        TextoBotaoCarrinho = "Selecionar",
        ValorDisponivelResgateFiltrado = 0.0,
        ValorMinimoInvestir = 0.0,
        ValorMinimoResgatar = 0.0,
        IndexadorTitulo = GetTipoTitulo(codigo, tipo)
      };
    }

    /// <summary>
    /// Despite the name, returns an Indexador built from the given code and name.
    /// </summary>
    public static Indexador GetTipoTitulo(int codigo, string tipo)
    {
      return new Indexador()
      {
        Codigo = codigo,
        Nome = tipo
      };
    }



  }
}
