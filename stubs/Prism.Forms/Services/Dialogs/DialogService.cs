// Stands in for Prism (Prism.Forms): the dialog service of Prism.Services.Dialogs, written from the
// app's callers (App.xaml.cs, DialogNotificationViewModel, DialogNotification.xaml). A dialog is the
// view registered with RegisterDialog, shown inside a modal ContentPage until its view model raises
// RequestClose.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs.Xaml;
using Xamarin.Forms;

namespace Prism.Services.Dialogs
{
    /// <summary>
    /// Resolves the view registered under the dialog name, turns on view-model autowiring unless it
    /// is already set, and pushes the view on a modal page with a half-transparent backdrop,
    /// centering it where its alignment is Fill. A RequestClose that CanCloseDialog accepts pops
    /// that page and any modals above it, calls OnDialogClosed and hands the close parameters to
    /// the callback. Errors while opening or closing reach the callback, if there is one, as the
    /// result's Exception.
    /// </summary>
    public interface IDialogParameters : IParameters { }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters() { }

        public DialogParameters(string query) : base(query) { }
    }

    public interface IDialogResult
    {
        Exception Exception { get; }
        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public Exception Exception { get; set; }
        public IDialogParameters Parameters { get; set; }
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        event Action<IDialogParameters> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public static class IDialogServiceExtensions
    {
        public static void ShowDialog(this IDialogService dialogService, string name)
            => dialogService.ShowDialog(name, null, null);

        public static void ShowDialog(this IDialogService dialogService, string name, Action<IDialogResult> callback)
            => dialogService.ShowDialog(name, null, callback);

        public static void ShowDialog(this IDialogService dialogService, string name, IDialogParameters parameters)
            => dialogService.ShowDialog(name, parameters, null);
    }

    public class DialogService : IDialogService
    {
        readonly IContainerExtension _container;

        public DialogService(IContainerExtension container)
        {
            _container = container;
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            _ = ShowDialogAsync(name, parameters ?? new DialogParameters(), callback);
        }

        async Task ShowDialogAsync(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            try
            {
                var view = _container.Resolve(typeof(object), name) as View
                           ?? throw new InvalidOperationException($"The dialog registered under '{name}' is not a View.");
                if (ViewModelLocator.GetAutowireViewModel(view) == null)
                    ViewModelLocator.SetAutowireViewModel(view, true);
                var aware = view.BindingContext as IDialogAware;
                var navigation = Application.Current?.MainPage?.Navigation
                                 ?? throw new InvalidOperationException("There is no page to show the dialog on.");

                var host = new ContentPage
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 0.5),
                    Content = view
                };
                view.HorizontalOptions = view.HorizontalOptions.Alignment == LayoutAlignment.Fill ? LayoutOptions.Center : view.HorizontalOptions;
                view.VerticalOptions = view.VerticalOptions.Alignment == LayoutAlignment.Fill ? LayoutOptions.Center : view.VerticalOptions;
                var relativeWidth = DialogLayout.GetRelativeWidthRequest(view);
                if (relativeWidth.HasValue)
                    host.SizeChanged += (s, e) => view.WidthRequest = host.Width * relativeWidth.Value;

                Action<IDialogParameters> close = null;
                close = async closeParameters =>
                {
                    try
                    {
                        if (aware != null && !aware.CanCloseDialog())
                            return;
                        if (aware != null)
                            aware.RequestClose -= close;
                        if (navigation.ModalStack.Contains(host))
                        {
                            while (navigation.ModalStack.Count > 0 && navigation.ModalStack[navigation.ModalStack.Count - 1] != host)
                                await navigation.PopModalAsync(false);
                            await navigation.PopModalAsync(false);
                        }
                        aware?.OnDialogClosed();
                        callback?.Invoke(new DialogResult { Parameters = closeParameters ?? new DialogParameters() });
                    }
                    catch (Exception e)
                    {
                        callback?.Invoke(new DialogResult { Exception = e, Parameters = closeParameters ?? new DialogParameters() });
                    }
                };
                if (aware != null)
                    aware.RequestClose += close;

                aware?.OnDialogOpened(parameters);
                await navigation.PushModalAsync(host, false);
            }
            catch (Exception e)
            {
                callback?.Invoke(new DialogResult { Exception = e, Parameters = parameters });
            }
        }
    }
}
