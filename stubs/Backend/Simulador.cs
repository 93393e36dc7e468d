// Stand-in for the back end's simulator API (/std/api/v1.0) and the /api services (PagTesouro,
// profitability curves, parameters, custody agents, Renda+ calculations and reports).
using System.Globalization;
using System.Text.Json.Nodes;

namespace Backend;

/// <summary>
/// Registers, when Mapear is called, the simulator, advisor, PagTesouro, profitability-curve,
/// parameter, custody-agent and Renda+ routes, all served from the Estado passed in. Handlers that
/// read or change its shared lists (simulations, e-mails, operations, Renda+ calculations) do so
/// under e.Trava, and payment return addresses are kept in the static Retornos dictionary, keyed by
/// payment id. A simulation copies Calculos.P into a Projecoes, overwrites it with any indexes and
/// products sent, and passes it to Calculos.Simular. E-mail requests are only recorded and written
/// to the console. Renda+ routes work out the bonds still needed through CalculoRenda.
/// </summary>
public static class Simulador
{
    static readonly CultureInfo Br = new("pt-BR");
    const double RendaMensalPorTitulo = 1000.0 / 240;

    /// <summary>Advisor keys computed from the bond: term C (under 3 years or Selic), M (3 to 9), L (10 or more); PRF fixed rate, POF inflation or Selic.</summary>
    public static string Prazo(TituloDados t)
    {
        var anos = (t.Vencimento - Estado.Agora).TotalDays / 365;
        return t.Indexador == 17 || anos < 3 ? "C" : anos < 10 ? "M" : "L";
    }

    public static string Perfil(TituloDados t) => t.Indexador == 19 ? "PRF" : "POF";

    static bool Orientavel(TituloDados t) => t.Compra && t.Conversao == null && t.Vencimento > Estado.Agora;

    static bool NoPrazo(TituloDados t, string prazo) => prazo == "N" ? t.Indexador == 17 : Prazo(t) == prazo;

    static object Orientador(string prazo, string perfil, string cupom, bool associado, string nome) => new
    {
        TrsrBd = new { cd = 0, nm = nome, termInvstmtCd = prazo, mdltTpCd = perfil }, assoctdTitleInd = associado, cpnPmt = cupom
    };

    static object SimulacaoPadrao(TituloDados t) => new { cd = t.Cd, nm = t.Nome, mtrtyDt = t.Vencimento.ToString("dd/MM/yyyy"), proftBdFee = t.Indexador == 19 ? t.TaxaCompra : 0 };

    static List<object> Produtos(Projecoes p) => new()
    {
        new { cd = 1, nm = "Poupança", invstmtFndFeeInf = (string)null, pfbFee = p.Poupanca },
        new { cd = 2, nm = "CDB", invstmtFndFeeInf = (string)null, pfbFee = p.CdbPctCdi },
        new { cd = 3, nm = "LCI/LCA", invstmtFndFeeInf = (string)null, pfbFee = p.LciPctCdi },
        new { cd = 5, nm = "Fundo DI", invstmtFndFee = (double?)p.FundoDiTaxa, invstmtFndFeeInf = "Taxa de administração anual cobrada pelo fundo, em % do patrimônio.", pfbFee = p.FundoDiPctCdi }
    };

    static List<object> Indexadores(Projecoes p) => new()
    {
        new { avrgPrjn = p.Ipca, nm = "IPCA", infPrjn = "Projeção média anual do IPCA (Boletim Focus)." },
        new { avrgPrjn = p.Selic, nm = "Taxa Selic", infPrjn = "Projeção média anual da taxa Selic (Boletim Focus)." }
    };

    static JsonNode Envelope(JsonNode c, string chave) => c[chave] ?? c["data"]?[chave] ?? c["data"];

    public static void Mapear(WebApplication app, Estado e)
    {
        var s = app.MapGroup("/std/api/v1.0");

        s.MapGet("/treasurybondsimulator", () =>
            Http.Ok(("TrsrBdList", e.Dados.Titulos.Where(t => t.Compra && t.Vencimento > Estado.Agora).Select(t => Respostas.Titulo(e, t)).ToList())));

        s.MapGet("/advancedsimulationdata/{cd:int}", (int cd) =>
        {
            var t = e.Titulo(cd);
            if (t == null)
                return Http.Erro("1", "Título não encontrado.");
            return Http.Ok(("TrsrBd", SimulacaoPadrao(t)), ("SmltnTrsrBd", new { ctdyFee = Calculos.P.TaxaB3, ptyFee = 0.0 }),
                ("FinIndxsList", Indexadores(Calculos.P)), ("AsstList", Produtos(Calculos.P)));
        });

        s.MapPost("/simulation", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            var t = e.Titulo(Http.I(c["TrsrBd"]?["cd"]));
            if (t == null)
                return Http.Erro("1", "Título não encontrado.");
            var sm = c["Smltn"];
            var tipoAplicacao = Http.S(sm?["tpCd"]) ?? "U";
            var tipoSimulacao = Http.S(sm?["oprnTp"]) ?? "A";
            var inicial = Http.D(sm?["invdInitlVal"]);
            var mensal = Http.D(sm?["mnthlyCntrbtnAmt"]);
            var resgate = Http.D(sm?["grssRedAmt"]);
            lock (e.Trava)
                e.Simulacoes.Add((tipoAplicacao, tipoSimulacao, inicial, mensal, resgate));
            if (tipoSimulacao == "R" ? resgate <= 0 : inicial <= 0 && mensal <= 0)
                return Http.Erro("63", tipoSimulacao == "R" ? "Informe o valor que deseja resgatar." : "Informe o valor a investir.");
            if (tipoSimulacao != "R" && inicial > 0 && inicial < t.Minimo)
                return Http.Erro("63", $"O valor mínimo para investir no {t.Nome} é R$ {t.Minimo.ToString("N2", Br)}.");

            // Advanced simulation: the assumptions sent replace the defaults.
            var p = new Projecoes
            {
                Selic = Calculos.P.Selic, Ipca = Calculos.P.Ipca, Igpm = Calculos.P.Igpm, Cdi = Calculos.P.Cdi, Poupanca = Calculos.P.Poupanca,
                CdbPctCdi = Calculos.P.CdbPctCdi, LciPctCdi = Calculos.P.LciPctCdi, FundoDiPctCdi = Calculos.P.FundoDiPctCdi, FundoDiTaxa = Calculos.P.FundoDiTaxa, TaxaB3 = Calculos.P.TaxaB3
            };
            foreach (var i in c["FinIndxsList"]?.AsArray() ?? new JsonArray())
            {
                var nome = Http.S(i?["nm"]) ?? "";
                if (nome.Contains("IPCA", StringComparison.OrdinalIgnoreCase)) p.Ipca = Http.D(i?["avrgPrjn"]);
                else if (nome.Contains("Selic", StringComparison.OrdinalIgnoreCase)) { p.Cdi += Http.D(i?["avrgPrjn"]) - p.Selic; p.Selic = Http.D(i?["avrgPrjn"]); }
            }
            foreach (var a in c["AsstList"]?.AsArray() ?? new JsonArray())
            {
                var rent = Http.D(a?["pfbFee"]);
                switch (Http.I(a?["cd"]))
                {
                    case 1: p.Poupanca = rent; break;
                    case 2: p.CdbPctCdi = rent; break;
                    case 3: p.LciPctCdi = rent; break;
                    case 5: p.FundoDiPctCdi = rent; if (a?["invstmtFndFee"] != null) p.FundoDiTaxa = Http.D(a["invstmtFndFee"]); break;
                }
            }
            var ctdy = c["SmltnTrsrBd"]?["ctdyFee"] != null ? Http.D(c["SmltnTrsrBd"]["ctdyFee"]) + Http.D(c["SmltnTrsrBd"]?["ptyFee"]) : p.TaxaB3;
            var prefixada = c["TrsrBd"]?["proftBdFee"] is JsonNode pf && Http.D(pf) > 0 ? Http.D(pf) : (double?)null;

            var r = Calculos.Simular(t, tipoAplicacao, tipoSimulacao, inicial, mensal, resgate, prefixada, p, ctdy);
            var titulo = r.Produtos[0];
            object TituloSim(ResultadoProduto x, double valor) => new
            {
                TrsrBd = new { cd = x.Nome == t.Nome ? t.Cd : 0, nm = x.Nome, mtrtyDt = t.Vencimento, FinIndxs = Respostas.Indexador(t) },
                ctdyFee = x.Custo, ptyFee = 0.0, evsIncmTax = x.Ir, grssAmt = valor, mnthlyTtl = Math.Round(r.Mensal * Math.Max(0, r.Meses - 1), 2),
                netAmt = x.Liquido, unqInvstmtVal = r.Inicial, netPfb = x.RentLiquida, anulInvstmtRate = x.RentBruta
            };
            var evolucao = titulo.Evolucao.Select((pt, k) => new
            {
                dt = pt.Data.ToString("dd/MM/yyyy"),
                TrsrBdTradgList = r.Produtos.Select(x => TituloSim(x, x.Evolucao[k].Valor)).ToList()
            }).ToList();
            return Http.Ok(
                ("Smltn", new
                {
                    TrsrBd = SimulacaoPadrao(t), grssRedAmt = tipoSimulacao == "R" ? resgate : titulo.Bruto, invdAmt = titulo.Investido, invdInitlVal = r.Inicial,
                    mnthlyCntrbtnAmt = r.Mensal, mnthlyCntrbtnQty = r.Mensal > 0 ? r.Meses - 1 : 0
                }),
                ("SmltnTrsrBdList", r.Produtos.Select(x => TituloSim(x, x.Bruto)).ToList()),
                ("TrsrBdQtnList", evolucao),
                ("TrsrBdTradgList", r.Produtos.Select(x => new { TrsrBd = new { cd = x.Nome == t.Nome ? t.Cd : 0, nm = x.Nome, mtrtyDt = t.Vencimento }, netPrb = x.RentLiquida }).ToList()),
                ("AsstList", Produtos(p)), ("FinIndxsList", Indexadores(p)), ("SmltnTrsrBd", new { ctdyFee = ctdy, ptyFee = 0.0 }));
        });

        s.MapPost("/simulationsendemail", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            var email = Http.S(c["Email"]?["email"])?.Trim();
            if (string.IsNullOrEmpty(email) || !System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return Http.Erro("63", "Informe um e-mail válido.");
            var nome = Http.S(c["TrsrBd"]?["nm"]) ?? Http.S(c["Smltn"]?["TrsrBd"]?["nm"]);
            var produtos = string.Join("; ", (c["SmltnTrsrBdList"]?.AsArray() ?? new JsonArray()).Select(x => $"{Http.S(x?["TrsrBd"]?["nm"])}: líquido R$ {Http.S(x?["netAmt"])}"));
            var texto = $"Simulação do {nome}: investido R$ {Http.D(c["Smltn"]?["invdAmt"]).ToString("N2", Br)}. {produtos}";
            lock (e.Trava)
                e.EmailsSimulacao.Add((email, texto));
            Console.WriteLine($"[e-mail para {email}] {texto}");
            return Http.Ok();
        });

        s.MapGet("/deadlinesimulation", () =>
        {
            var ts = e.Dados.Titulos.Where(Orientavel).ToList();
            var nomes = new Dictionary<string, string> { ["C"] = "Curto prazo", ["M"] = "Médio prazo", ["L"] = "Longo prazo", ["N"] = "Não sei" };
            return Http.Ok(("SmltnAdvsrList", nomes.Select(n => Orientador(n.Key, null, null, ts.Any(t => NoPrazo(t, n.Key)), n.Value)).ToList()));
        });

        s.MapGet("/remuneration", (string termInvstmtCd) =>
        {
            var ts = e.Dados.Titulos.Where(t => Orientavel(t) && NoPrazo(t, termInvstmtCd)).ToList();
            return Http.Ok(("SmltnAdvsrList", new[] { "PRF", "POF" }.Select(p => Orientador(termInvstmtCd, p, null, ts.Any(t => Perfil(t) == p), p)).ToList()));
        });

        s.MapGet("/couponpayment", (string termInvstmtCd, string mdltTpCd) =>
        {
            var ts = e.Dados.Titulos.Where(t => Orientavel(t) && NoPrazo(t, termInvstmtCd) && Perfil(t) == mdltTpCd).ToList();
            return Http.Ok(("SmltnAdvsrList", new[] { "semCupom", "comCupom" }.Select(c => Orientador(termInvstmtCd, mdltTpCd, c, ts.Any(t => t.JurosSemestrais == (c == "comCupom")), c)).ToList()));
        });

        s.MapGet("/investmentadvisor", (string termInvstmtCd, bool? semiAnulIntrstInd, string mdltTpCd) =>
        {
            var ts = e.Dados.Titulos.Where(t => Orientavel(t) && NoPrazo(t, termInvstmtCd) && (mdltTpCd == null || Perfil(t) == mdltTpCd)
                && (semiAnulIntrstInd == null || t.JurosSemestrais == semiAnulIntrstInd)).Select(t => Respostas.Titulo(e, t)).ToList();
            return ts.Count == 0 ? Http.Erro("1", "Nenhum título encontrado para as respostas informadas.", ("TrsrBdList", ts)) : Http.Ok(("TrsrBdList", ts));
        });

        // ---- /api services ----
        app.MapPost("/api/pagtesouro-integration/v1/request-payment", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            var d = c["data"] ?? c;
            lock (e.Trava)
            {
                var op = e.Operacoes.FirstOrDefault(o => o.Cpf == Http.Cpf(ctx) && o.Numero.ToString() == Http.S(d["protocolNumber"]));
                if (op == null || op.PagamentoSituacao == null)
                    return Http.Erro("1", "Operação sem pagamento pelo PagTesouro.");
                if (op.PagamentoSituacao == "PAGO")
                    return Http.Erro("63", "O pagamento desta operação já foi realizado.");
                op.PagamentoId ??= Guid.NewGuid().ToString("N");
                Retornos[op.PagamentoId] = Http.S(d["returnUrlDescription"]);
                return Http.Ok(("data", new
                {
                    paymentIdentifier = op.PagamentoId, creationDate = Estado.Agora, paymentUrl = $"{ctx.Request.Scheme}://{ctx.Request.Host}/pagtesouro/pagamento/{op.PagamentoId}",
                    state = new { stateCode = "CREATED", stateDate = Estado.Agora, stateDescription = "Pagamento criado, aguardando o PIX" }, protocol = op.Numero.ToString()
                }));
            }
        });

        app.MapGet("/pagtesouro/pagamento/{id}", (string id) =>
        {
            lock (e.Trava)
            {
                var op = e.Operacoes.FirstOrDefault(o => o.PagamentoId == id);
                if (op == null)
                    return Results.NotFound();
                var pago = op.PagamentoSituacao == "PAGO";
                var pix = $"00020126580014BR.GOV.BCB.PIX0136{id[..32]}5204000053039865406{op.Valor.ToString("0.00", CultureInfo.InvariantCulture)}5802BR";
                return Results.Content($"<html><body><h1>PagTesouro</h1><p>Operação {op.Numero} - R$ {op.Valor.ToString("N2", Br)}</p>" +
                    (pago ? "<p>Pagamento confirmado.</p>" : $"<p>PIX copia e cola: {pix}</p><p><a href=\"/pagtesouro/pagamento/{id}/pagar\">Confirmar pagamento</a></p>") +
                    "</body></html>", "text/html; charset=utf-8");
            }
        });

        app.MapGet("/pagtesouro/pagamento/{id}/pagar", (string id) =>
        {
            lock (e.Trava)
            {
                var op = e.Operacoes.FirstOrDefault(o => o.PagamentoId == id);
                if (op == null)
                    return Results.NotFound();
                if (op.PagamentoSituacao != "PAGO")
                {
                    op.PagamentoSituacao = "PAGO";
                    op.PagamentoData = Estado.Agora;
                    if (op.Situacao == "Aguardando pagamento") op.Situacao = "Realizada";
                    Console.WriteLine($"[PagTesouro] operação {op.Numero} paga por PIX: R$ {op.Valor.ToString("N2", Br)}");
                }
                var retorno = Retornos.GetValueOrDefault(id);
                return string.IsNullOrEmpty(retorno) ? Results.Content("<html><body><p>Pagamento confirmado.</p></body></html>", "text/html; charset=utf-8")
                    : Results.Redirect($"{retorno}?paymentIdentifier={id}&protocol={op.Numero}");
            }
        });

        app.MapPost("/api/bonds-calculation/v1/calculate-curves", async (HttpContext ctx) =>
        {
            var c = await Http.Corpo(ctx);
            var d = c["data"] ?? c;
            var t = e.Titulo(Http.I(d["treasuryBondCode"]));
            var qtd = Http.D(d["bondQuantity"]);
            if (t == null || qtd <= 0 || !DateTime.TryParse(Http.S(d["referenceDate"]), CultureInfo.InvariantCulture, DateTimeStyles.None, out var desde))
                return Http.Json(new { data = (object)null, errors = new[] { new { code = "1", title = "Dados indisponíveis", detail = "Título, quantidade ou data de referência inválidos." } }, meta = Meta() }, 400);
            var ate = DateTime.TryParse(Http.S(d["cutoffDate"]), CultureInfo.InvariantCulture, DateTimeStyles.None, out var corte) ? corte : Estado.Agora.Date;
            var taxa = d["agreedRate"] != null && Http.D(d["agreedRate"]) > 0 ? Http.D(d["agreedRate"]) : t.TaxaCompra;
            return Http.Json(new
            {
                data = new
                {
                    treasuryBondName = t.Nome, maturityDate = t.Vencimento, selicCode = t.Isin,
                    curves = Funcionais.Curva(t, qtd, desde, ate, taxa).Select(p => new { referenceDate = p.Data, theoricalValue = p.Teorico, realValue = p.Real }).ToList()
                },
                errors = Array.Empty<object>(), meta = Meta()
            });
        });

        app.MapGet("/api/parameters/v2/parameters/{key}", (string key) => key == "551"
            ? Http.Json(new { BizSts = new { cd = "0", cmpvDesc = "Sucesso" }, parameterCode = 551, parameterName = "FORMA_INTEGRACAO_GRAFICO_RENTABILIDADE", parameterDescription = e.Dados.Parametro551 })
            : Http.Json(new { BizSts = new { cd = "1", cmpvDesc = "Parâmetro não encontrado." } }));

        app.MapGet("/api/custodies/v2/integrated-custodies-agents", () => Http.Json(new
        {
            data = new
            {
                custodiesAgents = e.Dados.Instituicoes.Select(i => new
                {
                    cnpjNumber = i.Cnpj, custodyAgentName = i.Nome, custodyAgentDescription = i.Nome, custodyAgentCnpjNumber = i.Cnpj, email = i.Email,
                    activeIndicator = true, investmentSchedulingIndicator = i.Agenda, redemptionSchedulingIndicator = i.Agenda, reinvestmentSchedulingIndicator = false
                }).ToList()
            }
        }));

        // ---- Renda+ ----
        app.MapPost("/api/td/calculators-retirement/v1/calculate-retirements", async (HttpContext ctx) =>
        {
            var c = Envelope(await Http.Corpo(ctx), "calculation");
            var t = e.Titulo(Http.I(c?["treasuryBond"]?["treasuryBondCode"]));
            var renda = Http.D(c?["estimation"]?["targetAmount"]);
            if (t == null || t.Indexador != 11 || renda <= 0)
                return Http.Json(new { data = new { }, errors = new[] { new { code = "1", title = "Dados inválidos", detail = "Informe um título Renda+ e a renda mensal desejada." } }, meta = Meta() });
            string cpf = null;
            lock (e.Trava)
                cpf = Http.Usuario(e, ctx, out _);
            return Http.Json(new { data = new { calculation = CalculoRenda(e, cpf, t, Http.S(c?["participant"]?["participantCode"]), renda, Http.D(c?["estimation"]?["mounthQuantity"])) }, errors = Array.Empty<object>(), meta = Meta() });
        });

        app.MapGet("/api/td-calculator/v1/retirements", (HttpContext ctx) =>
        {
            lock (e.Trava)
                return Http.Json(new { data = e.CalculosRendaMais.Where(x => x.Cpf == Http.Cpf(ctx)).Select(CalculoJson).ToList(), errors = Array.Empty<object>(), meta = Meta() });
        });

        async Task<IResult> SalvarCalculo(HttpContext ctx, bool novo)
        {
            var c = Envelope(await Http.Corpo(ctx), "calculation");
            lock (e.Trava)
            {
                var t = e.Titulo(Http.I(c?["treasuryBond"]?["treasuryBondCode"]));
                var renda = Http.D(c?["estimation"]?["targetAmount"]);
                if (t == null || t.Indexador != 11 || renda <= 0)
                    return Http.Json(new { data = new { }, errors = new[] { new { code = "1", title = "Dados inválidos", detail = "Informe um título Renda+ e a renda mensal desejada." } }, meta = Meta() }, 400);
                var cpf = Http.Cpf(ctx);
                var participante = Http.S(c?["participant"]?["participantCode"]);
                var calc = e.CalculosRendaMais.FirstOrDefault(x => x.Cpf == cpf && x.Titulo == t.Cd && x.Participante == participante);
                if (calc == null)
                {
                    if (!novo)
                        return Http.Json(new { data = new { }, errors = new[] { new { code = "1", title = "Não encontrado", detail = "Cálculo não encontrado." } }, meta = Meta() }, 404);
                    e.CalculosRendaMais.Add(calc = new CalculoRendaMais { Id = e.NovoNumero(), Cpf = cpf, Titulo = t.Cd, Participante = participante });
                }
                calc.RendaDesejada = renda;
                calc.QuantidadeMensal = Http.D(c?["estimation"]?["mounthQuantity"]);
                return Http.Json(new { data = CalculoJson(calc), errors = Array.Empty<object>(), meta = Meta() });
            }
        }
        app.MapPost("/api/td-calculator/v1/retirements", Task<IResult> (HttpContext ctx) => SalvarCalculo(ctx, true));
        app.MapPut("/api/td-calculator/v1/retirements", Task<IResult> (HttpContext ctx) => SalvarCalculo(ctx, false));
        app.MapDelete("/api/td-calculator/v1/retirements/{titulo:int}/{participante?}", (HttpContext ctx, int titulo, string participante) =>
        {
            lock (e.Trava)
            {
                var n = e.CalculosRendaMais.RemoveAll(x => x.Cpf == Http.Cpf(ctx) && x.Titulo == titulo && (participante == null || x.Participante == participante));
                return Http.Json(new { data = new { removed = n }, errors = n == 0 ? new[] { new { code = "1", title = "Não encontrado", detail = "Cálculo não encontrado." } } : Array.Empty<object>(), meta = Meta() });
            }
        });

        app.MapGet("/api/td-report/v1/retirementconsolidatedreports", (HttpContext ctx) =>
        {
            lock (e.Trava)
            {
                var cpf = Http.Cpf(ctx);
                var pares = Calculos.Carteira(e, cpf, Estado.Agora).Where(p => e.Titulo(p.Titulo).Indexador == 11)
                    .Union(e.CalculosRendaMais.Where(x => x.Cpf == cpf && int.TryParse(x.Participante, out _)).Select(x => (int.Parse(x.Participante), x.Titulo))).Distinct();
                var itens = pares.Select(p =>
                {
                    var t = e.Titulo(p.Item2);
                    var inst = e.Instituicao(p.Item1);
                    var v = Calculos.Posicao(e, cpf, p.Item1, t, Estado.Agora);
                    // A calculation saved without a broker (as the app saves it) applies to the bond at each broker.
                    var calc = e.CalculosRendaMais.FirstOrDefault(x => x.Cpf == cpf && x.Titulo == t.Cd && x.Participante == p.Item1.ToString())
                        ?? e.CalculosRendaMais.FirstOrDefault(x => x.Cpf == cpf && x.Titulo == t.Cd && x.Participante == null);
                    var meta = calc == null ? null : CalculoRenda(e, cpf, t, p.Item1.ToString(), calc.RendaDesejada, calc.QuantidadeMensal);
                    var d = new Dictionary<string, object>
                    {
                        ["party"] = new { participantCode = inst.Cd.ToString(), participantName = inst.Nome },
                        ["treasuryBondTradings"] = new
                        {
                            treasuryBond = new { treasuryBondCode = t.Cd, treasuryBondName = t.Nome, maturityDate = t.Vencimento, conversionDate = t.Conversao },
                            treasuryBondType = new { treasuryBondTypeCode = t.Tipo, treasuryBondTypeDescription = t.TipoNome },
                            unitaryInvestimentValue = t.PrecoCompra, investmentBondMinimumQuantity = 0.01, investmentBondMinimumValue = t.Minimo, avaiableIndicator = t.Compra
                        },
                        ["consolidatedRetirementStatement"] = new
                        {
                            investedAmount = v.Investido, grossAmount = v.Bruto, netAmount = v.Liquido, bondQuantity = v.Quantidade, blockedQuantity = 0.0, custodyFee = v.Custodia,
                            partyFee = v.TaxaInst, envisagedIncomeTax = v.Ir, envisagedFinancialTransactionTax = v.Iof, bondIndexerId = t.Indexador, bondIndexerName = Calculos.NomeIndexador(t.Indexador)
                        },
                        ["totalTreasuryBondQuantityToGoal"] = meta?.targetTreasuryBondTotalQuantity ?? 0,
                        ["totalTreasuryBondValueToGoal"] = meta?.targetTotalTreasuryBondValue ?? 0,
                        ["treasuryBondQuantityToGoal"] = meta?.targetTreasuryBondQuantity ?? 0,
                        ["treasuryBondValueToGoal"] = meta == null ? 0 : Math.Round(meta.targetTreasuryBondQuantity * t.PrecoCompra, 2),
                        ["desiredIncome"] = calc?.RendaDesejada ?? 0,
                        ["ernedIncome "] = Math.Round(v.Quantidade * RendaMensalPorTitulo, 2),
                        ["montlyEstimatedQuantity"] = meta?.montlyEstimatedQuantity ?? 0,
                        ["montlyEstimatedValue"] = meta?.montlyEstimatedValue ?? 0,
                        ["totalMonthsUntilConversionDate"] = meta?.totalMonthsUntilConversionDate ?? Meses(t)
                    };
                    return d;
                }).ToList();
                return Http.Json(new { data = new { parties = itens }, errors = Array.Empty<object>(), meta = Meta() });
            }
        });
    }

    static readonly Dictionary<string, string> Retornos = new();

    static Dictionary<string, string> Meta() => new() { ["processingDatetime"] = Estado.Agora.ToString("yyyy-MM-dd HH:mm:ss.fff") };

    static int Meses(TituloDados t) => Math.Max(1, (t.Conversao.Value.Year - Estado.Agora.Year) * 12 + t.Conversao.Value.Month - Estado.Agora.Month);

    static object CalculoJson(CalculoRendaMais c) => new
    {
        investor = new { cpfNumber = c.Cpf }, participant = c.Participante == null ? null : new { participantCode = c.Participante }, treasuryBond = new { treasuryBondCode = c.Titulo },
        estimation = new { targetAmount = c.RendaDesejada, mounthQuantity = c.QuantidadeMensal }
    };

    public record ResultadoRenda(double targetTreasuryBondTotalQuantity, double targetTreasuryBondQuantity, double targetTotalTreasuryBondValue,
        double firstInvestmentQuantity, double firstInvestmentValue, double montlyEstimatedQuantity, double montlyEstimatedValue, int totalMonthsUntilConversionDate, double earnedIncomeValue);

    /// <summary>Renda+ estimate: each bond pays 1/240 of R$ 1,000 a month (in today's money) for 20 years after conversion.
    /// The bonds still missing are spread over the months left, or bought at the monthly quantity sent (mounthQuantity).</summary>
    static ResultadoRenda CalculoRenda(Estado e, string cpf, TituloDados t, string participante, double renda, double qtdMensal)
    {
        var inv = cpf == null ? null : e.Investidor(cpf);
        var possui = inv == null ? 0 : inv.Instituicoes.Where(i => participante == null || i.ToString() == participante).Sum(i => Calculos.Disponivel(e, cpf, i, t.Cd, Estado.Agora));
        var total = Math.Ceiling(renda / RendaMensalPorTitulo * 100) / 100;
        var faltam = Math.Max(0, Math.Round(total - possui, 2));
        var meses = Meses(t);
        var mensal = qtdMensal > 0 ? Math.Round(qtdMensal, 2) : Math.Ceiling(faltam / meses * 100) / 100;
        return new ResultadoRenda(total, faltam, Math.Round(total * t.PrecoCompra, 2), 0, 0,
            mensal, Math.Round(mensal * t.PrecoCompra, 2), meses, Math.Round(possui * RendaMensalPorTitulo, 2));
    }
}
