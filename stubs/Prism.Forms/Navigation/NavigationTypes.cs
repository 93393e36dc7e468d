// Stands in for Prism (Prism.Forms): the navigation contracts of Prism.Navigation (service, result,
// parameters, navigation mode, page lifecycle interfaces), written from the app's view models.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Common;

namespace Prism.Navigation
{
    /// <summary>
    /// Here every overload, GoBackToRootAsync included, is a member of the interface, so an
    /// implementation must supply them all; in Prism the modal/animated overloads and
    /// GoBackToRootAsync come from IPlatformNavigationService and extension methods.
    /// </summary>
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated);
        Task<INavigationResult> NavigateAsync(Uri uri);
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters, bool? useModalNavigation, bool animated);
        Task<INavigationResult> GoBackAsync();
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated);
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }

    /// <summary>A navigation service that knows the page it navigates from.</summary>
    public interface IPageAware
    {
        Xamarin.Forms.Page Page { get; set; }
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public class NavigationException : Exception
    {
        public NavigationException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public enum NavigationMode
    {
        Back,
        New,
        Forward,
        Refresh
    }

    public interface INavigationParameters : IParameters { }

    /// <summary>Values the framework passes along without listing them (the navigation mode).</summary>
    public interface INavigationParametersInternal
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
    }

    public class NavigationParameters : ParametersBase, INavigationParameters, INavigationParametersInternal
    {
        readonly Dictionary<string, object> _internal = new Dictionary<string, object>();

        public NavigationParameters() { }

        public NavigationParameters(string query) : base(query) { }

        void INavigationParametersInternal.Add(string key, object value) => _internal[key] = value;

        bool INavigationParametersInternal.ContainsKey(string key) => _internal.ContainsKey(key);

        T INavigationParametersInternal.GetValue<T>(string key) => _internal.TryGetValue(key, out var value) ? (T)value : default;
    }

    public static class INavigationParametersExtensions
    {
        internal const string NavigationModeKey = "__NavigationMode";

        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
        {
            if (parameters is INavigationParametersInternal internalParameters && internalParameters.ContainsKey(NavigationModeKey))
                return internalParameters.GetValue<NavigationMode>(NavigationModeKey);
            throw new ArgumentNullException(nameof(parameters), "The parameters carry no navigation mode.");
        }
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware { }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface IMasterDetailPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }
}
