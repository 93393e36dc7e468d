// Stands in for Prism (Prism.DryIoc.Forms): the container behind PrismApplication. A small container
// of its own: re-registration replaces, singletons, instances, named registrations, and
// unregistered concrete classes built by constructor injection (the constructor with the most
// resolvable parameters wins).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Prism.Ioc;

namespace Prism.DryIoc
{
    /// <summary>
    /// Unlike Prism's class, nothing here wraps a DryIoc container. Registrations live in one
    /// dictionary keyed by service type and name, and there is no Instance property exposing an
    /// underlying container.
    /// </summary>
    public class DryIocContainerExtension : IContainerExtension
    {
        sealed class Registration
        {
            public Type To;
            public bool Singleton;
            public object Instance;
        }

        readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();
        readonly object _lock = new object();

        public DryIocContainerExtension()
        {
            RegisterInstance(typeof(IContainerExtension), this);
            RegisterInstance(typeof(IContainerProvider), this);
            RegisterInstance(typeof(IContainerRegistry), this);
        }

        IContainerRegistry Add(Type from, string name, Registration registration)
        {
            lock (_lock)
                _registrations[(from, name ?? string.Empty)] = registration;
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance) => RegisterInstance(type, instance, null);

        public IContainerRegistry RegisterInstance(Type type, object instance, string name)
            => Add(type, name, new Registration { To = instance?.GetType() ?? type, Singleton = true, Instance = instance });

        public IContainerRegistry RegisterSingleton(Type from, Type to) => RegisterSingleton(from, to, null);

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name)
            => Add(from, name, new Registration { To = to, Singleton = true });

        public IContainerRegistry Register(Type from, Type to) => Register(from, to, null);

        public IContainerRegistry Register(Type from, Type to, string name)
            => Add(from, name, new Registration { To = to });

        public bool IsRegistered(Type type) => IsRegistered(type, null);

        public bool IsRegistered(Type type, string name)
        {
            lock (_lock)
                return _registrations.ContainsKey((type, name ?? string.Empty));
        }

        public void FinalizeExtension() { }

        public object Resolve(Type type) => Resolve(type, (string)null, Array.Empty<(Type, object)>());

        public object Resolve(Type type, string name) => Resolve(type, name, Array.Empty<(Type, object)>());

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters) => Resolve(type, null, parameters);

        object Resolve(Type type, string name, (Type Type, object Instance)[] parameters)
        {
            foreach (var parameter in parameters)
                if (parameter.Type == type)
                    return parameter.Instance;

            Registration registration;
            lock (_lock)
                _registrations.TryGetValue((type, name ?? string.Empty), out registration);

            if (registration != null)
            {
                if (!registration.Singleton)
                    return Build(registration.To, parameters);
                lock (registration)
                {
                    if (registration.Instance == null)
                        registration.Instance = Build(registration.To, Array.Empty<(Type, object)>());
                    return registration.Instance;
                }
            }

            if (name == null && IsConstructible(type))
                return Build(type, parameters);

            // Prism's DryIoc extension reports a failed resolution with its own resolution
            // exception type. This stub throws a plain InvalidOperationException.
            throw new InvalidOperationException($"Unable to resolve {type.FullName}{(name == null ? "" : $" named '{name}'")}: it is not registered.");
        }

        static bool IsConstructible(Type type)
        {
            var info = type.GetTypeInfo();
            return info.IsClass && !info.IsAbstract && !info.ContainsGenericParameters && type != typeof(string)
                   && !typeof(Delegate).GetTypeInfo().IsAssignableFrom(info)
                   && info.DeclaredConstructors.Any(c => c.IsPublic && !c.IsStatic);
        }

        bool CanResolve(ParameterInfo parameter, (Type Type, object Instance)[] parameters)
        {
            var type = parameter.ParameterType;
            return parameters.Any(p => p.Type == type) || IsRegistered(type) || IsConstructible(type) || parameter.HasDefaultValue;
        }

        object Build(Type type, (Type Type, object Instance)[] parameters)
        {
            var constructors = type.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var infos = constructor.GetParameters();
                if (!infos.All(p => CanResolve(p, parameters)))
                    continue;
                var arguments = infos.Select(p =>
                    !parameters.Any(o => o.Type == p.ParameterType) && !IsRegistered(p.ParameterType) && p.HasDefaultValue
                        ? p.DefaultValue
                        : Resolve(p.ParameterType, null, parameters)).ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            throw new InvalidOperationException($"Unable to build {type.FullName}: no constructor whose parameters can all be resolved.");
        }
    }
}
