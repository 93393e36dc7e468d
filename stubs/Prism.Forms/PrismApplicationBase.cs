// Stands in for Prism (Prism.Forms): Prism.PrismApplicationBase and IPlatformInitializer, written
// from App.xaml.cs. The constructor builds the container, registers the framework's services, the
// platform's and the app's types, then calls OnInitialized().
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        IContainerExtension _containerExtension;

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            PlatformInitializer = initializer;
            InitializeInternal();
        }

        public IContainerProvider Container => _containerExtension;

        protected INavigationService NavigationService { get; set; }

        protected IPlatformInitializer PlatformInitializer { get; }

        /// <summary>
        /// Unlike Prism, this sequence has no module catalog and no module initialization step
        /// between registering types and OnInitialized.
        /// </summary>
        void InitializeInternal()
        {
            ViewModelLocator.ViewModelFactory = (view, viewModelType) =>
            {
                var navigationService = CreateNavigationService(view as Page);
                return _containerExtension.Resolve(viewModelType, (typeof(INavigationService), (object)navigationService));
            };
            _containerExtension = CreateContainerExtension();
            RegisterRequiredTypes(_containerExtension);
            PlatformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();
            NavigationService = CreateNavigationService(null);
            OnInitialized();
        }

        /// <summary>A navigation service bound to the given page (null: the app's current page).</summary>
        protected INavigationService CreateNavigationService(Page page)
        {
            var navigationService = _containerExtension.Resolve<INavigationService>();
            if (navigationService is IPageAware pageAware)
                pageAware.Page = page;
            return navigationService;
        }

        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Prism also registers an application provider, a page behavior factory, module catalog
        /// and manager, and other services; none of those are registered here.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IContainerExtension), _containerExtension);
            containerRegistry.RegisterInstance(typeof(IContainerProvider), _containerExtension);
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.Register<INavigationService, PageNavigationService>();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
