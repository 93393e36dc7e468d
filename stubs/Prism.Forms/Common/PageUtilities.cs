// Stands in for Prism (Prism.Forms): page-tree helpers in Prism.Common shared by the navigation and
// dialog services (visible page, view model of a page, lifecycle calls on a page and its view model).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

#pragma warning disable CS0618 // MasterDetailPage is what the app uses

namespace Prism.Common
{
    internal static class PageUtilities
    {
        /// <summary>The page the user sees: top of the modal stack, else MainPage, down through detail and navigation pages.</summary>
        public static Page GetCurrentPage()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return null;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            return GetLeaf(modal ?? main);
        }

        public static Page GetLeaf(Page page)
        {
            switch (page)
            {
                case MasterDetailPage md when md.Detail != null:
                    return GetLeaf(md.Detail);
                case FlyoutPage flyout when flyout.Detail != null:
                    return GetLeaf(flyout.Detail);
                case NavigationPage nav when nav.CurrentPage != null:
                    return GetLeaf(nav.CurrentPage);
                case TabbedPage tabbed when tabbed.CurrentPage != null:
                    return GetLeaf(tabbed.CurrentPage);
                default:
                    return page;
            }
        }

        public static NavigationPage GetNavigationPage(Page page)
        {
            for (Element element = page; element != null; element = element.Parent)
                if (element is NavigationPage nav)
                    return nav;
            return null;
        }

        /// <summary>The page's own view model (a BindingContext merely inherited from the parent does not count).</summary>
        public static object GetViewModel(Page page)
        {
            var context = page?.BindingContext;
            if (context == null || ReferenceEquals(context, page))
                return null;
            if (page.Parent != null && ReferenceEquals(context, page.Parent.BindingContext))
                return null;
            return context;
        }

        public static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page == null)
                return;
            if (page is T viewAware)
                action(viewAware);
            if (GetViewModel(page) is T viewModelAware)
                action(viewModelAware);
        }

        public static async Task InvokeAsync<T>(Page page, Func<T, Task> action) where T : class
        {
            if (page == null)
                return;
            if (page is T viewAware)
                await action(viewAware);
            if (GetViewModel(page) is T viewModelAware)
                await action(viewModelAware);
        }

        /// <summary>The page and the pages it holds (detail, navigation stack, tabs).</summary>
        public static IEnumerable<Page> GetTree(Page page)
        {
            if (page == null)
                yield break;
            IEnumerable<Page> children;
            switch (page)
            {
                case MasterDetailPage md:
                    children = new[] { md.Master, md.Detail };
                    break;
                case FlyoutPage flyout:
                    children = new[] { flyout.Flyout, flyout.Detail };
                    break;
                case NavigationPage nav:
                    children = nav.Navigation.NavigationStack;
                    break;
                case TabbedPage tabbed:
                    children = tabbed.Children;
                    break;
                default:
                    children = Enumerable.Empty<Page>();
                    break;
            }
            foreach (var child in children.Where(c => c != null).ToList())
                foreach (var descendant in GetTree(child))
                    yield return descendant;
            yield return page;
        }
    }
}
