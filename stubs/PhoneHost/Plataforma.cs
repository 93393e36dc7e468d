// Stand-in for the phone's Xamarin.Forms platform (Xamarin.Forms.Platform.Android: FormsAppCompatActivity,
// Forms.Init): the platform services Xamarin.Forms asks for through Device.PlatformServices, Device.Info
// and DependencyService, a single UI thread with its own message loop (the phone's main looper), and
// the platform side of alerts and action sheets (MessagingCenter "Xamarin.SendAlert" /
// "Xamarin.ShowActionSheet"), which the phone shows as dialogs and PhoneHost holds until "answer".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

#pragma warning disable CS0618 // MasterDetailPage is what the app uses

namespace PhoneHost
{
    /// <summary>
    /// The phone's main thread: runs posted work one item at a time, in order.
    /// </summary>
    public class LacoUi : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback acao, object estado, bool temporizador)> _fila = new BlockingCollection<(SendOrPostCallback, object, bool)>();
        readonly Thread _thread;
        int _operacoesAbertas;
        int _emExecucao;
        long _ultimaAtividade = Environment.TickCount64;

        public LacoUi()
        {
            _thread = new Thread(Rodar) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool NaThreadUi => Thread.CurrentThread == _thread;

        void Rodar()
        {
            SetSynchronizationContext(this);
            foreach (var (acao, estado, temporizador) in _fila.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref _emExecucao);
                try
                {
                    acao(estado);
                }
                catch (Exception ex)
                {
                    // An exception escaping an async void handler would end the app on the phone;
                    // here it is shown and the loop goes on.
                    Console.WriteLine("[erro no app] " + ex);
                }
                finally
                {
                    Interlocked.Decrement(ref _emExecucao);
                    if (!temporizador)
                        _ultimaAtividade = Environment.TickCount64;
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Enfileirar(d, state, false);

        internal void Enfileirar(SendOrPostCallback d, object state, bool temporizador)
        {
            if (!temporizador)
                _ultimaAtividade = Environment.TickCount64;
            _fila.Add((d, state, temporizador));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (NaThreadUi)
                d(state);
            else
                Executar(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;

        // Called by every async void method (command and event handlers, OnInitialized...) when it
        // starts and ends: open ones mean the app is still working.
        public override void OperationStarted() => Interlocked.Increment(ref _operacoesAbertas);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operacoesAbertas);

        /// <summary>
        /// Runs the function on the UI thread and returns its result (rethrowing its exception).
        /// </summary>
        public T Executar<T>(Func<T> funcao)
        {
            if (NaThreadUi)
                return funcao();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(_ =>
            {
                try { tcs.SetResult(funcao()); }
                catch (Exception ex) { tcs.SetException(ex); }
            }, null);
            return tcs.Task.GetAwaiter().GetResult();
        }

        public void Executar(Action acao) => Executar<object>(() => { acao(); return null; });

        /// <summary>
        /// Runs the function on the UI thread without counting it as the app's own activity.
        /// </summary>
        public T Consultar<T>(Func<T> funcao)
        {
            if (NaThreadUi)
                return funcao();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enfileirar(_ =>
            {
                try { tcs.SetResult(funcao()); }
                catch (Exception ex) { tcs.SetException(ex); }
            }, null, true);
            return tcs.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits until the app is idle: nothing queued or running, and no async void handler still
        /// open (unless the user is asked something), for a short quiet time. Gives up when nothing
        /// moved for a few seconds (e.g. an endless loop awaiting delays) or after the limit.
        /// <paramref name="acompanhar"/> runs on the UI thread meanwhile, as the platform's own work,
        /// and says whether the app waits for the user.
        /// </summary>
        public void EsperarOcioso(Func<bool> acompanhar, int limiteMs = 60000)
        {
            var inicio = Environment.TickCount64;
            long ocioDesde = -1;
            while (Environment.TickCount64 - inicio < limiteMs)
            {
                Thread.Sleep(20);
                var aguardaUsuario = Consultar(acompanhar);
                var agora = Environment.TickCount64;
                var parado = _fila.Count == 0 && Volatile.Read(ref _emExecucao) == 0;
                var ocioso = parado && (Volatile.Read(ref _operacoesAbertas) <= 0 || aguardaUsuario);
                if (parado && !ocioso && agora - Interlocked.Read(ref _ultimaAtividade) > 5000)
                    return;
                if (!ocioso)
                    ocioDesde = -1;
                else if (ocioDesde < 0)
                    ocioDesde = agora;
                else if (agora - ocioDesde >= 150)
                    return;
            }
        }
    }

    /// <summary>
    /// Device.PlatformServices for a phone without a screen: Android, a phone, a fixed display.
    /// </summary>
    public class ServicosPlataforma : IPlatformServices
    {
        readonly LacoUi _laco;

        public ServicosPlataforma(LacoUi laco)
        {
            _laco = laco;
        }

        public bool IsInvokeRequired => !_laco.NaThreadUi;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _laco.Post(_ => action(), null);

        public Ticker CreateTicker() => new TickerSimples(_laco);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Android's default text sizes (sp), as Xamarin.Forms maps them on a phone.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => new System.Net.Http.HttpClient().GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new ArmazenamentoLocal();

        public void OpenUriAction(Uri uri) => Console.WriteLine("[abre no navegador] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _laco.Enfileirar(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, true), null, interval, interval);
        }

        public void QuitApplication()
        {
            Console.WriteLine("[app encerrado]");
            Environment.Exit(0);
        }

        // Views are not measured on a text screen: every view reports no size of its own.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(0, 0));
    }

    /// <summary>
    /// Animation ticker: drives animations at 60 frames a second on the UI thread.
    /// </summary>
    class TickerSimples : Ticker
    {
        readonly LacoUi _laco;
        Timer _timer;

        public TickerSimples(LacoUi laco)
        {
            _laco = laco;
        }

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => _laco.Enfileirar(__ => SendSignals(), null, true), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>
    /// Application storage (Application.Properties) in the host's data folder.
    /// </summary>
    class ArmazenamentoLocal : IIsolatedStorageFile
    {
        static string Caminho(string path) => Path.Combine(Plataforma.PastaDados, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Caminho(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Caminho(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
    }

    class InfoAparelho : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(411, 891);

        public override double ScalingFactor => 2.625;
    }

    /// <summary>
    /// Android's system styles, the keys Xamarin.Forms looks up (Device.Styles).
    /// </summary>
    class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dicionario = new ResourceDictionary();
            void Estilo(string chave, double tamanho)
                => dicionario[chave] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = tamanho } } };
            Estilo(Device.Styles.TitleStyleKey, 24);
            Estilo(Device.Styles.SubtitleStyleKey, 16);
            Estilo(Device.Styles.BodyStyleKey, 16);
            Estilo(Device.Styles.CaptionStyleKey, 12);
            Estilo(Device.Styles.ListItemTextStyleKey, 16);
            Estilo(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dicionario;
        }
    }

    /// <summary>
    /// An alert or action sheet the app opened and the user has not answered yet.
    /// </summary>
    public class DialogoAberto
    {
        /// <summary>"alerta", "escolha" (action sheet) or "pergunta" (prompt).</summary>
        public string Tipo;
        public string Titulo;
        public string Mensagem;
        public List<string> Botoes = new List<string>();
        /// <summary>A prompt: the answer is typed text, or one of its buttons.</summary>
        public bool TextoLivre;
        public Action<string> Responder;
    }

    /// <summary>
    /// Starts Xamarin.Forms on this machine as Forms.Init does on the phone.
    /// </summary>
    public static class Plataforma
    {
        public static LacoUi Laco { get; private set; }

        /// <summary>Open dialogs, the newest last.</summary>
        public static List<DialogoAberto> Dialogos { get; } = new List<DialogoAberto>();

        /// <summary>The folder where the phone keeps the app's files.</summary>
        public static string PastaDados { get; private set; }

        static readonly object _assinante = new object();

        public static void Iniciar()
        {
            if (Laco != null)
                return;
            PastaDados = Environment.GetEnvironmentVariable("PELVIREN_DADOS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelviRen");
            Directory.CreateDirectory(PastaDados);
            // The phone is set to Brazilian Portuguese, as the app's users' phones are.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
            Laco = new LacoUi();
            Laco.Executar(() =>
            {
                Device.PlatformServices = new ServicosPlataforma(Laco);
                Device.Info = new InfoAparelho();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();

                MessagingCenter.Subscribe<Page, AlertArguments>(_assinante, "Xamarin.SendAlert", (pagina, args) =>
                {
                    var dialogo = new DialogoAberto { Tipo = "alerta", Titulo = args.Title, Mensagem = args.Message };
                    if (args.Accept != null)
                        dialogo.Botoes.Add(args.Accept);
                    if (args.Cancel != null)
                        dialogo.Botoes.Add(args.Cancel);
                    dialogo.Responder = resposta => args.SetResult(args.Accept != null && resposta == args.Accept);
                    Dialogos.Add(dialogo);
                });
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(_assinante, "Xamarin.ShowActionSheet", (pagina, args) =>
                {
                    var dialogo = new DialogoAberto { Tipo = "escolha", Titulo = args.Title };
                    if (args.Buttons != null)
                        dialogo.Botoes.AddRange(args.Buttons);
                    if (args.Destruction != null)
                        dialogo.Botoes.Add(args.Destruction);
                    if (args.Cancel != null)
                        dialogo.Botoes.Add(args.Cancel);
                    dialogo.Responder = resposta => args.SetResult(resposta);
                    Dialogos.Add(dialogo);
                });
                MessagingCenter.Subscribe<Page, PromptArguments>(_assinante, "Xamarin.SendPromptAsync", (pagina, args) =>
                {
                    var dialogo = new DialogoAberto { Tipo = "pergunta", Titulo = args.Title, Mensagem = args.Message, TextoLivre = true };
                    dialogo.Botoes.Add(args.Accept);
                    dialogo.Botoes.Add(args.Cancel);
                    dialogo.Responder = resposta => args.SetResult(resposta == args.Cancel ? null : resposta);
                    Dialogos.Add(dialogo);
                });
            });
        }

        static Page _visivel;

        /// <summary>
        /// The platform's part while the app runs: every page in the app gets its (absent) renderer,
        /// which lets its queued alerts through, and the page that comes on screen gets Appearing (the
        /// one that leaves, Disappearing). Says whether a dialog waits for the user.
        /// </summary>
        public static bool Acompanhar()
        {
            var principal = Application.Current?.MainPage;
            if (principal != null)
            {
                foreach (var pagina in new[] { principal }.Concat(principal.Navigation.ModalStack).SelectMany(Paginas))
                    if (!pagina.IsPlatformEnabled)
                    {
                        pagina.IsPlatformEnabled = true;
                        // As a phone's renderer, the page leaving a pop gets Disappearing while it
                        // is still in the stack.
                        if (pagina is INavigationPageController controle)
                            controle.PopRequested += (_, e) => Sair(e.Page);
                    }
                var atual = Tela.PaginaAtual();
                if (atual != _visivel)
                {
                    _visivel?.SendDisappearing();
                    _visivel = atual;
                    Tela.MenuLateral()?.Master?.SendAppearing();
                    atual?.SendAppearing();
                }
            }
            return Dialogos.Count > 0;
        }

        static void Sair(Page pagina)
        {
            if (pagina != _visivel)
                return;
            _visivel = null;
            pagina.SendDisappearing();
        }

        static IEnumerable<Page> Paginas(Page pagina)
        {
            yield return pagina;
            IEnumerable<Page> filhas;
            switch (pagina)
            {
                case MasterDetailPage md: filhas = new[] { md.Master, md.Detail }; break;
                case NavigationPage np: filhas = np.Navigation.NavigationStack; break;
                case MultiPage<Page> mp: filhas = mp.Children; break;
                default: filhas = Enumerable.Empty<Page>(); break;
            }
            foreach (var filha in filhas.Where(f => f != null).ToList())
                foreach (var p in Paginas(filha))
                    yield return p;
        }

        /// <summary>
        /// Answers the newest open dialog with the given button text.
        /// </summary>
        public static bool Responder(string resposta)
        {
            if (Dialogos.Count == 0)
                return false;
            var dialogo = Dialogos[Dialogos.Count - 1];
            var botao = dialogo.Botoes.FirstOrDefault(b => string.Equals(b, resposta, StringComparison.OrdinalIgnoreCase));
            if (botao == null && !dialogo.TextoLivre)
                return false;
            Dialogos.Remove(dialogo);
            dialogo.Responder(botao ?? resposta);
            return true;
        }
    }
}
