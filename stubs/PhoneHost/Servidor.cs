// Starts the back-end stand-in (stubs/Backend) inside this process, on a free loopback port, as the
// phone's app would find its servers on the network.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace PhoneHost
{
    public static class Servidor
    {
        /// <summary>
        /// Runs the Backend program (its entry point, with --urls) on a background thread and waits
        /// until it answers; returns its address.
        /// </summary>
        public static string Iniciar()
        {
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            var porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            var url = "http://127.0.0.1:" + porta;

            return Esperar(url);
        }

        static string Esperar(string url)
        {
            Exception falha = null;
            var entrada = Assembly.Load("Backend").EntryPoint;
            var thread = new Thread(() =>
            {
                try
                {
                    var argumentos = new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" };
                    entrada.Invoke(null, entrada.GetParameters().Length == 0 ? null : new object[] { argumentos });
                    // The back end stops on Ctrl+C (it takes the key from this console): so does the phone.
                    Console.WriteLine("[servidor encerrado]");
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                    falha = ex is TargetInvocationException tie ? tie.InnerException : ex;
                }
            }) { IsBackground = true, Name = "Backend" };
            thread.Start();

            using (var cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
            {
                var limite = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < limite)
                {
                    if (falha != null)
                        throw new InvalidOperationException("stubs/Backend não iniciou: " + falha.Message, falha);
                    try
                    {
                        cliente.GetAsync(url + "/").GetAwaiter().GetResult();
                        return url;
                    }
                    catch (HttpRequestException)
                    {
                    }
                    catch (System.Threading.Tasks.TaskCanceledException)
                    {
                    }
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("stubs/Backend não respondeu em " + url);
        }
    }
}
