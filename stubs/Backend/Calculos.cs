// Stand-in for the back end's pricing and tax rules: bond prices over time from their rates,
// positions from the operations, income tax, B3 custody fee, simulations and Renda+ estimates.
namespace Backend;

public record Lote(DateTime Data, double Quantidade, double Preco, double Taxa);

public record Valores(double Quantidade, double Investido, double Bruto, double Liquido, double Ir, double Iof, double Custodia, double TaxaInst, double AliquotaIr);

public static class Calculos
{
    public static Projecoes P = new();

    public static DateTime DiaUtil(DateTime d)
    {
        while (d.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday)
            d = d.AddDays(1);
        return d;
    }

    /// <summary>Nominal yearly rate (fraction) of a bond: Selic projection + spread, IPCA projection x real rate, or the fixed rate.</summary>
    public static double TaxaNominal(TituloDados t, bool compra)
    {
        var taxa = (compra ? t.TaxaCompra : t.TaxaVenda) / 100;
        return t.Indexador switch
        {
            17 => (1 + P.Selic / 100) * (1 + taxa) - 1,
            22 or 11 => (1 + P.Ipca / 100) * (1 + taxa) - 1,
            1 => (1 + P.Igpm / 100) * (1 + taxa) - 1,
            _ => taxa
        };
    }

    /// <summary>Unit price on a date, carried from today's price at the bond's nominal rate.</summary>
    public static double PrecoEm(TituloDados t, DateTime data, bool compra)
    {
        var hoje = compra ? t.PrecoCompra : t.PrecoVenda;
        var anos = (data.Date - Estado.Agora.Date).TotalDays / 365.0;
        return Math.Round(hoje * Math.Pow(1 + TaxaNominal(t, compra), anos), 2);
    }

    public static double AliquotaIr(double dias) => dias <= 180 ? 22.5 : dias <= 360 ? 20 : dias <= 720 ? 17.5 : 15;

    public static List<Lote> Lotes(Estado e, string cpf, int inst, int titulo, DateTime ate)
    {
        var ops = e.Operacoes.Where(o => o.Cpf == cpf && o.Instituicao == inst && !o.Cancelada && o.PagamentoSituacao != "PENDENTE" && o.Execucao <= ate).OrderBy(o => o.Execucao);
        var lotes = new List<Lote>();
        foreach (var op in ops)
            foreach (var i in op.Itens.Where(i => i.Titulo == titulo))
            {
                if (op.Tipo is 1 or 2)
                {
                    lotes.Add(new Lote(op.Execucao, i.Quantidade, i.PrecoUnitario, i.Taxa));
                    continue;
                }
                var resto = i.Quantidade;
                for (var k = 0; k < lotes.Count && resto > 1e-9; k++)
                {
                    var usa = Math.Min(resto, lotes[k].Quantidade);
                    lotes[k] = lotes[k] with { Quantidade = Math.Round(lotes[k].Quantidade - usa, 2) };
                    resto -= usa;
                }
                lotes.RemoveAll(l => l.Quantidade <= 1e-9);
            }
        return lotes;
    }

    public static double Disponivel(Estado e, string cpf, int inst, int titulo, DateTime ate) =>
        Math.Round(Lotes(e, cpf, inst, titulo, ate).Sum(l => l.Quantidade), 2);

    /// <summary>Pairs (institution, bond) the investor held at a date.</summary>
    public static IEnumerable<(int Inst, int Titulo)> Carteira(Estado e, string cpf, DateTime ate) =>
        e.Operacoes.Where(o => o.Cpf == cpf && !o.Cancelada && o.Execucao <= ate)
            .SelectMany(o => o.Itens.Select(i => (o.Instituicao, i.Titulo))).Distinct()
            .Where(p => Disponivel(e, cpf, p.Instituicao, p.Titulo, ate) > 0)
            .OrderBy(p => p.Instituicao).ThenBy(p => p.Titulo);

    public static Valores Avaliar(Estado e, Lote l, TituloDados t, int inst, DateTime em)
    {
        var dias = Math.Max(0, (em.Date - l.Data.Date).TotalDays);
        var bruto = Math.Round(l.Quantidade * PrecoEm(t, em, false), 2);
        var investido = Math.Round(l.Quantidade * l.Preco, 2);
        var custodia = Math.Round(bruto * P.TaxaB3 / 100 * Math.Min(dias, 365) / 365, 2);
        var taxaInst = Math.Round(bruto * (e.Instituicao(inst)?.TaxaAnual ?? 0) / 100 * Math.Min(dias, 365) / 365, 2);
        var lucro = Math.Max(0, bruto - investido - custodia - taxaInst);
        var iof = dias < 30 ? Math.Round(lucro * (30 - dias) / 30, 2) : 0;
        var aliq = AliquotaIr(dias);
        var ir = Math.Round((lucro - iof) * aliq / 100, 2);
        return new Valores(l.Quantidade, investido, bruto, Math.Round(bruto - ir - iof - custodia - taxaInst, 2), ir, iof, custodia, taxaInst, aliq);
    }

    public static Valores Somar(IEnumerable<Valores> v) => new(
        Math.Round(v.Sum(x => x.Quantidade), 2), Math.Round(v.Sum(x => x.Investido), 2), Math.Round(v.Sum(x => x.Bruto), 2), Math.Round(v.Sum(x => x.Liquido), 2),
        Math.Round(v.Sum(x => x.Ir), 2), Math.Round(v.Sum(x => x.Iof), 2), Math.Round(v.Sum(x => x.Custodia), 2), Math.Round(v.Sum(x => x.TaxaInst), 2), 0);

    /// <summary>What a redemption of qtd units deducts, taking the oldest lots first (income tax, IOF, custody and broker fees).</summary>
    public static Valores Resgate(Estado e, string cpf, int inst, TituloDados t, double qtd, DateTime em)
    {
        var partes = new List<Valores>();
        foreach (var l in Lotes(e, cpf, inst, t.Cd, em))
        {
            var usa = Math.Min(qtd, l.Quantidade);
            if (usa <= 1e-9) break;
            partes.Add(Avaliar(e, l with { Quantidade = usa }, t, inst, em));
            qtd -= usa;
        }
        var soma = Somar(partes);
        return soma with { AliquotaIr = partes.Count == 0 ? 0 : partes.Max(p => p.AliquotaIr) };
    }

    public static Valores Posicao(Estado e, string cpf, int inst, TituloDados t, DateTime em) =>
        Somar(Lotes(e, cpf, inst, t.Cd, em).Select(l => Avaliar(e, l, t, inst, em)));

    /// <summary>Every date a schedule runs on: once, N months, monthly until a date, or monthly until cancelled (up to a year ahead).</summary>
    public static IEnumerable<DateTime> DatasAgendamento(Agendamento a)
    {
        var n = a.Duracao switch
        {
            1 or 9 => 1,
            3 => int.TryParse(a.Detalhe, out var m) && m > 0 ? m : 1,
            2 or 7 => DateTime.TryParse(a.Detalhe, out var ate) ? Math.Max(1, (ate.Year - a.Inicio.Year) * 12 + ate.Month - a.Inicio.Month + 1) : 1,
            _ => Math.Max(1, (Estado.Agora.Year - a.Inicio.Year) * 12 + Estado.Agora.Month - a.Inicio.Month + 13)
        };
        for (var k = 0; k < n; k++)
            yield return DiaUtil(a.Inicio.Date.AddMonths(k));
    }

    public static string NomeTipoOperacao(int tipo) => tipo switch
    {
        1 => "Investimento", 2 => "Investimento Programado", 3 => "Resgate", 4 => "Resgate Programado",
        5 => "Reinvestimento", 6 => "Transferência", 7 => "Retirada", 8 => "Depósito", _ => "Operação"
    };

    public static string NomeIndexador(int cd) => cd switch { 17 => "SELIC", 19 => "PREFIXADO", 22 => "IPCA", 11 => "RENDA+", 1 => "IGP-M", _ => "" };

    /// <summary>Simulation of a bond and the comparison products, yearly, up to the bond's maturity.</summary>
    public static Simulacao Simular(TituloDados t, string tipoAplicacao, string tipoSimulacao, double inicial, double mensal, double resgateBruto,
        double? taxaPrefixada, Projecoes proj, double ctdyPct)
    {
        var hoje = Estado.Agora.Date;
        var venc = t.Vencimento.Date;
        var meses = Math.Max(1, (venc.Year - hoje.Year) * 12 + venc.Month - hoje.Month);
        var comAporte = tipoAplicacao == "A";
        if (!comAporte) mensal = 0;
        var taxaTitulo = t.Indexador == 19 && taxaPrefixada is > 0 ? taxaPrefixada.Value / 100 : TaxaNominalCom(t, proj);
        var cdi = proj.Cdi / 100;
        var produtos = new (string Nome, double Taxa, double Adm, bool Ir)[]
        {
            (t.Nome, taxaTitulo, ctdyPct / 100, true),
            ("Poupança", proj.Poupanca / 100, 0, false),
            ("CDB", Math.Pow(1 + cdi, proj.CdbPctCdi / 100) - 1, 0, true),
            ("LCI/LCA", Math.Pow(1 + cdi, proj.LciPctCdi / 100) - 1, 0, false),
            ("Fundo DI", Math.Pow(1 + cdi, proj.FundoDiPctCdi / 100) - 1, proj.FundoDiTaxa / 100, true)
        };
        if (tipoSimulacao == "R" && resgateBruto > 0)
        {
            // Redemption goal: the single amount (or the monthly amount) that reaches the gross value at maturity.
            var fator = Evoluir(1, comAporte ? 0 : 1, meses, taxaTitulo, 0).Bruto;
            if (comAporte)
            {
                var porAporte = Evoluir(0, 1, meses, taxaTitulo, 0).Bruto;
                mensal = Math.Round((resgateBruto - inicial * fator) / porAporte, 2);
                if (mensal < 0) mensal = 0;
            }
            else
                inicial = Math.Round(resgateBruto / fator, 2);
        }
        var sim = new Simulacao { Titulo = t, Meses = meses, Inicial = inicial, Mensal = mensal, ResgatePretendido = resgateBruto, TaxaTitulo = taxaTitulo };
        foreach (var p in produtos)
        {
            var r = Evoluir(inicial, mensal, meses, p.Taxa, p.Adm);
            var ir = p.Ir ? Math.Round(Math.Max(0, r.Bruto - r.Investido) * AliquotaIr(meses * 30.4) / 100, 2) : 0;
            var liquido = Math.Round(r.Bruto - ir - r.Custo, 2);
            var anos = meses / 12.0;
            var rentLiq = r.Investido > 0 ? (Math.Pow(liquido / r.Investido, 1 / Math.Max(anos, 1.0 / 12)) - 1) * 100 : 0;
            sim.Produtos.Add(new ResultadoProduto(p.Nome, r.Investido, r.Bruto, ir, r.Custo, liquido, Math.Round(rentLiq, 2), Math.Round(p.Taxa * 100, 2), r.Evolucao));
        }
        return sim;
    }

    static double TaxaNominalCom(TituloDados t, Projecoes proj)
    {
        var taxa = t.TaxaCompra / 100;
        return t.Indexador switch
        {
            17 => (1 + proj.Selic / 100) * (1 + taxa) - 1,
            22 or 11 => (1 + proj.Ipca / 100) * (1 + taxa) - 1,
            1 => (1 + proj.Igpm / 100) * (1 + taxa) - 1,
            _ => taxa
        };
    }

    static (double Investido, double Bruto, double Custo, List<(DateTime, double)> Evolucao) Evoluir(double inicial, double mensal, int meses, double taxaAno, double custoAno)
    {
        var mes = Math.Pow(1 + taxaAno, 1 / 12.0) - 1;
        double saldo = inicial, investido = inicial, custo = 0;
        var evolucao = new List<(DateTime, double)> { (Estado.Agora.Date, Math.Round(saldo, 2)) };
        for (var k = 1; k <= meses; k++)
        {
            saldo *= 1 + mes;
            custo += saldo * custoAno / 12;
            if (k < meses) { saldo += mensal; investido += mensal; }
            if (k % 12 == 0 || k == meses)
                evolucao.Add((Estado.Agora.Date.AddMonths(k), Math.Round(saldo, 2)));
        }
        return (Math.Round(investido, 2), Math.Round(saldo, 2), Math.Round(custo, 2), evolucao);
    }
}

public record ResultadoProduto(string Nome, double Investido, double Bruto, double Ir, double Custo, double Liquido, double RentLiquida, double RentBruta, List<(DateTime Data, double Valor)> Evolucao);

public class Simulacao
{
    public TituloDados Titulo { get; set; }
    public int Meses { get; set; }
    public double Inicial { get; set; }
    public double Mensal { get; set; }
    public double ResgatePretendido { get; set; }
    public double TaxaTitulo { get; set; }
    public List<ResultadoProduto> Produtos { get; } = new();
}
