// Stands in for Prism (Prism.Forms): the Forms registrations of Prism.Ioc (pages for navigation,
// dialog views), written from Configuration/DependencyInjectionConfiguration.cs.
using System;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public static class IContainerRegistryFormsExtensions
    {
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
            => containerRegistry.RegisterForNavigation(typeof(TView), name);

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page where TViewModel : class
        {
            containerRegistry.RegisterForNavigation(typeof(TView), name);
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
        }

        public static void RegisterForNavigation(this IContainerRegistry containerRegistry, Type viewType, string name)
            => containerRegistry.Register(typeof(object), viewType, string.IsNullOrEmpty(name) ? viewType.Name : name);

        public static IContainerRegistry RegisterDialog<TView>(this IContainerRegistry containerRegistry, string name = null) where TView : VisualElement
            => containerRegistry.Register(typeof(object), typeof(TView), string.IsNullOrEmpty(name) ? typeof(TView).Name : name);

        public static IContainerRegistry RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : VisualElement where TViewModel : class
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            return containerRegistry.RegisterDialog<TView>(name);
        }
    }
}
