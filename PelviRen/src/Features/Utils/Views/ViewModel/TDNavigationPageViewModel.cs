/*
 * Empty bindable view model for the app's navigation page.
 */
using Prism.Mvvm;

namespace PelviRen.Features.Utils.Views.ViewModel
{
    public class TDNavigationPageViewModel : BindableBase
    {
    }
}
