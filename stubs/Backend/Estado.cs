// Stand-in for the back end's data store (investors, brokers, bonds, operations, schedules, goals):
// seeded from dados.json, kept in memory while the stand-in runs.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;

namespace Backend;

public class Investidor
{
    public string Cpf { get; set; }
    public string Senha { get; set; }
    public string Nome { get; set; }
    public DateTime Nascimento { get; set; }
    public string Email { get; set; }
    public string Celular { get; set; }
    public bool Bloqueado { get; set; }
    public bool SenhaExpirada { get; set; }
    public bool AvisoSms { get; set; }
    public int NivelGovBr { get; set; } = 1;
    public List<int> Instituicoes { get; set; } = new();
    public List<PosicaoInicial> Posicoes { get; set; } = new();
    public List<Sonho> Sonhos { get; set; } = new();
}

public class PosicaoInicial
{
    public int Instituicao { get; set; }
    public int Titulo { get; set; }
    public double Quantidade { get; set; }
    public DateTime Data { get; set; }
}

public class ContaGovBr
{
    public string Cpf { get; set; }
    public string Nome { get; set; }
    public string Email { get; set; }
    public string Celular { get; set; }
    public int Nivel { get; set; } = 1;
}

public class Instituicao
{
    public int Cd { get; set; }
    public string Nome { get; set; }
    public string Cnpj { get; set; }
    public string Email { get; set; }
    public bool UsaPagTesouro { get; set; }
    public double TaxaAnual { get; set; }
    public bool Investe { get; set; } = true;
    public bool Resgata { get; set; } = true;
    public bool Agenda { get; set; } = true;
}

public class TituloDados
{
    public int Cd { get; set; }
    public int Tipo { get; set; }
    public string TipoNome { get; set; }
    public string Nome { get; set; }
    public int Indexador { get; set; }
    public DateTime Vencimento { get; set; }
    public DateTime? Conversao { get; set; }
    public double TaxaCompra { get; set; }
    public double TaxaVenda { get; set; }
    public double PrecoCompra { get; set; }
    public double PrecoVenda { get; set; }
    public double Minimo { get; set; }
    public bool JurosSemestrais { get; set; }
    public bool Compra { get; set; } = true;
    public string Isin { get; set; }
    public string Caracteristicas { get; set; }
    public string Objetivo { get; set; }
    public string Renda { get; set; }
}

public class Mercado
{
    /// <summary>"auto" (open on weekdays between Abertura and Fechamento, after hours otherwise), "aberto", "fechado" (after hours: orders are scheduled), "suspenso", "encerrado".</summary>
    public string Situacao { get; set; } = "auto";
    public TimeSpan Abertura { get; set; } = new(9, 30, 0);
    public TimeSpan Fechamento { get; set; } = new(18, 0, 0);
}

public class Cliente
{
    public string Id { get; set; }
    public string Segredo { get; set; }
}

public class Projecoes
{
    public double Selic { get; set; } = 10.5;
    public double Ipca { get; set; } = 4.0;
    public double Igpm { get; set; } = 4.2;
    public double Cdi { get; set; } = 10.4;
    public double Poupanca { get; set; } = 6.17;
    public double CdbPctCdi { get; set; } = 105;
    public double LciPctCdi { get; set; } = 90;
    public double FundoDiPctCdi { get; set; } = 100;
    public double FundoDiTaxa { get; set; } = 1.0;
    public double TaxaB3 { get; set; } = 0.20;
}

public class Dados
{
    public List<Cliente> Clientes { get; set; } = new();
    public Cliente GovBr { get; set; } = new();
    public string CpfGovBrPadrao { get; set; }
    public string Parametro551 { get; set; } = "LEGADO";
    public Mercado Mercado { get; set; } = new();
    public Projecoes Projecoes { get; set; } = new();
    public List<Investidor> Investidores { get; set; } = new();
    public List<ContaGovBr> ContasGovBr { get; set; } = new();
    public List<Instituicao> Instituicoes { get; set; } = new();
    public List<TituloDados> Titulos { get; set; } = new();
    public Dictionary<string, string> InformacoesEstaticas { get; set; } = new();
}

public class ItemOperacao
{
    public int Titulo { get; set; }
    public double Quantidade { get; set; }
    public double PrecoUnitario { get; set; }
    public double Valor { get; set; }
    public double Taxa { get; set; }
    /// <summary>Deductions of a redemption (income tax, IOF and fees), fixed when it is made.</summary>
    public Valores Descontos { get; set; }
}

/// <summary>Operation types follow the app's EnumTipoOperacao (1 investment, 2 scheduled investment, 3 redemption, 4 scheduled redemption).</summary>
public class Operacao
{
    public int Numero { get; set; }
    public string Cpf { get; set; }
    public int Tipo { get; set; }
    public int Instituicao { get; set; }
    public DateTime Inclusao { get; set; }
    public DateTime Execucao { get; set; }
    public DateTime Liquidacao { get; set; }
    public string Situacao { get; set; }
    public bool Cancelada { get; set; }
    public int? Agendamento { get; set; }
    public List<ItemOperacao> Itens { get; set; } = new();
    public string PagamentoId { get; set; }
    public string PagamentoSituacao { get; set; }
    public DateTime? PagamentoData { get; set; }
    public double Valor => Math.Round(Itens.Sum(i => i.Valor), 2);
}

/// <summary>Schedule types follow EnumTipoAgendamento (1 investment, 2 redemption); durations EnumDuracaoAgendamento.</summary>
public class Agendamento
{
    public int Numero { get; set; }
    public string Cpf { get; set; }
    public int Tipo { get; set; }
    public int Instituicao { get; set; }
    public int Duracao { get; set; }
    public string Detalhe { get; set; }
    public int Modalidade { get; set; }
    public DateTime Inicio { get; set; }
    public DateTime Inclusao { get; set; }
    public bool Cancelado { get; set; }
    public List<ItemOperacao> Itens { get; set; } = new();
    public List<DateTime> Executadas { get; set; } = new();
}

public class AlocacaoSonho
{
    public int Titulo { get; set; }
    public double Percentual { get; set; }
}

public class Sonho
{
    public int Cd { get; set; }
    public string Nome { get; set; }
    public double Meta { get; set; }
    public string Imagem { get; set; }
    public List<AlocacaoSonho> Titulos { get; set; } = new();
}

public class CalculoRendaMais
{
    public int Id { get; set; }
    public string Cpf { get; set; }
    public string Participante { get; set; }
    public int Titulo { get; set; }
    public double RendaDesejada { get; set; }
    public double QuantidadeMensal { get; set; }
}

public record Token(string Cpf, DateTime Expira, bool GovBr = false);
public record AtivacaoPendente(string Cpf, string DvcId, CertificateRequest Csr, string Codigo);
public record CodigoGovBr(string Cpf, string ClientId, string RedirectUri, string Nonce);

public class Estado
{
    /// <summary>The running stand-in's state, so an in-process host can change it without an endpoint (e.g. Dados.Mercado.Situacao).</summary>
    public static Estado Atual { get; set; }

    public readonly object Trava = new();
    public Dados Dados { get; }
    public Dictionary<string, Token> Tokens { get; } = new();
    public Dictionary<string, AtivacaoPendente> Ativacoes { get; } = new();
    public Dictionary<string, List<string>> Certificados { get; } = new();
    public Dictionary<string, CodigoGovBr> CodigosGovBr { get; } = new();
    public List<Operacao> Operacoes { get; } = new();
    public List<Agendamento> Agendamentos { get; } = new();
    public List<CalculoRendaMais> CalculosRendaMais { get; } = new();
    /// <summary>The simulations "mailed" (address, text), in order.</summary>
    public List<(string Email, string Texto)> EmailsSimulacao { get; } = new();
    /// <summary>The simulations asked for (single "U" or monthly "A"; invest "A" or redemption goal "R"; amounts), in order.</summary>
    public List<(string TipoAplicacao, string TipoSimulacao, double Inicial, double Mensal, double Resgate)> Simulacoes { get; } = new();
    public X509Certificate2 Ca { get; }
    private int proximoNumero = 100001;
    private int proximoSonho = 1;

    public Estado(string arquivo)
    {
        var opcoes = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
        Dados = JsonSerializer.Deserialize<Dados>(File.ReadAllText(arquivo), opcoes);
        var situacao = Environment.GetEnvironmentVariable("PELVIREN_MERCADO");
        if (!string.IsNullOrEmpty(situacao))
            Dados.Mercado.Situacao = situacao;
        var cpfGov = Environment.GetEnvironmentVariable("PELVIREN_GOVBR_CPF");
        if (!string.IsNullOrEmpty(cpfGov))
            Dados.CpfGovBrPadrao = cpfGov;

        using var chave = RSA.Create(2048);
        var req = new CertificateRequest("CN=PelviRen Backend CA,O=STN,C=BR", chave, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        Ca = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10));

        // Initial holdings become past investments, so history, positions and statements agree.
        foreach (var inv in Dados.Investidores)
        {
            foreach (var p in inv.Posicoes.OrderBy(p => p.Data))
            {
                var t = Titulo(p.Titulo);
                var preco = Calculos.PrecoEm(t, p.Data, true);
                NovaOperacao(inv.Cpf, 1, p.Instituicao, p.Data, new List<ItemOperacao>
                {
                    new() { Titulo = t.Cd, Quantidade = p.Quantidade, PrecoUnitario = preco, Valor = Math.Round(p.Quantidade * preco, 2), Taxa = t.TaxaCompra }
                }, "Realizada");
            }
            foreach (var s in inv.Sonhos)
                s.Cd = proximoSonho++;
        }
    }

    public int NovoNumero() => proximoNumero++;
    public int NovoSonho() => proximoSonho++;

    public Operacao NovaOperacao(string cpf, int tipo, int inst, DateTime execucao, List<ItemOperacao> itens, string situacao)
    {
        var op = new Operacao
        {
            Numero = NovoNumero(), Cpf = cpf, Tipo = tipo, Instituicao = inst, Inclusao = execucao < Agora ? execucao : Agora,
            Execucao = execucao, Liquidacao = Calculos.DiaUtil(execucao.Date.AddDays(1)), Situacao = situacao, Itens = itens
        };
        Operacoes.Add(op);
        return op;
    }

    public static DateTime Agora => DateTime.Now;

    public Investidor Investidor(string cpf) => Dados.Investidores.FirstOrDefault(i => i.Cpf == Digitos(cpf));
    public TituloDados Titulo(int cd) => Dados.Titulos.FirstOrDefault(t => t.Cd == cd);
    public Instituicao Instituicao(int cd) => Dados.Instituicoes.FirstOrDefault(i => i.Cd == cd);
    public static string Digitos(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

    /// <summary>Market state as the app's Mercado constants: 1 open, 2 suspended, 3 closed, 4 after hours (orders scheduled).</summary>
    public (int Codigo, string Descricao, DateTime Abertura, DateTime Fechamento) SituacaoMercado()
    {
        var m = Dados.Mercado;
        var hoje = Agora.Date;
        var abertura = hoje + m.Abertura;
        var fechamento = hoje + m.Fechamento;
        var codigo = (m.Situacao ?? "auto").ToLowerInvariant() switch
        {
            "aberto" => 1,
            "suspenso" => 2,
            "encerrado" => 3,
            "fechado" => 4,
            _ => Agora >= abertura && Agora < fechamento && Agora.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday) ? 1 : 4
        };
        if (codigo == 4 && Agora >= abertura)
        {
            abertura = Calculos.DiaUtil(hoje.AddDays(1)) + m.Abertura;
            fechamento = abertura.Date + m.Fechamento;
        }
        var descricao = codigo switch
        {
            1 => "Mercado aberto",
            2 => "Mercado suspenso",
            4 => $"Mercado fechado. Operações serão agendadas para {abertura:dd/MM/yyyy}",
            _ => "Mercado fechado"
        };
        return (codigo, descricao, abertura, fechamento);
    }

    /// <summary>Runs the scheduled operations whose dates have come (single, N months, until a date or until cancelled).</summary>
    public void ExecutarAgendamentos()
    {
        foreach (var ag in Agendamentos.Where(a => !a.Cancelado))
        {
            foreach (var data in Calculos.DatasAgendamento(ag).Where(d => d.Date <= Agora.Date && !ag.Executadas.Contains(d)))
            {
                ag.Executadas.Add(data);
                var itens = new List<ItemOperacao>();
                foreach (var i in ag.Itens)
                {
                    var t = Titulo(i.Titulo);
                    var preco = Calculos.PrecoEm(t, data, ag.Tipo == 1);
                    var qtd = ag.Tipo == 1 ? Math.Floor(i.Valor / preco * 100) / 100 : Math.Min(i.Quantidade > 0 ? i.Quantidade : Math.Floor(i.Valor / preco * 100) / 100, Calculos.Disponivel(this, ag.Cpf, ag.Instituicao, t.Cd, data));
                    if (qtd > 0)
                        itens.Add(new ItemOperacao { Titulo = t.Cd, Quantidade = qtd, PrecoUnitario = preco, Valor = Math.Round(qtd * preco, 2), Taxa = ag.Tipo == 1 ? t.TaxaCompra : t.TaxaVenda, Descontos = ag.Tipo == 2 ? Calculos.Resgate(this, ag.Cpf, ag.Instituicao, t, qtd, data) : null });
                }
                if (itens.Count > 0)
                    NovaOperacao(ag.Cpf, ag.Tipo == 1 ? 2 : 4, ag.Instituicao, data.Date + Dados.Mercado.Abertura, itens, "Realizada").Agendamento = ag.Numero;
            }
        }
    }
}
