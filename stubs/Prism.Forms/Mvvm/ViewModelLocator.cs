// Stands in for Prism (Prism.Forms): Prism.Mvvm.ViewModelLocator. Setting AutowireViewModel to true
// on a view sets its BindingContext to its view model: the one registered with RegisterForNavigation,
// else by convention ViewName + "ViewModel" (or the name without "Page") in the view's assembly, in a
// namespace ending in ViewModel or ViewModels.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        static readonly ConcurrentDictionary<Type, Type> _registered = new ConcurrentDictionary<Type, Type>();

        /// <summary>Builds a view model for a view; PrismApplicationBase points it at the container.</summary>
        internal static Func<object, Type, object> ViewModelFactory { get; set; } = (view, type) => Activator.CreateInstance(type);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType) => _registered[viewType] = viewModelType;

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue != true)
                return;
            var viewModelType = FindViewModelType(bindable.GetType());
            if (viewModelType != null)
                bindable.BindingContext = ViewModelFactory(bindable, viewModelType);
        }

        internal static Type FindViewModelType(Type viewType)
        {
            if (_registered.TryGetValue(viewType, out var registered))
                return registered;
            // Tries ViewName + "ViewModel" and then, for a name ending in "Page", the name without
            // "Page" + "ViewModel", over the whole assembly, and prefers the longest shared
            // namespace prefix; Prism's default convention instead swaps ".Views." for
            // ".ViewModels." in the full name and adds only "Model" to a name ending in "View".
            var names = new[] { viewType.Name + "ViewModel" }
                .Concat(viewType.Name.EndsWith("Page", StringComparison.Ordinal) && viewType.Name.Length > 4
                    ? new[] { viewType.Name.Substring(0, viewType.Name.Length - 4) + "ViewModel" }
                    : new string[0]);
            Type[] types;
            try
            {
                types = viewType.GetTypeInfo().Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var name in names)
            {
                var match = types
                    .Where(t => t.Name == name && t.Namespace != null
                                && (t.Namespace.EndsWith("ViewModel", StringComparison.Ordinal) || t.Namespace.EndsWith("ViewModels", StringComparison.Ordinal)))
                    .OrderByDescending(t => CommonPrefix(t.Namespace, viewType.Namespace ?? string.Empty))
                    .FirstOrDefault();
                if (match != null)
                    return match;
            }
            return null;
        }

        static int CommonPrefix(string a, string b)
        {
            var i = 0;
            while (i < a.Length && i < b.Length && a[i] == b[i])
                i++;
            return i;
        }
    }
}
