// Stand-in for the back end's functional API (/td/api/v1.0 and v1.1): registration data, passwords,
// bonds, brokers, statements, fees, investments, redemptions, schedules, operations and goals.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Backend;

public static class Respostas
{
    public static object DadosCadastrais(Investidor i) => new
    {
        mobPhne = i.Celular, email = i.Email, nm = i.Nome, smsNtfctnInd = i.AvisoSms, phnePdgChngInd = false, oprlSts = !i.Bloqueado, tradSts = i.Bloqueado
    };

    public static object Indexador(TituloDados t) => new { cd = t.Indexador, nm = Calculos.NomeIndexador(t.Indexador) };

    public static object Mercado(Estado e)
    {
        var m = e.SituacaoMercado();
        return new { opngDtTm = m.Abertura, clsgDtTm = m.Fechamento, qtnDtTm = Estado.Agora.Date + e.Dados.Mercado.Abertura, stsCd = m.Codigo, sts = m.Descricao };
    }

    public static object TipoTitulo(TituloDados t) => new { cd = t.Tipo, nm = t.TipoNome, ctdyRate = Calculos.P.TaxaB3, grPr = t.Indexador };

    /// <summary>A bond with both the Titulo names and the TreasuryBondModel names the app reads.</summary>
    public static object Titulo(Estado e, TituloDados t)
    {
        var mercado = Mercado(e);
        return new
        {
            cd = t.Cd, nm = t.Nome, featrs = t.Caracteristicas, mtrtyDt = t.Vencimento, convDt = t.Conversao, wdwlDt = t.Conversao,
            untrInvstmtVal = t.PrecoCompra, minInvstmtAmt = t.Minimo, minRedVal = Math.Round(t.PrecoVenda * 0.01, 2), minRedQty = 0.01, untrRedVal = t.PrecoVenda,
            rcvgIncm = t.Renda, semiAnulIntrstInd = t.JurosSemestrais, invstmtStbl = t.Objetivo, anulInvstmtRate = t.TaxaCompra, anulRedRate = t.TaxaVenda,
            mdltTpCd = Simulador.Perfil(t), termInvstmtCd = Simulador.Prazo(t), proftBdFee = t.Indexador == 19 ? t.TaxaCompra : 0, isinCd = t.Isin,
            FinIndxs = Indexador(t), BusSegmt = new { cd = t.Indexador == 11 ? 2 : 1, nm = t.Indexador == 11 ? "Previdência" : "Tesouro Direto" },
            Pricg = Precificacao(t, mercado), PrcgLst = new[] { Precificacao(t, mercado) }
        };
    }

    static object Precificacao(TituloDados t, object mercado) => new
    {
        TrsrBdMkt = mercado, untrInvstmtVal = t.PrecoCompra, minInvstmtAmt = t.Minimo, anulInvstmtRate = t.TaxaCompra,
        untrRedVal = t.PrecoVenda, anulRedRate = t.TaxaVenda, minRedQty = 0.01, minRedVal = Math.Round(t.PrecoVenda * 0.01, 2)
    };

    public static int CodigoInvestidor(string cpf, int inst) => int.Parse(cpf[..6]) * 10 + inst;

    public static object Instituicao(Estado e, Instituicao i, string cpf, int? titulo = null)
    {
        double qtd = 0, valor = 0;
        if (cpf != null && titulo != null)
        {
            qtd = Calculos.Disponivel(e, cpf, i.Cd, titulo.Value, Estado.Agora);
            valor = Math.Round(qtd * e.Titulo(titulo.Value).PrecoVenda, 2);
        }
        return new
        {
            cd = i.Cd, nm = i.Nome, usePgTsrInd = i.UsaPagTesouro,
            InvstrCnsltdPos = new { avlblBdsQty = qtd, avlblBdsVal = valor },
            invstrOprn = new
            {
                // invstmtInd/redInd mean "blocked" (DadosOperacaoInstituicao.BloqueadoInvestimento/BloqueadoResgate).
                invstmtSchgInd = i.Agenda, redSchgInd = i.Agenda, rinvstmtInd = false, invstmtInd = !i.Investe, redInd = !i.Resgata,
                invstmtBlckDesc = i.Investe ? null : "Investimentos suspensos por esta instituição.",
                redBlckDesc = i.Resgata ? null : "Resgates suspensos por esta instituição.",
                invstrCd = cpf == null ? 0 : CodigoInvestidor(cpf, i.Cd), ctdyFee = i.TaxaAnual, oprnInd = false
            }
        };
    }

    public static object InstituicaoCurta(Estado e, int cd)
    {
        var i = e.Instituicao(cd);
        return new { cd, nm = i?.Nome, usePgTsrInd = i?.UsaPagTesouro ?? false };
    }

    public static object Operacao(Estado e, Operacao o) => new
    {
        prtcolNb = o.Numero, sts = o.Situacao, exctnDt = o.Execucao, sttlmDt = o.Liquidacao,
        TradTxTp = new { cd = o.Tipo, nm = Calculos.NomeTipoOperacao(o.Tipo) }, grssAmt = o.Valor, Pty = InstituicaoCurta(e, o.Instituicao)
    };

    public static object ValoresTitulo(Estado e, TituloDados t, Valores v) => new
    {
        TrsrBd = Titulo(e, t), invdAmt = v.Investido, grssAmt = v.Bruto, netAmt = v.Liquido, bdQty = v.Quantidade, blckdAmt = 0.0,
        ctdyFee = v.Custodia, ptyFee = v.TaxaInst, evsFinTxTax = v.Iof, evsIncmTax = v.Ir
    };

    public static object Agendamento(Estado e, Agendamento a) => new
    {
        tpCd = a.Tipo, tpDesc = a.Tipo == 1 ? "Investimento" : "Resgate", prdDesc = "Mensal", pmtMtdDesc = "Agente de custódia",
        mdltTpDesc = a.Tipo == 1 ? "Por valor" : "Por quantidade", drtnTpCd = a.Duracao, drtnTpDesc = DescricaoDuracao(a.Duracao),
        itrnDtl = a.Detalhe, schgDt = a.Inclusao, startDt = a.Inicio, prtcolSts = a.Cancelado ? "Cancelado" : Calculos.DatasAgendamento(a).All(a.Executadas.Contains) ? "Concluído" : "Ativo",
        Prtcol = new
        {
            prtcolNb = a.Numero, sts = a.Cancelado ? "Cancelado" : "Agendado", exctnDt = Calculos.DatasAgendamento(a).FirstOrDefault(d => !a.Executadas.Contains(d), a.Inicio),
            sttlmDt = a.Inicio, TradTxTp = new { cd = a.Tipo == 1 ? 2 : 4, nm = Calculos.NomeTipoOperacao(a.Tipo == 1 ? 2 : 4) },
            grssAmt = Math.Round(a.Itens.Sum(i => i.Valor), 2), Pty = InstituicaoCurta(e, a.Instituicao)
        },
        Pty = InstituicaoCurta(e, a.Instituicao)
    };

    static string DescricaoDuracao(int d) => d switch
    {
        1 => "Apenas um investimento", 2 => "Até a data", 3 => "Número de meses:", 4 => "Até o valor total", 5 => "Até a soma investida",
        6 => "Até o cancelamento", 7 => "Repetir até a data", 8 => "Repetir até o cancelamento", 9 => "Apenas um resgate", _ => ""
    };
}

public static class Funcionais
{
    static DateTime FimDoMes(int ano, int mes)
    {
        var fim = new DateTime(ano, mes, 1).AddMonths(1).AddSeconds(-1);
        return fim > Estado.Agora ? Estado.Agora : fim;
    }

    static bool SenhaValida(string s) => s != null && s.Length >= 8 && s.Any(char.IsLetter) && s.Any(char.IsDigit);
    const string RegraSenha = "A senha deve ter ao menos 8 caracteres, com letras e números.";

    /// <summary>A numeric query value; empty or non-numeric values count as not sent.</summary>
    static int? Num(HttpContext ctx, string nome) => int.TryParse(ctx.Request.Query[nome], out var n) ? n : null;

    static DateTime? Data(string s) => DateTime.TryParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

    public static void Mapear(WebApplication app, Estado e)
    {
        var f = app.MapGroup("/td/api/v1.0");
        var f1 = app.MapGroup("/td/api/v1.1");

        // ---- Registration data and passwords ----
        f.MapGet("/InvestorRegistrationData", (HttpContext ctx) =>
        {
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                return Http.Ok(("Invstr", Respostas.DadosCadastrais(inv)),
                    ("PtyList", inv.Instituicoes.Select(e.Instituicao).OrderBy(i => i.Nome).Select(i => Respostas.Instituicao(e, i, inv.Cpf)).ToList()));
            }
        });

        f.MapPost("/InvestorPasswordChange", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                var nova = Http.S(c["IndvPrsn"]?["newPssd"]);
                if (inv.Senha != Http.S(c["IndvPrsn"]?["curPssd"]))
                    return Http.Erro("63", "Senha atual incorreta.");
                if (!SenhaValida(nova) || nova == inv.Senha)
                    return Http.Erro("63", RegraSenha + " A nova senha deve ser diferente da atual.");
                inv.Senha = nova;
                return Http.Ok();
            }
        });

        f.MapPost("/InvestorExpiredPasswordChange", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.S(c["Doc"]?["nb"]));
                var p = c["IndvPrsn"];
                if (inv == null || inv.Senha != Http.S(p?["curPssd"]) || Data(Http.S(p?["birthDt"])) != inv.Nascimento.Date)
                    return Http.Erro("63", "Dados informados não conferem.");
                var nova = Http.S(p?["newPssd"]);
                if (!SenhaValida(nova) || nova == inv.Senha)
                    return Http.Erro("63", RegraSenha + " A nova senha deve ser diferente da atual.");
                inv.Senha = nova;
                inv.SenhaExpirada = false;
                return Http.Ok();
            }
        });

        f.MapPost("/InvestorPasswordReset", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.S(c["Doc"]?["nb"]));
                if (inv == null || Data(Http.S(c["IndvPrsn"]?["birthDt"])) != inv.Nascimento.Date)
                    return Http.Erro("63", "CPF ou data de nascimento não conferem.");
                if (inv.Bloqueado)
                    return Http.Erro("63", "Acesso bloqueado. Procure sua instituição financeira.");
                inv.Senha = "Td" + System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 1000000);
                inv.SenhaExpirada = true;
                Console.WriteLine($"[e-mail para {inv.Email}] Senha provisória: {inv.Senha} (troque-a no próximo acesso)");
                var at = inv.Email.IndexOf('@');
                return Http.Ok(("Email", new { email = inv.Email[..Math.Min(2, at)] + new string('*', Math.Max(1, at - 2)) + inv.Email[at..] }));
            }
        });

        f.MapGet("/ApplicationStaticInfo/{cd?}", (string cd) =>
        {
            var lista = e.Dados.InformacoesEstaticas.Where(p => cd == null || p.Key.Equals(cd, StringComparison.OrdinalIgnoreCase)).Select(p => new { cd = p.Key, desc = p.Value }).ToList();
            return lista.Count == 0 && cd != null ? Http.Erro("1", "Informação não encontrada.", ("InfSys", lista)) : Http.Ok(("InfSys", lista));
        });

        // ---- Bonds and brokers ----
        IResult Titulos(HttpContext ctx, int tx, int? indexador)
        {
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var inv = e.Investidor(cpf);
                var insts = inv?.Instituicoes.Select(e.Instituicao).ToList() ?? new();
                var lista = new List<object>();
                foreach (var t in e.Dados.Titulos)
                {
                    if (indexador is > 0 and not 9999 and not 7777 && (indexador == 8888 ? t.Indexador is not (1 or 22) : t.Indexador != indexador))
                        continue;
                    var qtd = insts.Sum(i => Calculos.Disponivel(e, cpf, i.Cd, t.Cd, Estado.Agora));
                    if (tx == 1 && (!t.Compra || t.Vencimento <= Estado.Agora)) continue;
                    if (tx == 2 && qtd <= 0) continue;
                    lista.Add(new
                    {
                        avlblBdsQty = Math.Round(qtd, 2), avlblBdsVal = Math.Round(qtd * t.PrecoVenda, 2),
                        PtyList = insts.Where(i => tx != 2 || Calculos.Disponivel(e, cpf, i.Cd, t.Cd, Estado.Agora) > 0).Select(i => Respostas.Instituicao(e, i, cpf, t.Cd)).ToList(),
                        TrsrBd = Respostas.Titulo(e, t), TrsrBdType = Respostas.TipoTitulo(t),
                        InvstrCnsltdPos = new { avlblBdsQty = Math.Round(qtd, 2), avlblBdsVal = Math.Round(qtd * t.PrecoVenda, 2) }
                    });
                }
                return Http.Ok(("BdTxTp", new { cd = tx }), ("TrsrBondMkt", Respostas.Mercado(e)), ("TrsrBdTradgList", lista));
            }
        }
        f.MapGet("/TreasuryBondsInfo", (HttpContext ctx) => Titulos(ctx, 0, null));
        f.MapGet("/TreasuryBondsInfo/{tx:int}", (HttpContext ctx, int tx) => Titulos(ctx, tx, null));
        f1.MapGet("/TreasuryBondsInfo/{tx:int}/{tipo:int}/{selic:int}", (HttpContext ctx, int tx, int tipo, int selic) => Titulos(ctx, tx, tipo));

        f.MapGet("/TreasuryBondDetail/{cd:int}", (int cd) =>
        {
            var t = e.Titulo(cd);
            if (t == null)
                return Http.Erro("1", "Título não encontrado.");
            return Http.Ok(("BdTxTp", new { cd = 1 }), ("TrsrBondMkt", Respostas.Mercado(e)), ("TrsrBd", Respostas.Titulo(e, t)),
                ("TrsrBdType", Respostas.TipoTitulo(t)), ("FinIndxs", Respostas.Indexador(t)));
        });

        f.MapGet("/InvestorFinancialInstitution", (HttpContext ctx) =>
        {
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                return Http.Ok(("PtyList", inv.Instituicoes.Select(e.Instituicao).OrderBy(i => i.Nome).Select(i => Respostas.Instituicao(e, i, inv.Cpf)).ToList()));
            }
        });

        // ---- Statements ----
        f.MapGet("/InvestorConsolidatedInvestmentReport/{ano:int}/{mes:int}/{pty:int?}", (HttpContext ctx, int ano, int mes, int? pty) =>
        {
            if (mes is < 1 or > 12)
                return Http.Erro("62", "Mês inválido.");
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var em = FimDoMes(ano, mes);
                var lista = Calculos.Carteira(e, cpf, em).Where(p => pty == null || p.Inst == pty).GroupBy(p => p.Inst).Select(g =>
                {
                    var itens = g.Select(p => (T: e.Titulo(p.Titulo), V: Calculos.Posicao(e, cpf, p.Inst, e.Titulo(p.Titulo), em))).ToList();
                    var tot = Calculos.Somar(itens.Select(i => i.V));
                    return new
                    {
                        cd = g.Key, nm = e.Instituicao(g.Key)?.Nome,
                        TrsrBdTradgList = itens.Select(i => Respostas.ValoresTitulo(e, i.T, i.V)).ToList(),
                        InvstrCnsltdPos = new { invdAmt = tot.Investido, grssAmt = tot.Bruto, netAmt = tot.Liquido, bdQty = tot.Quantidade, blckdAmt = 0.0 }
                    };
                }).ToList();
                return Http.Ok(("PtyList", lista));
            }
        });

        f.MapGet("/InvestorAnalyticalInvestmentReport/{ano:int}/{mes:int}/{pty:int}/{titulo:int}/{pagina:int?}/{porPagina:int?}",
            (HttpContext ctx, int ano, int mes, int pty, int titulo, int? pagina, int? porPagina) =>
        {
            var t = e.Titulo(titulo);
            if (t == null || mes is < 1 or > 12)
                return Http.Erro("62", "Parâmetros inválidos.");
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var em = FimDoMes(ano, mes);
                var lotes = Calculos.Lotes(e, cpf, pty, titulo, em).Select(l => (L: l, V: Calculos.Avaliar(e, l, t, pty, em))).ToList();
                var tot = Calculos.Somar(lotes.Select(x => x.V));
                var n = porPagina is > 0 ? porPagina.Value : 10;
                var pg = pagina is > 0 ? pagina.Value : 1;
                var itens = lotes.Skip((pg - 1) * n).Take(n).Select(x =>
                {
                    var dias = (int)(em.Date - x.L.Data.Date).TotalDays;
                    var lucro = x.V.Bruto - x.V.Investido;
                    return new
                    {
                        invstmtDt = x.L.Data, bdQty = x.V.Quantidade, bdVal = x.L.Preco, invdAmt = x.V.Investido, netAmt = x.V.Liquido, grssAmt = x.V.Bruto,
                        agrdPfb = (t.Indexador switch { 17 => "SELIC + ", 22 or 11 => "IPCA + ", _ => "" }) + x.L.Taxa.ToString("0.00##", new CultureInfo("pt-BR")) + "%",
                        curGrssPrft = (x.V.Investido > 0 && dias > 0 ? (Math.Pow(x.V.Bruto / x.V.Investido, 365.0 / dias) - 1) * 100 : 0).ToString("0.00", new CultureInfo("pt-BR")) + "% a.a.", curGrssPrftPctg = x.V.Investido > 0 ? Math.Round(lucro / x.V.Investido * 100, 2) : 0,
                        invstmtDrtn = dias, incmTaxAlqt = x.V.AliquotaIr, evsIncmTax = x.V.Ir, evsFinTxTax = x.V.Iof, ctdyFee = x.V.Custodia, ptyFee = x.V.TaxaInst, dispGraphInd = true
                    };
                }).ToList();
                return Http.Ok(("TrsrBdTradgList", itens),
                    ("InvstrCnsltdPos", new { invdAmt = tot.Investido, grssAmt = tot.Bruto, netAmt = tot.Liquido, bdQty = tot.Quantidade, ctdyFee = tot.Custodia, evsFinTxTax = tot.Iof, evsIncmTax = tot.Ir, ptyFee = tot.TaxaInst }),
                    ("Pgntn", new { pgNumber = pg, nbOfPgs = Math.Max(1, (lotes.Count + n - 1) / n) }));
            }
        });

        f.MapGet("/PositionSummary", (HttpContext ctx) =>
        {
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var pos = Calculos.Carteira(e, cpf, Estado.Agora).Select(p => (T: e.Titulo(p.Titulo), V: Calculos.Posicao(e, cpf, p.Inst, e.Titulo(p.Titulo), Estado.Agora))).ToList();
                var total = pos.Sum(p => p.V.Bruto);
                var lista = pos.GroupBy(p => p.T.Indexador).Select(g => new
                {
                    invstmtAmt = Math.Round(g.Sum(p => p.V.Bruto), 2), prtflCmpnPctg = total > 0 ? Math.Round(g.Sum(p => p.V.Bruto) / total * 100, 2) : 0,
                    FinIndxs = Respostas.Indexador(g.First().T)
                }).ToList();
                return Http.Ok(("InvstrPosList", lista));
            }
        });

        f.MapGet("/InvestmentProfitability/{cd:int}/{qtd}/{desde}/{ate}", (int cd, string qtd, string desde, string ate) =>
        {
            var t = e.Titulo(cd);
            if (t == null)
                return Http.Erro("1", "Título não encontrado.");
            if (!double.TryParse(qtd, NumberStyles.Float, CultureInfo.InvariantCulture, out var q) || q <= 0
                || !DateTime.TryParseExact(desde, "yyyy-MM-ddTHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var ini)
                || !DateTime.TryParseExact(ate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var fim))
                return Http.Erro("62", "Parâmetros inválidos.");
            return Http.Ok(("TrsrBdQtnList", Curva(t, q, ini, fim, t.TaxaCompra).Select(c => new { dt = c.Data, pric = c.Real, thrlPric = c.Teorico }).ToList()));
        });

        // ---- Fees, investments, redemptions ----
        f.MapPost("/OperationValueAndTaxCalculation", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var inst = e.Instituicao(Http.I(c["Pty"]?["cd"]));
                var tipo = Http.I(c["OprnTp"]?["cd"]);
                if (inst == null || !e.Investidor(cpf).Instituicoes.Contains(inst.Cd))
                    return Http.Erro("63", "Instituição financeira não vinculada ao investidor.");
                if (tipo is not (1 or 2))
                    return Http.Erro("62", "Tipo de operação inválido.");
                var itens = new List<object>();
                double total = 0, custodia = 0, liquido = 0;
                foreach (var n in c["TrsrBdTradgList"]?.AsArray() ?? new JsonArray())
                {
                    var t = e.Titulo(Http.I(n?["TrsrBd"]?["cd"]));
                    if (t == null)
                        return Http.Erro("62", "Título não encontrado.");
                    var valor = Http.D(n?["grssAmt"]);
                    var preco = tipo == 1 ? t.PrecoCompra : t.PrecoVenda;
                    var disponivel = Calculos.Disponivel(e, cpf, inst.Cd, t.Cd, Estado.Agora);
                    var qtd = Math.Floor((valor + 0.005) / preco * 100 + 1e-6) / 100; // the amount is the quantity's value rounded to cents
                    if (tipo == 1 && valor < t.Minimo)
                        return Http.Erro("63", $"O valor mínimo para investir no {t.Nome} é R$ {t.Minimo.ToString("N2", new CultureInfo("pt-BR"))}.");
                    if (tipo == 2 && (disponivel <= 0 || valor > Math.Round(disponivel * preco, 2) + 0.01))
                        return Http.Erro("63", $"Valor acima do disponível para resgate do {t.Nome} (R$ {Math.Round(disponivel * preco, 2).ToString("N2", new CultureInfo("pt-BR"))}).");
                    if (tipo == 2 && Math.Abs(valor - disponivel * preco) <= 0.01) qtd = disponivel;
                    if (qtd < 0.01) qtd = 0.01;
                    var ajustado = Math.Round(qtd * preco, 2);
                    // Investment: nothing is deducted at purchase (the B3 fee shown is the yearly estimate). Redemption: what leaves the gross value.
                    var d = tipo == 2 ? Calculos.Resgate(e, cpf, inst.Cd, t, qtd, Estado.Agora) : null;
                    var ctdy = d?.Custodia ?? Math.Round(ajustado * Calculos.P.TaxaB3 / 100, 2);
                    var pty = d?.TaxaInst ?? Math.Round(ajustado * inst.TaxaAnual / 100, 2);
                    var aposTaxas = d == null ? ajustado : Math.Round(ajustado - d.Ir - d.Iof - d.Custodia - d.TaxaInst, 2);
                    total += ajustado;
                    custodia += ctdy;
                    liquido += aposTaxas;
                    itens.Add(new
                    {
                        TrsrBd = Respostas.Titulo(e, t), bdVal = preco, ctdyFee = ctdy, ptyFee = pty, grssAmt = aposTaxas,
                        oprnAvlblQty = tipo == 2 ? disponivel : qtd, avlblBdsVal = tipo == 2 ? Math.Round(disponivel * preco, 2) : 0,
                        invstrOprn = new { adjstdOprnQty = qtd, adjstdOprnVal = ajustado, anulOprnRate = tipo == 1 ? t.TaxaCompra : t.TaxaVenda }
                    });
                }
                if (itens.Count == 0)
                    return Http.Erro("62", "Nenhum título informado.");
                return Http.Ok(("Pty", Respostas.Instituicao(e, inst, cpf)), ("TrsrBdTradgList", itens), ("OprnTp", new { cd = tipo }),
                    ("InvstrCnsltdPos", new { adjstOprnAmt = Math.Round(total, 2), ctdyFee = Math.Round(custodia, 2), redAjstdVal = Math.Round(liquido, 2) }),
                    ("TrsrBondMkt", Respostas.Mercado(e)));
            }
        });

        IResult Operar(HttpContext ctx, JsonNode c, bool investimento)
        {
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var inst = e.Instituicao(Http.I(c["Pty"]?["cd"]));
                if (inst == null || !e.Investidor(cpf).Instituicoes.Contains(inst.Cd))
                    return Http.Erro("63", "Instituição financeira não vinculada ao investidor.");
                if (investimento ? !inst.Investe : !inst.Resgata)
                    return Http.Erro("63", investimento ? "Investimentos suspensos por esta instituição." : "Resgates suspensos por esta instituição.");
                // Outside trading hours (4) nothing is executed: the app schedules the order for the next session instead.
                var mercado = e.SituacaoMercado();
                if (mercado.Codigo != 1)
                    return Http.Erro("63", mercado.Descricao + ".", ("TrsrBondMkt", Respostas.Mercado(e)),
                        ("Prtcol", new { prtcolNb = 0, sts = mercado.Descricao, exctnDt = mercado.Abertura, sttlmDt = mercado.Abertura, grssAmt = 0.0 }));
                var execucao = Estado.Agora;
                var itens = new List<ItemOperacao>();
                foreach (var n in c["TrsrBdTradgList"]?.AsArray() ?? new JsonArray())
                {
                    var t = e.Titulo(Http.I(n?["TrsrBd"]?["cd"]));
                    var qtd = Math.Round(Http.D(n?["bdQty"]), 2);
                    if (t == null || qtd <= 0)
                        return Http.Erro("62", "Título ou quantidade inválidos.");
                    var preco = investimento ? t.PrecoCompra : t.PrecoVenda;
                    if (investimento && qtd * preco < t.Minimo - 0.01)
                        return Http.Erro("63", $"Valor abaixo do mínimo para o {t.Nome}.");
                    if (!investimento && qtd > Calculos.Disponivel(e, cpf, inst.Cd, t.Cd, Estado.Agora) + 1e-9)
                        return Http.Erro("63", $"Quantidade acima da disponível para resgate do {t.Nome}.");
                    itens.Add(new ItemOperacao
                    {
                        Titulo = t.Cd, Quantidade = qtd, PrecoUnitario = preco, Valor = Math.Round(qtd * preco, 2), Taxa = investimento ? t.TaxaCompra : t.TaxaVenda,
                        Descontos = investimento ? null : Calculos.Resgate(e, cpf, inst.Cd, t, qtd, Estado.Agora)
                    });
                }
                if (itens.Count == 0)
                    return Http.Erro("62", "Nenhum título informado.");
                var situacao = investimento && inst.UsaPagTesouro ? "Aguardando pagamento" : "Realizada";
                var op = e.NovaOperacao(cpf, investimento ? 1 : 3, inst.Cd, execucao, itens, situacao);
                if (investimento && inst.UsaPagTesouro)
                    op.PagamentoSituacao = "PENDENTE";
                Console.WriteLine($"[operação {op.Numero}] {Calculos.NomeTipoOperacao(op.Tipo)} CPF {cpf} R$ {op.Valor:N2} ({situacao})");
                return Http.Ok(("Prtcol", Respostas.Operacao(e, op)), ("TrsrBondMkt", Respostas.Mercado(e)),
                    ("TrsrBdTradgList", itens.Select(i => new
                    {
                        TrsrBd = Respostas.Titulo(e, e.Titulo(i.Titulo)), bdVal = i.PrecoUnitario, ctdyFee = i.Descontos?.Custodia ?? Math.Round(i.Valor * Calculos.P.TaxaB3 / 100, 2),
                        ptyFee = i.Descontos?.TaxaInst ?? 0, grssAmt = i.Descontos == null ? i.Valor : Math.Round(i.Valor - i.Descontos.Ir - i.Descontos.Iof - i.Descontos.Custodia - i.Descontos.TaxaInst, 2),
                        invstrOprn = new { adjstdOprnQty = i.Quantidade, adjstdOprnVal = i.Valor, anulOprnRate = i.Taxa }
                    }).ToList()));
            }
        }
        f.MapPost("/Investment", async Task<IResult> (HttpContext ctx) => Operar(ctx, await Http.Corpo(ctx), true));
        f.MapPost("/Redemption", async Task<IResult> (HttpContext ctx) => Operar(ctx, await Http.Corpo(ctx), false));

        f.MapGet("/RedemptionAvailableDates", () =>
        {
            var datas = new List<object>();
            for (var d = Calculos.DiaUtil(Estado.Agora.Date.AddDays(1)); datas.Count < 30; d = Calculos.DiaUtil(d.AddDays(1)))
                datas.Add(new { dt = d });
            return Http.Ok(("ClnrDayList", datas));
        });

        // ---- Schedules ----
        f.MapPost("/Scheduling", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var inst = e.Instituicao(Http.I(c["Pty"]?["cd"]));
                var s = c["Schg"];
                if (inst == null || !e.Investidor(cpf).Instituicoes.Contains(inst.Cd))
                    return Http.Erro("63", "Instituição financeira não vinculada ao investidor.");
                if (!inst.Agenda)
                    return Http.Erro("63", "Agendamentos suspensos por esta instituição.");
                var inicio = Data(Http.S(s?["startDt"]));
                var tipo = Http.I(s?["tpCd"]);
                if (inicio == null || inicio.Value.Date < Estado.Agora.Date)
                    return Http.Erro("63", "Data do agendamento inválida.");
                if (tipo is not (1 or 2))
                    return Http.Erro("62", "Tipo de agendamento inválido.");
                var ag = new Agendamento
                {
                    Numero = e.NovoNumero(), Cpf = cpf, Tipo = tipo, Instituicao = inst.Cd, Duracao = Http.I(s?["drtnTpCd"]), Detalhe = Http.S(s?["itrnDtl"]),
                    Modalidade = Http.I(s?["mdltTpCd"]), Inicio = inicio.Value, Inclusao = Estado.Agora
                };
                foreach (var n in c["Pty"]?["TrsrBdTradgList"]?.AsArray() ?? new JsonArray())
                {
                    var t = e.Titulo(Http.I(n?["TrsrBd"]?["cd"]));
                    var valor = Http.D(n?["grssAmt"]);
                    if (t == null || valor <= 0)
                        return Http.Erro("62", "Título ou valor inválidos.");
                    if (tipo == 1 && valor < t.Minimo)
                        return Http.Erro("63", $"O valor mínimo para investir no {t.Nome} é R$ {t.Minimo.ToString("N2", new CultureInfo("pt-BR"))}.");
                    if (tipo == 2 && Calculos.Disponivel(e, cpf, inst.Cd, t.Cd, Estado.Agora) <= 0)
                        return Http.Erro("63", $"Não há saldo do {t.Nome} para resgatar.");
                    ag.Itens.Add(new ItemOperacao { Titulo = t.Cd, Valor = valor, Quantidade = Math.Round(Http.D(n?["bdQty"]), 2) });
                }
                if (ag.Itens.Count == 0)
                    return Http.Erro("62", "Nenhum título informado.");
                e.Agendamentos.Add(ag);
                Console.WriteLine($"[agendamento {ag.Numero}] tipo {tipo} CPF {cpf} a partir de {ag.Inicio:dd/MM/yyyy}");
                return Http.Ok(("Prtcol", new { prtcolNb = ag.Numero, sts = "Agendado", exctnDt = ag.Inicio, sttlmDt = ag.Inicio, TradTxTp = new { cd = tipo == 1 ? 2 : 4, nm = Calculos.NomeTipoOperacao(tipo == 1 ? 2 : 4) }, grssAmt = Math.Round(ag.Itens.Sum(i => i.Valor), 2), Pty = Respostas.InstituicaoCurta(e, inst.Cd) }));
            }
        });

        f.MapGet("/Scheduling", (HttpContext ctx, string initlRefDt, string fnlRefDt) =>
        {
            var (tpCd, prtcolNb, ptyCd, pgNumber, itmsPerPg) = (Num(ctx, "tpCd"), Num(ctx, "prtcolNb"), Num(ctx, "ptyCd"), Num(ctx, "pgNumber"), Num(ctx, "itmsPerPg"));
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var ini = Data(initlRefDt);
                var fim = Data(fnlRefDt);
                // The schedule filter sends the picker index + 1: 1 all, 2 investment, 3 redemption, 4 reinvestment.
                var lista = e.Agendamentos.Where(a => a.Cpf == cpf && !a.Cancelado && (tpCd is null or 0 or 1 || a.Tipo == tpCd - 1) && (prtcolNb == null || a.Numero == prtcolNb) && (ptyCd == null || a.Instituicao == ptyCd)
                    && (ini == null || a.Inclusao.Date >= ini) && (fim == null || a.Inclusao.Date <= fim)).OrderByDescending(a => a.Inclusao).ToList();
                var n = itmsPerPg is > 0 ? itmsPerPg.Value : 10;
                var pg = pgNumber is > 0 ? pgNumber.Value : 1;
                return Http.Ok(("Schg", lista.Skip((pg - 1) * n).Take(n).Select(a => Respostas.Agendamento(e, a)).ToList()),
                    ("Pgntn", new { pgNumber = pg, nbOfPgs = Math.Max(1, (lista.Count + n - 1) / n) }));
            }
        });

        f.MapDelete("/Scheduling/{tipo:int}/{numero:int}", (HttpContext ctx, int tipo, int numero) =>
        {
            lock (e.Trava)
            {
                var ag = e.Agendamentos.FirstOrDefault(a => a.Cpf == Http.Cpf(ctx) && a.Numero == numero && a.Tipo == tipo);
                if (ag == null)
                    return Http.Erro("1", "Agendamento não encontrado.");
                if (ag.Cancelado)
                    return Http.Erro("63", "Agendamento já cancelado.");
                ag.Cancelado = true;
                return Http.Ok();
            }
        });

        f.MapGet("/SchedulingDetail/{tipo:int}/{numero:int}", (HttpContext ctx, int tipo, int numero) =>
        {
            lock (e.Trava)
            {
                var ag = e.Agendamentos.FirstOrDefault(a => a.Cpf == Http.Cpf(ctx) && a.Numero == numero && a.Tipo == tipo);
                if (ag == null)
                    return Http.Erro("1", "Agendamento não encontrado.");
                var r = (dynamic)Respostas.Agendamento(e, ag);
                var feitas = e.Operacoes.Where(o => o.Agendamento == ag.Numero).ToList();
                var itens = ag.Itens.Select(i => new
                {
                    TrsrBd = Respostas.Titulo(e, e.Titulo(i.Titulo)), bdQty = i.Quantidade, oprnDt = ag.Inicio,
                    bdOprnPrtcolSts = ag.Cancelado ? "C" : "A", bdOprnPrtcolStsDesc = ag.Cancelado ? "Cancelado" : $"{feitas.Count} de {Calculos.DatasAgendamento(ag).Count()} executadas",
                    grssAmt = i.Valor, OprnPrtcol = feitas.Select(o => Respostas.Operacao(e, o)).LastOrDefault()
                }).ToList();
                return Http.Ok(("Prtcol", r.Prtcol), ("Pty", Respostas.Instituicao(e, e.Instituicao(ag.Instituicao), ag.Cpf)), ("Schg", r), ("TrsrBdTradgList", itens));
            }
        });

        f.MapGet("/ReinvestimentDetail/{numero:int}", (HttpContext ctx, int numero) =>
        {
            lock (e.Trava)
            {
                var ag = e.Agendamentos.FirstOrDefault(a => a.Cpf == Http.Cpf(ctx) && a.Numero == numero && a.Tipo == 3);
                if (ag == null)
                    return Http.Erro("1", "Reinvestimento não encontrado.");
                var r = (dynamic)Respostas.Agendamento(e, ag);
                return Http.Ok(("Prtcol", r.Prtcol), ("Pty", Respostas.Instituicao(e, e.Instituicao(ag.Instituicao), ag.Cpf)), ("Schg", r), ("RinvstmtList", new List<object>()));
            }
        });

        // ---- Operations history ----
        f1.MapGet("/OperationProtocol", (HttpContext ctx, string inclsnStartDt, string inclsnEndDt) =>
        {
            var (qryTp, itmsPerPg, pgNumber, prtcolNb, ptyCd) = (Num(ctx, "qryTp"), Num(ctx, "itmsPerPg"), Num(ctx, "pgNumber"), Num(ctx, "prtcolNb"), Num(ctx, "ptyCd"));
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var ini = Data(inclsnStartDt);
                var fim = Data(inclsnEndDt);
                // qryTp is the operation type (EnumTipoOperacao); 11 is the filter's "Outros" (transfers, withdrawals, deposits).
                var lista = e.Operacoes.Where(o => o.Cpf == cpf && (qryTp is null or 0 || o.Tipo == qryTp || qryTp == 11 && o.Tipo >= 6) && (prtcolNb == null || o.Numero == prtcolNb)
                    && (ptyCd == null || o.Instituicao == ptyCd) && (ini == null || o.Inclusao.Date >= ini) && (fim == null || o.Inclusao.Date <= fim))
                    .OrderByDescending(o => o.Inclusao).ThenByDescending(o => o.Numero).ToList();
                var n = itmsPerPg is > 0 ? itmsPerPg.Value : 10;
                var pg = pgNumber is > 0 ? pgNumber.Value : 1;
                return Http.Ok(("PrtcolList", lista.Skip((pg - 1) * n).Take(n).Select(o => Respostas.Operacao(e, o)).ToList()),
                    ("Pgntn", new { pgNumber = pg, nbOfPgs = Math.Max(1, (lista.Count + n - 1) / n) }));
            }
        });

        f1.MapGet("/OperationProtocolDetail/{numero:int}/{tipo:int}", (HttpContext ctx, int numero, int tipo) =>
        {
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var op = e.Operacoes.FirstOrDefault(o => o.Cpf == cpf && o.Numero == numero);
                if (op == null)
                    return Http.Erro("1", "Operação não encontrada.");
                var inv = e.Investidor(cpf);
                var itens = op.Itens.Select(i => new
                {
                    bdQty = i.Quantidade, bdVal = i.PrecoUnitario, incmTaxAlqt = i.Descontos?.AliquotaIr ?? 0, ctdyFee = i.Descontos?.Custodia ?? Math.Round(i.Valor * Calculos.P.TaxaB3 / 100, 2),
                    ptyFee = i.Descontos?.TaxaInst ?? 0, grssAmt = i.Valor, TrsrBd = Respostas.Titulo(e, e.Titulo(i.Titulo))
                }).ToList();
                var liquido = Math.Round(op.Valor - op.Itens.Sum(i => i.Descontos == null ? 0 : i.Descontos.Ir + i.Descontos.Iof + i.Descontos.Custodia + i.Descontos.TaxaInst), 2);
                return Http.Ok(("Prtcol", Respostas.Operacao(e, op)), ("TradTxTp", new { cd = op.Tipo, nm = Calculos.NomeTipoOperacao(op.Tipo) }),
                    ("Pty", Respostas.Instituicao(e, e.Instituicao(op.Instituicao), cpf)), ("SrcInvstr", new { nm = inv.Nome }), ("DstnInvstr", new { nm = inv.Nome }),
                    ("XtrnlInstn", new { nm = "" }), ("TrsrBdTradgList", itens), ("InvstrCnsltdPos", new { netAmt = liquido }),
                    ("PayInfo", op.PagamentoSituacao == null ? null : new
                    {
                        pyInf = op.PagamentoId, cd = op.PagamentoSituacao == "PAGO" ? 2 : 1, crtDt = op.Inclusao, uptDt = op.PagamentoData,
                        pyInfSts = new { cd = op.PagamentoSituacao == "PAGO" ? 2 : 1, nm = op.PagamentoSituacao == "PAGO" ? "Pago" : "Aguardando pagamento" }
                    }));
            }
        });

        f.MapGet("/SemiannualTax/{ano:int}/{semestre:int}/{participante:int?}", (HttpContext ctx, int ano, int semestre, int? participante) =>
        {
            if (semestre is not (1 or 2))
                return Http.Erro("62", "Semestre inválido.");
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var ini = new DateTime(ano, semestre == 1 ? 1 : 7, 1);
                var fim = ini.AddMonths(6).AddSeconds(-1);
                if (fim > Estado.Agora) fim = Estado.Agora;
                var lista = new List<object>();
                foreach (var g in Calculos.Carteira(e, cpf, fim).Where(p => participante == null || p.Inst == participante).GroupBy(p => p.Inst))
                {
                    var itens = g.Select(p =>
                    {
                        var t = e.Titulo(p.Titulo);
                        var v = Calculos.Posicao(e, cpf, p.Inst, t, fim);
                        var dias = Math.Max(0, (fim - Calculos.Lotes(e, cpf, p.Inst, t.Cd, fim).Select(l => l.Data < ini ? ini : l.Data).Min()).TotalDays);
                        return (T: t, V: v with { Custodia = Math.Round(v.Bruto * Calculos.P.TaxaB3 / 100 * dias / 365, 2), TaxaInst = Math.Round(v.Bruto * (e.Instituicao(p.Inst)?.TaxaAnual ?? 0) / 100 * dias / 365, 2) });
                    }).ToList();
                    // One card per institution (TaxaSemestral): its fees, and the total the app shows from the totals' ctdyFee.
                    var tot = Calculos.Somar(itens.Select(i => i.V));
                    lista.Add(new { Pty = Respostas.InstituicaoCurta(e, g.Key), TrsrBdTradg = new { invdAmt = tot.Investido, grssAmt = tot.Bruto, netAmt = tot.Liquido, bdQty = tot.Quantidade, ctdyFee = tot.Custodia, ptyFee = tot.TaxaInst },
                        InvstrCnsltdPos = new { invdAmt = tot.Investido, grssAmt = tot.Bruto, netAmt = tot.Liquido, bdQty = tot.Quantidade, blckdAmt = 0.0, ctdyFee = Math.Round(tot.Custodia + tot.TaxaInst, 2), ptyFee = tot.TaxaInst } });
                }
                return lista.Count == 0 ? Http.Erro("1", "Não há taxas semestrais para o período informado.", ("SmnnlTaxList", lista)) : Http.Ok(("SmnnlTaxList", lista));
            }
        });

        // ---- Savings goals ----
        object SonhoJson(Investidor inv, Sonho s, bool comTitulos)
        {
            var titulos = s.Titulos.Select(a =>
            {
                var t = e.Titulo(a.Titulo);
                var liquido = inv.Instituicoes.Sum(i => Calculos.Posicao(e, inv.Cpf, i, t, Estado.Agora).Liquido);
                var usado = inv.Sonhos.Where(o => o != s).SelectMany(o => o.Titulos).Where(o => o.Titulo == a.Titulo).Sum(o => o.Percentual);
                return new { cd = t.Cd, nm = t.Nome, avlblNetAmtAllcn = Math.Round(liquido * a.Percentual / 100, 2), avlblNetAmt = Math.Round(liquido, 2), allctdPctg = a.Percentual, avlblBdsPctg = Math.Max(0, 100 - usado) };
            }).ToList();
            var investido = Math.Round(titulos.Sum(t => t.avlblNetAmtAllcn), 2);
            return new { cd = s.Cd, nm = s.Nome, goalRchdPctg = s.Meta > 0 ? Math.Round(Math.Min(100, investido / s.Meta * 100), 2) : 0, DreamTrsrBdList = comTitulos ? titulos : new(), goalFinAmt = s.Meta, invdAmt = investido, img = s.Imagem };
        }

        string LerSonho(Investidor inv, JsonNode n, Sonho s)
        {
            var nome = Http.S(n?["nm"])?.Trim();
            var meta = Http.D(n?["goalFinAmt"]);
            if (string.IsNullOrEmpty(nome) || meta <= 0)
                return "Informe o nome e o valor do objetivo.";
            var aloc = new List<AlocacaoSonho>();
            foreach (var t in n?["DreamTrsrBdList"]?.AsArray() ?? new JsonArray())
            {
                var a = new AlocacaoSonho { Titulo = Http.I(t?["cd"]), Percentual = Http.D(t?["allctdPctg"]) };
                if (e.Titulo(a.Titulo) == null || a.Percentual is < 0 or > 100)
                    return "Título ou percentual inválido.";
                var usado = inv.Sonhos.Where(o => o.Cd != s.Cd).SelectMany(o => o.Titulos).Where(o => o.Titulo == a.Titulo).Sum(o => o.Percentual);
                if (usado + a.Percentual > 100 + 1e-9)
                    return $"O {e.Titulo(a.Titulo).Nome} já tem {usado:0.##}% destinado a outros objetivos.";
                if (a.Percentual > 0) aloc.Add(a);
            }
            s.Nome = nome; s.Meta = meta; s.Imagem = Http.S(n?["img"]) ?? s.Imagem; s.Titulos = aloc;
            return null;
        }

        f.MapGet("/InvestorDream/{titulos:int}/{cd:int?}", (HttpContext ctx, int titulos, int? cd) =>
        {
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                var lista = inv.Sonhos.Where(s => cd == null || s.Cd == cd).Select(s => SonhoJson(inv, s, titulos == 1)).ToList();
                return cd != null && lista.Count == 0 ? Http.Erro("1", "Objetivo não encontrado.", ("DreamList", lista)) : Http.Ok(("DreamList", lista));
            }
        });

        f.MapPost("/InvestorDream", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                var criados = new List<object>();
                foreach (var n in c["DreamList"]?.AsArray() ?? new JsonArray())
                {
                    var s = new Sonho { Cd = 0 };
                    var erro = LerSonho(inv, n, s);
                    if (erro != null)
                        return Http.Erro("63", erro);
                    s.Cd = e.NovoSonho();
                    inv.Sonhos.Add(s);
                    criados.Add(SonhoJson(inv, s, true));
                }
                return criados.Count == 0 ? Http.Erro("62", "Nenhum objetivo informado.") : Http.Ok(("DreamList", criados));
            }
        });

        f.MapPut("/InvestorDream", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                foreach (var n in c["DreamList"]?.AsArray() ?? new JsonArray())
                {
                    var s = inv.Sonhos.FirstOrDefault(o => o.Cd == Http.I(n?["cd"]));
                    if (s == null)
                        return Http.Erro("1", "Objetivo não encontrado.");
                    var copia = new Sonho { Cd = s.Cd, Nome = s.Nome, Meta = s.Meta, Imagem = s.Imagem, Titulos = s.Titulos };
                    var erro = LerSonho(inv, n, copia);
                    if (erro != null)
                        return Http.Erro("63", erro);
                    (s.Nome, s.Meta, s.Imagem, s.Titulos) = (copia.Nome, copia.Meta, copia.Imagem, copia.Titulos);
                }
                return Http.Ok();
            }
        });

        f.MapDelete("/InvestorDream/Remove/{cd:int}", (HttpContext ctx, int cd) =>
        {
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                return inv.Sonhos.RemoveAll(s => s.Cd == cd) == 0 ? Http.Erro("1", "Objetivo não encontrado.") : Http.Ok();
            }
        });

        f.MapGet("/DreamAvailableBonds", (HttpContext ctx) =>
        {
            lock (e.Trava)
            {
                var inv = e.Investidor(Http.Cpf(ctx));
                var lista = Calculos.Carteira(e, inv.Cpf, Estado.Agora).Select(p => p.Titulo).Distinct().Select(cd =>
                {
                    var t = e.Titulo(cd);
                    var liquido = inv.Instituicoes.Sum(i => Calculos.Posicao(e, inv.Cpf, i, t, Estado.Agora).Liquido);
                    var usado = inv.Sonhos.SelectMany(o => o.Titulos).Where(o => o.Titulo == cd).Sum(o => o.Percentual);
                    // Not yet in a goal being edited: nothing allocated to it; the free share is what no goal holds.
                    return new { cd, nm = t.Nome, avlblNetAmtAllcn = 0.0, avlblNetAmt = Math.Round(liquido, 2), allctdPctg = 0.0, avlblBdsPctg = Math.Max(0, 100 - usado) };
                }).ToList();
                return Http.Ok(("DreamTrsrBdList", lista));
            }
        });
    }

    /// <summary>Monthly points from the reference date to the cut-off: real value (market price) and theoretical value (contracted rate).</summary>
    public static List<(DateTime Data, double Real, double Teorico)> Curva(TituloDados t, double qtd, DateTime desde, DateTime ate, double taxaContratada)
    {
        var pontos = new List<(DateTime, double, double)>();
        var precoIni = Calculos.PrecoEm(t, desde, true);
        var taxa = t.Indexador switch
        {
            17 => (1 + Calculos.P.Selic / 100) * (1 + taxaContratada / 100) - 1,
            22 or 11 => (1 + Calculos.P.Ipca / 100) * (1 + taxaContratada / 100) - 1,
            _ => taxaContratada / 100
        };
        if (ate < desde) ate = desde;
        for (var d = desde.Date; ; d = d.AddMonths(1))
        {
            if (d > ate.Date) d = ate.Date;
            var anos = (d - desde.Date).TotalDays / 365;
            var real = Math.Round(qtd * Calculos.PrecoEm(t, d, false), 2);
            var teorico = Math.Round(qtd * precoIni * Math.Pow(1 + taxa, anos), 2);
            pontos.Add((d, real, teorico));
            if (d >= ate.Date) break;
        }
        return pontos;
    }
}
