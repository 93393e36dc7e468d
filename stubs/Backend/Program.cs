// Stand-in for the app's HTTP back end and gov.br sign-in: answers on 127.0.0.1 only.
// This file: start-up, JSON conventions, bearer checks, OAuth tokens and device activation.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Backend;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ASPNETCORE_URLS")))
    builder.WebHost.UseUrls("http://127.0.0.1:5180");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

// Loopback only: any other address given with --urls is refused.
foreach (var url in app.Urls.Count > 0 ? app.Urls : (builder.Configuration["urls"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
    if (!new Uri(url.Replace("*", "x").Replace("+", "x")).IsLoopback)
        throw new InvalidOperationException($"stubs/Backend listens on 127.0.0.1 only, not {url}");

var arquivo = Environment.GetEnvironmentVariable("PELVIREN_BACKEND_DADOS") ?? Path.Combine(AppContext.BaseDirectory, "dados.json");
var estado = Estado.Atual = new Estado(arquivo);
Calculos.P = estado.Dados.Projecoes;

app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "";
    var acesso = Http.Acesso(path);
    if (acesso != 'L')
    {
        var cpf = Http.Usuario(estado, ctx, out var valido);
        if (!valido || (acesso == 'U' && cpf == null))
        {
            ctx.Response.StatusCode = 401;
            return;
        }
        ctx.Items["cpf"] = cpf;
    }
    lock (estado.Trava)
        estado.ExecutarAgendamentos();
    await next();
});

// ---- OAuth (webapitd) ----
app.MapPost("/webapitd/oauth/token", async (HttpContext ctx) =>
{
    var f = await ctx.Request.ReadFormAsync();
    var cliente = estado.Dados.Clientes.FirstOrDefault(c => c.Id == f["client_id"] && c.Segredo == f["client_secret"]);
    if (cliente == null)
        return Results.Text("CLIENT ID INVALIDO", "text/plain", statusCode: 401);
    lock (estado.Trava)
    {
        if (f["grant_type"] == "client_credentials")
            return Http.Json(Http.NovoToken(estado, null));
        if (f["grant_type"] != "password")
            return Results.Text("GRANT TYPE INVALIDO", "text/plain", statusCode: 400);

        var inv = estado.Investidor(f["username"]);
        if (ctx.Request.Headers["Id"] == "GOV" && inv != null && estado.Tokens.TryGetValue(f["password"].ToString(), out var gov) && gov.GovBr && gov.Cpf == inv.Cpf)
            return Http.Json(Http.NovoToken(estado, inv));
        if (inv == null || inv.Senha != f["password"])
            return Results.Text("USUARIO OU SENHA INVALIDOS", "text/plain", statusCode: 401);
        if (inv.Bloqueado)
            return Results.Text("USUARIO BLOQUEADO", "text/plain", statusCode: 403);
        var cert = f["cert"].ToString();
        if (string.IsNullOrEmpty(cert) || !estado.Certificados.TryGetValue(inv.Cpf, out var certs) || !certs.Contains(cert.Trim()))
            return Results.Text("APARELHO NAO REGISTRADO", "text/plain", statusCode: 401);
        if (inv.SenhaExpirada)
            return Results.Text("SENHA EXPIRADA", "text/plain", statusCode: 403);
        return Http.Json(Http.NovoToken(estado, inv));
    }
});

app.MapPost("/webapitd/oauth/revoke", async (HttpContext ctx) =>
{
    var basic = ctx.Request.Headers.Authorization.ToString();
    var ok = basic.StartsWith("Basic ") && estado.Dados.Clientes.Any(c =>
        Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(c.Id + ":" + c.Segredo)) == basic[6..].Trim());
    if (!ok)
        return Results.Text("CLIENT ID INVALIDO", "text/plain", statusCode: 401);
    var f = await ctx.Request.ReadFormAsync();
    lock (estado.Trava)
        estado.Tokens.Remove(f["token"].ToString());
    return Http.Json(new { revoked = true });
});

// ---- Device activation (auth_webapitd) ----
var registro = app.MapGroup("/auth_webapitd/v1.0");
registro.MapPost("/CryptoKeyRequest", async (HttpContext ctx) =>
{
    var c = await Http.Corpo(ctx);
    lock (estado.Trava)
    {
        var inv = estado.Investidor(Http.S(c["Invstr"]?["nm"]));
        if (inv == null || inv.Senha != Http.S(c["Invstr"]?["pssd"]))
            return Http.Erro("1", "CPF ou senha inválidos.", ("Invstr", new { }));
        if (inv.Bloqueado)
            return Http.Erro("1", "Acesso bloqueado. Procure sua instituição financeira.", ("Invstr", new { }));
        var dvcId = Http.S(c["Dvc"]?["dvcId"]);
        CertificateRequest csr;
        try
        {
            csr = LerCsr(Http.S(c["Dvc"]?["certSgngReq"]));
        }
        catch (Exception ex) when (ex is CryptographicException or System.Formats.Asn1.AsnContentException or FormatException or ArgumentNullException)
        {
            return Http.Erro("62", "Requisição de certificado inválida.", ("Invstr", new { }));
        }
        if (string.IsNullOrEmpty(dvcId) || csr.SubjectName.Name?.Contains("CN=" + dvcId) != true)
            return Http.Erro("62", "Identificador do aparelho não confere com a requisição de certificado.", ("Invstr", new { }));
        var codigo = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
        estado.Ativacoes[dvcId] = new AtivacaoPendente(inv.Cpf, dvcId, csr, codigo);
        // The activation code is only written to the console here and no e-mail is sent, so
        // whoever tests device activation reads the six-digit code from the back end's output.
        Console.WriteLine($"[e-mail para {inv.Email}] Código de ativação do aparelho {dvcId}: {codigo}");
        return Http.Ok(("Invstr", Respostas.DadosCadastrais(inv)));
    }
});

registro.MapPost("/CryptoKeyConfirmation", async (HttpContext ctx) =>
{
    var c = await Http.Corpo(ctx);
    lock (estado.Trava)
    {
        var inv = estado.Investidor(Http.S(c["Invstr"]?["nm"]));
        if (inv == null || inv.Senha != Http.S(c["Invstr"]?["pssd"]))
            return Http.Erro("1", "CPF ou senha inválidos.");
        var dvcId = Http.S(c["Dvc"]?["dvcId"]);
        if (dvcId == null || !estado.Ativacoes.TryGetValue(dvcId, out var pend) || pend.Cpf != inv.Cpf || pend.Codigo != Http.S(c["Dvc"]?["confKey"])?.Trim())
            return Http.Erro("2", "Código de ativação inválido.");
        estado.Ativacoes.Remove(dvcId);
        var serial = RandomNumberGenerator.GetBytes(16);
        serial[0] &= 0x7F;
        var req = new CertificateRequest(pend.Csr.SubjectName, pend.Csr.PublicKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
        req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
        using var emitido = req.Create(estado.Ca, DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddYears(2), serial);
        var pem = emitido.ExportCertificatePem();
        if (!estado.Certificados.TryGetValue(inv.Cpf, out var lista))
            estado.Certificados[inv.Cpf] = lista = new List<string>();
        lista.Add(pem.Trim());
        Console.WriteLine($"[aparelho ativado] CPF {inv.Cpf}, {dvcId}, série {Convert.ToHexString(serial)}");
        return Http.Ok(("Dvc", new { cert = pem }));
    }
});

Funcionais.Mapear(app, estado);
Simulador.Mapear(app, estado);
GovBr.Mapear(app, estado);

app.MapFallback((HttpContext ctx) => Results.Text($"Não encontrado: {ctx.Request.Method} {ctx.Request.Path}", "text/plain", statusCode: 404));

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"Backend (stand-in) ouvindo em {string.Join(", ", app.Urls)}; mercado: {estado.SituacaoMercado().Descricao}"));
app.Run();

// The app's CSR (BouncyCastle, attributes null) leaves out the attributes field PKCS#10 requires, which
// CertificateRequest.LoadSigningRequestPem refuses: it is read field by field and its signature checked.
static CertificateRequest LerCsr(string pem)
{
    var der = Convert.FromBase64String(string.Concat(pem.Split('\n').Where(l => !l.StartsWith("-----"))));
    var csr = new System.Formats.Asn1.AsnReader(der, System.Formats.Asn1.AsnEncodingRules.DER).ReadSequence();
    var dados = csr.PeekEncodedValue().ToArray();
    var info = csr.ReadSequence();
    info.ReadInteger();
    var titular = new X500DistinguishedName(info.ReadEncodedValue().ToArray());
    var chave = info.ReadEncodedValue().ToArray();
    csr.ReadSequence();
    var assinatura = csr.ReadBitString(out _);
    using var rsa = RSA.Create();
    rsa.ImportSubjectPublicKeyInfo(chave, out _);
    if (!rsa.VerifyData(dados, assinatura, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
        throw new CryptographicException("Assinatura da requisição de certificado inválida.");
    return new CertificateRequest(titular, PublicKey.CreateFromSubjectPublicKeyInfo(chave, out _), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
}

/// <summary>Visible to in-process hosts (tests) that start the stand-in.</summary>
public partial class Program;

/// <summary>JSON conventions the app reads (exact names, dates without offset, BizSts envelope) and the bearer checks.</summary>
public static class Http
{
    public static readonly JsonSerializerOptions Opcoes = new()
    {
        PropertyNamingPolicy = null,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new DataSemFuso() }
    };

    class DataSemFuso : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => DateTime.Parse(r.GetString()!);
        public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(v.ToString("yyyy-MM-ddTHH:mm:ss"));
    }

    public static IResult Json(object o, int status = 200) => Results.Json(o, Opcoes, "application/json", status);

    public static object Biz(string cd = "0", string desc = null) => new { cd, cmpvDesc = desc ?? (cd == "0" ? "Sucesso" : null), dtTm = Estado.Agora };

    public static IResult Ok(params (string, object)[] campos) => Resposta("0", null, campos);
    public static IResult Erro(string cd, string desc, params (string, object)[] campos) => Resposta(cd, desc, campos);

    static IResult Resposta(string cd, string desc, (string, object)[] campos)
    {
        var d = new Dictionary<string, object> { ["BizSts"] = Biz(cd, desc) };
        foreach (var (k, v) in campos)
            d[k] = v;
        return Json(d);
    }

    public static async Task<JsonNode> Corpo(HttpContext ctx)
    {
        try
        {
            return JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync(), new JsonNodeOptions { PropertyNameCaseInsensitive = true }) ?? new JsonObject();
        }
        catch (JsonException)
        {
            return new JsonObject();
        }
    }

    public static string S(JsonNode n) => n is JsonValue v ? (v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString()) : null;

    public static double D(JsonNode n)
    {
        var s = S(n);
        return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;
    }

    public static int I(JsonNode n) => (int)D(n);

    public static string Cpf(HttpContext ctx) => ctx.Items["cpf"] as string;

    /// <summary>L: no token needed; P: any valid token (client or user); U: an investor's token.</summary>
    public static char Acesso(string path)
    {
        var p = path.ToLowerInvariant();
        if (p.StartsWith("/td/api/v1.0/"))
        {
            var nome = p.Split('/')[4];
            return nome is "applicationstaticinfo" or "investmentprofitability" or "investorpasswordreset" or "investorexpiredpasswordchange" or "treasurybondsinfo" ? 'P' : 'U';
        }
        if (p.StartsWith("/td/api/v1.1/")) return 'U';
        if (p.StartsWith("/std/api/v1.0/")) return 'P';
        if (p.StartsWith("/api/custodies/")) return 'P';
        if (p.StartsWith("/api/pagtesouro-integration/") || p.StartsWith("/api/td-calculator/") || p.StartsWith("/api/td-report/") || p.StartsWith("/api/bonds-calculation/")) return 'U';
        return 'L';
    }

    /// <summary>The CPF behind the bearer (null for a client token); valid is false when a token is missing, unknown or expired.
    /// A gov.br access token counts as the investor's when the request carries the header Id: GOV.</summary>
    public static string Usuario(Estado e, HttpContext ctx, out bool valido)
    {
        valido = false;
        var auth = ctx.Request.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            return null;
        lock (e.Trava)
        {
            if (!e.Tokens.TryGetValue(auth[7..].Trim(), out var t) || t.Expira < DateTime.UtcNow)
                return null;
            if (t.GovBr && (ctx.Request.Headers["Id"] != "GOV" || e.Investidor(t.Cpf) == null))
                return null;
            valido = true;
            return t.Cpf;
        }
    }

    public static object NovoToken(Estado e, Investidor inv)
    {
        var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        e.Tokens[token] = new Token(inv?.Cpf, DateTime.UtcNow.AddHours(1));
        return new { access_token = token, token_type = "bearer", expires_in = 3600, scope = inv == null ? "public" : "investor", usrNm = inv?.Nome.Split(' ')[0] };
    }
}
