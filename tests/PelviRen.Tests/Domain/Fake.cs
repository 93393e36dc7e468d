using System;
using System.Reflection;
using System.Threading.Tasks;

namespace PelviRen.Tests.Domain
{
    /// <summary>
    /// Implements any interface at run time: every call goes to the given function, and a
    /// Task&lt;T&gt; method returns that function's value as a completed task.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        private Func<MethodInfo, object[], object> _responder;

        public static T Criar(Func<MethodInfo, object[], object> responder)
        {
            var fake = Create<T, Fake<T>>();
            ((Fake<T>)(object)fake)._responder = responder;
            return fake;
        }

        protected override object Invoke(MethodInfo metodo, object[] args)
        {
            var valor = _responder(metodo, args);
            if (!metodo.ReturnType.IsGenericType || metodo.ReturnType.GetGenericTypeDefinition() != typeof(Task<>))
                return valor;

            return typeof(Task).GetMethod(nameof(Task.FromResult))
                .MakeGenericMethod(metodo.ReturnType.GetGenericArguments()[0])
                .Invoke(null, new[] { valor });
        }
    }
}
