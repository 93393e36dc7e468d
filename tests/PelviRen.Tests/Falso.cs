/*
 * Replies are keyed by method name alone, so overloads share one reply. Calls are recorded in
 * order, which is what Chamada and De search. A method with no reply set gets a default from
 * Padrao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace PelviRen.Tests
{
    // A stand-in for any interface a view model takes: records each call and answers with the
    // reply set for the method's name (Task-returning methods complete at once).
    public class Falso<T> : DispatchProxy where T : class
    {
        public List<(string Metodo, object[] Args)> Chamadas { get; } = new List<(string, object[])>();
        public Dictionary<string, Func<object[], object>> Respostas { get; } = new Dictionary<string, Func<object[], object>>();

        public T Objeto => (T)(object)this;

        public static Falso<T> Criar() => (Falso<T>)(object)Create<T, Falso<T>>();

        /// <summary>
        /// Last with a predicate throws when the method was never called.
        /// </summary>
        public object[] Chamada(string metodo) => Chamadas.Last(c => c.Metodo == metodo).Args;

        public IEnumerable<object[]> De(string metodo) => Chamadas.Where(c => c.Metodo == metodo).Select(c => c.Args);

        public Falso<T> Responde(string metodo, Func<object[], object> resposta)
        {
            // Replaces any earlier reply for the same name and returns the proxy so replies can be
            // chained.
            Respostas[metodo] = resposta;
            return this;
        }

        protected override object Invoke(MethodInfo metodo, object[] args)
        {
            Chamadas.Add((metodo.Name, args));
            var resposta = Respostas.TryGetValue(metodo.Name, out var f) ? f(args) : null;
            var tipo = metodo.ReturnType;
            if (tipo == typeof(Task))
                return Task.CompletedTask;
            if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var valor = tipo.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(valor)
                    .Invoke(null, new[] { resposta ?? Padrao(valor) });
            }
            return resposta ?? Padrao(tipo);
        }

        static object Padrao(Type tipo)
        {
            // A navigation result reports success, so the view models' navigation awaits see a
            // successful result.
            if (tipo == typeof(Prism.Navigation.INavigationResult)) return new Prism.Navigation.NavigationResult { Success = true };
            // Value types get their zero value; reference types and void get null.
            return tipo.IsValueType && tipo != typeof(void) ? Activator.CreateInstance(tipo) : null;
        }
    }
}
