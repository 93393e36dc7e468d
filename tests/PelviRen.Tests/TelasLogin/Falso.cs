using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Prism.Navigation;

namespace PelviRen.Tests.TelasLogin
{
    // Fake of any interface: records the calls; each method answers what Responde set, or the
    // default of its return type (a finished Task for async methods).
    public class Falso<T> : DispatchProxy where T : class
    {
        public List<(string Metodo, object[] Args)> Chamadas { get; } = new List<(string, object[])>();
        readonly Dictionary<string, Func<object[], object>> _respostas = new Dictionary<string, Func<object[], object>>();

        public T Objeto => (T)(object)this;

        public static Falso<T> Criar() => (Falso<T>)(object)DispatchProxy.Create<T, Falso<T>>();

        public Falso<T> Responde(string metodo, Func<object[], object> resposta)
        {
            _respostas[metodo] = resposta;
            return this;
        }

        public IEnumerable<object[]> De(string metodo) => Chamadas.Where(c => c.Metodo == metodo).Select(c => c.Args);

        protected override object Invoke(MethodInfo metodo, object[] args)
        {
            Chamadas.Add((metodo.Name, args));
            var tipo = metodo.ReturnType;
            var valor = _respostas.TryGetValue(metodo.Name, out var resposta) ? resposta(args) : null;
            if (tipo == typeof(void)) return null;
            if (tipo == typeof(Task)) return Task.CompletedTask;
            if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var interno = tipo.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(interno).Invoke(null, new[] { valor ?? Padrao(interno) });
            }
            return valor ?? Padrao(tipo);
        }

        static object Padrao(Type tipo)
        {
            if (tipo == typeof(INavigationResult)) return new NavigationResult { Success = true };
            return tipo.IsValueType ? Activator.CreateInstance(tipo) : null;
        }
    }

    static class Parametros
    {
        public static NavigationParameters Com(NavigationMode modo, params (string Chave, object Valor)[] valores)
        {
            var parametros = new NavigationParameters();
            ((INavigationParametersInternal)parametros).Add("__NavigationMode", modo);
            foreach (var (chave, valor) in valores) parametros.Add(chave, valor);
            return parametros;
        }
    }
}
