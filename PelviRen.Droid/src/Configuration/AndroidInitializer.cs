/*
 * Prism calls RegisterTypes on this platform initializer to add Android services to the container.
 * The orientation handler and app-info service are registered as single instances that wrap the
 * MainActivity given at construction. Popup navigation and dialog services come from the Prism
 * popup plugin.
 */
using Prism.Ioc;
using Prism;
using PelviRen.Dependencias;
using Prism.Plugin.Popups;
using PelviRen.Droid.Dependencias;

namespace PelviRen.Droid.Configuration
{
    public class AndroidInitializer : IPlatformInitializer
    {
        readonly MainActivity _activity;

        public AndroidInitializer(MainActivity activity)
        {
            this._activity = activity;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IOrientationHandler), new OrientationHandlerDroid(_activity));
            containerRegistry.RegisterInstance(typeof(IInformacaoApp), new InformacaoApp(_activity));
            containerRegistry.RegisterPopupNavigationService();
            containerRegistry.RegisterPopupDialogService();
        }
    }
}
