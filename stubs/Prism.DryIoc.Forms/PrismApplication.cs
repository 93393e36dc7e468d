// Stands in for Prism (Prism.DryIoc.Forms): Prism.DryIoc.PrismApplication, the root of App.xaml.
using Prism.Ioc;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer) { }

        protected override IContainerExtension CreateContainerExtension() => new DryIocContainerExtension();
    }
}
