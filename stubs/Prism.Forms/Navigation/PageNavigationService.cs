// Stands in for Prism (Prism.Forms): the page navigation service of Prism.Navigation, written from the
// app's callers. Paths are keys registered with RegisterForNavigation, separated by '/', each with an
// optional query string ("X?a=b" gives the page the string parameter a). An absolute path
// ("scheme:///A/B" or "/A/B") replaces MainPage; a MasterDetailPage takes the next key as its Detail,
// a NavigationPage takes the following keys as its stack; from a page, keys are pushed on that page's
// NavigationPage (modally when there is none or when asked). Failures come back as a failed result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

#pragma warning disable CS0618 // MasterDetailPage is what the app uses

namespace Prism.Navigation
{
    /// <summary>
    /// Unlike Prism, none of these methods asks the page being left whether it may go
    /// (IConfirmNavigation or IConfirmNavigationAsync), so a view model cannot stop a navigation or
    /// a go-back here.
    /// </summary>
    public class PageNavigationService : INavigationService, IPageAware
    {
        sealed class Segment
        {
            public string Key;
            public string Query;
        }

        readonly IContainerExtension _container;

        /// <summary>
        /// Prism's service also takes an application provider and a page-behavior factory; this one
        /// takes only the container and reads the app from Application.Current.
        /// </summary>
        public PageNavigationService(IContainerExtension container)
        {
            _container = container;
        }

        /// <summary>The page this service navigates from; null means the page the user currently sees.</summary>
        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri) => NavigateAsync(uri.OriginalString, null, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) => NavigateAsync(uri.OriginalString, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters, bool? useModalNavigation, bool animated)
            => NavigateAsync(uri.OriginalString, parameters, useModalNavigation, animated);

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                var segments = Parse(name, out var absolute);
                if (segments.Count == 0)
                    throw new NavigationException($"Nothing to navigate to in '{name}'.");
                // Every key is checked before any page is built, and a ".." segment counts as a
                // key, so "../X" fails as an unregistered key here, whereas Prism pops one page
                // for each "..".
                var unknown = segments.FirstOrDefault(s => !_container.IsRegistered(typeof(object), s.Key));
                if (unknown != null)
                    throw new NavigationException($"No page is registered for navigation under the key '{unknown.Key}'.");

                var application = Application.Current ?? throw new NavigationException("There is no Application.Current to navigate in.");
                var left = PageUtilities.GetCurrentPage();
                var origin = absolute ? null : Page ?? left;
                var created = new List<(Page Page, INavigationParameters Parameters)>();
                var removed = new List<Page>();

                if (origin == null)
                {
                    var root = await CreatePageAsync(segments[0], parameters, created);
                    await FillAsync(root, segments.Skip(1).ToList(), parameters, created);
                    var oldMain = application.MainPage;
                    if (oldMain != null)
                    {
                        var modals = oldMain.Navigation.ModalStack.ToList();
                        for (var i = 0; i < modals.Count; i++)
                            await oldMain.Navigation.PopModalAsync(false);
                        removed.AddRange(modals.SelectMany(PageUtilities.GetTree));
                        removed.AddRange(PageUtilities.GetTree(oldMain));
                    }
                    application.MainPage = root;
                }
                else if (IsMasterDetail(origin))
                {
                    var oldDetail = DetailOf(origin);
                    await FillAsync(origin, segments, parameters, created);
                    removed.AddRange(PageUtilities.GetTree(oldDetail));
                }
                else
                {
                    var navigationPage = PageUtilities.GetNavigationPage(origin);
                    for (var i = 0; i < segments.Count; i++)
                    {
                        var page = await CreatePageAsync(segments[i], parameters, created);
                        var rest = segments.Skip(i + 1).ToList();
                        if (useModalNavigation == true || navigationPage == null || page is NavigationPage || IsMasterDetail(page))
                        {
                            await FillAsync(page, rest, parameters, created);
                            await application.MainPage.Navigation.PushModalAsync(page, animated);
                            break;
                        }
                        await navigationPage.PushAsync(page, animated && rest.Count == 0);
                    }
                }

                var leftParameters = WithMode(parameters, null, NavigationMode.New);
                if (left != null && created.All(c => c.Page != left))
                    PageUtilities.Invoke<INavigatedAware>(left, aware => aware.OnNavigatedFrom(leftParameters));
                foreach (var page in removed.Distinct())
                    PageUtilities.Invoke<IDestructible>(page, destructible => destructible.Destroy());
                foreach (var (page, pageParameters) in created)
                    PageUtilities.Invoke<INavigatedAware>(page, aware => aware.OnNavigatedTo(pageParameters));

                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                return new NavigationResult { Success = false, Exception = e };
            }
        }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            try
            {
                var application = Application.Current ?? throw new NavigationException("There is no Application.Current to navigate in.");
                var page = Page ?? PageUtilities.GetCurrentPage() ?? throw new NavigationException("There is no page to go back from.");
                var navigationPage = PageUtilities.GetNavigationPage(page);
                var topModal = application.MainPage?.Navigation.ModalStack.LastOrDefault();
                Page left, reached, removedRoot;

                var inModal = topModal != null && IsWithin(page, topModal);
                var canPop = navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1
                             && (!inModal || IsWithin(navigationPage, topModal));
                if (canPop && useModalNavigation != true)
                {
                    left = removedRoot = navigationPage.CurrentPage;
                    await navigationPage.PopAsync(animated);
                    reached = navigationPage.CurrentPage;
                }
                else if (inModal)
                {
                    left = PageUtilities.GetLeaf(topModal);
                    removedRoot = topModal;
                    await application.MainPage.Navigation.PopModalAsync(animated);
                    reached = PageUtilities.GetCurrentPage();
                }
                else
                {
                    throw new NavigationException("There is no page to go back to.");
                }

                var backParameters = WithMode(parameters, null, NavigationMode.Back);
                PageUtilities.Invoke<INavigatedAware>(left, aware => aware.OnNavigatedFrom(backParameters));
                PageUtilities.Invoke<INavigatedAware>(reached, aware => aware.OnNavigatedTo(backParameters));
                foreach (var removedPage in PageUtilities.GetTree(removedRoot))
                    PageUtilities.Invoke<IDestructible>(removedPage, destructible => destructible.Destroy());
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                return new NavigationResult { Success = false, Exception = e };
            }
        }

        public async Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            try
            {
                var page = Page ?? PageUtilities.GetCurrentPage() ?? throw new NavigationException("There is no page to go back from.");
                var navigationPage = PageUtilities.GetNavigationPage(page);
                if (navigationPage == null || navigationPage.Navigation.NavigationStack.Count < 2)
                    throw new NavigationException("There is no page to go back to.");
                var popped = navigationPage.Navigation.NavigationStack.Skip(1).ToList();
                var left = navigationPage.CurrentPage;
                await navigationPage.PopToRootAsync(false);
                var backParameters = WithMode(parameters, null, NavigationMode.Back);
                PageUtilities.Invoke<INavigatedAware>(left, aware => aware.OnNavigatedFrom(backParameters));
                PageUtilities.Invoke<INavigatedAware>(navigationPage.CurrentPage, aware => aware.OnNavigatedTo(backParameters));
                foreach (var removedPage in popped.SelectMany(PageUtilities.GetTree))
                    PageUtilities.Invoke<IDestructible>(removedPage, destructible => destructible.Destroy());
                return new NavigationResult { Success = true };
            }
            catch (Exception e)
            {
                return new NavigationResult { Success = false, Exception = e };
            }
        }

        /// <summary>Puts the remaining keys inside a container page: a Detail, or a navigation stack.</summary>
        async Task FillAsync(Page parent, IList<Segment> rest, INavigationParameters parameters, List<(Page, INavigationParameters)> created)
        {
            if (rest.Count == 0)
                return;
            if (IsMasterDetail(parent))
            {
                var detail = await CreatePageAsync(rest[0], parameters, created);
                await FillAsync(detail, rest.Skip(1).ToList(), parameters, created);
                SetDetail(parent, detail);
                var options = parent as IMasterDetailPageOptions ?? PageUtilities.GetViewModel(parent) as IMasterDetailPageOptions;
                SetIsPresented(parent, options?.IsPresentedAfterNavigation ?? false);
                return;
            }
            if (parent is NavigationPage navigationPage)
            {
                for (var i = 0; i < rest.Count; i++)
                {
                    var page = await CreatePageAsync(rest[i], parameters, created);
                    if (page is NavigationPage || IsMasterDetail(page))
                    {
                        await FillAsync(page, rest.Skip(i + 1).ToList(), parameters, created);
                        await parent.Navigation.PushModalAsync(page, false);
                        return;
                    }
                    await navigationPage.PushAsync(page, false);
                }
                return;
            }
            var next = await CreatePageAsync(rest[0], parameters, created);
            await FillAsync(next, rest.Skip(1).ToList(), parameters, created);
            await parent.Navigation.PushModalAsync(next, false);
        }

        /// <summary>Builds the page registered under the key, gives it its view model and initializes both.</summary>
        async Task<Page> CreatePageAsync(Segment segment, INavigationParameters parameters, List<(Page, INavigationParameters)> created)
        {
            // Prism also applies its page behaviors to each page it creates; none are applied
            // here, so a pop the platform does by itself (back button, swipe) raises no
            // OnNavigatedFrom, OnNavigatedTo or Destroy.
            var page = _container.Resolve(typeof(object), segment.Key) as Page
                       ?? throw new NavigationException($"The view registered under '{segment.Key}' is not a page.");
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);
            var pageParameters = WithMode(parameters, segment.Query, NavigationMode.New);
            PageUtilities.Invoke<IInitialize>(page, initialize => initialize.Initialize(pageParameters));
            await PageUtilities.InvokeAsync<IInitializeAsync>(page, initialize => initialize.InitializeAsync(pageParameters));
            created.Add((page, pageParameters));
            return page;
        }

        static INavigationParameters WithMode(INavigationParameters parameters, string query, NavigationMode mode)
        {
            var result = new NavigationParameters(query);
            if (parameters != null)
                foreach (var entry in parameters)
                    result.Add(entry.Key, entry.Value);
            ((INavigationParametersInternal)result).Add(INavigationParametersExtensions.NavigationModeKey, mode);
            return result;
        }

        static List<Segment> Parse(string path, out bool absolute)
        {
            path = (path ?? string.Empty).Trim();
            var scheme = path.IndexOf("://", StringComparison.Ordinal);
            absolute = scheme >= 0 || path.StartsWith("/", StringComparison.Ordinal);
            if (scheme >= 0)
                path = path.Substring(scheme + 3);
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part =>
                {
                    var question = part.IndexOf('?');
                    return question < 0
                        ? new Segment { Key = part }
                        : new Segment { Key = part.Substring(0, question), Query = part.Substring(question + 1) };
                })
                .ToList();
        }

        static bool IsWithin(Page page, Page container)
        {
            for (Element element = page; element != null; element = element.Parent)
                if (element == container)
                    return true;
            return false;
        }

        static bool IsMasterDetail(Page page) => page is MasterDetailPage || page is FlyoutPage;

        static Page DetailOf(Page page) => (page as MasterDetailPage)?.Detail ?? (page as FlyoutPage)?.Detail;

        static void SetDetail(Page page, Page detail)
        {
            if (page is MasterDetailPage md)
                md.Detail = detail;
            else if (page is FlyoutPage flyout)
                flyout.Detail = detail;
        }

        static void SetIsPresented(Page page, bool value)
        {
            if (page is MasterDetailPage md)
                md.IsPresented = value;
            else if (page is FlyoutPage flyout)
                flyout.IsPresented = value;
        }
    }
}
