/*
 * Relabels the navigation bar's image buttons after the base renderer has gathered its
 * accessibility children, so screen readers announce the back and menu buttons with the texts set
 * here.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace PelviRen.Droid.CustomRenderers
{
    public class NavigationPageDroidRenderer : NavigationPageRenderer
    {
        public NavigationPageDroidRenderer(Context context) : base(context)
        {
        }

        public override void AddChildrenForAccessibility(IList<View> views)
        {
            base.AddChildrenForAccessibility(views);

            // Each search changes only its first match. A button that already has some other
            // description is left alone, so the back button labelled here can never also match the
            // "OK" search below.
            var homeBackButton = views.FirstOrDefault(x => x is ImageButton && string.IsNullOrEmpty(x.ContentDescription));
            if (homeBackButton != null)
            {
                homeBackButton.ContentDescription = "Voltar";
            }

            var homeButton = views.FirstOrDefault(x => x is ImageButton && x.ContentDescription == "OK");
            if (homeButton != null)
            {
                homeButton.ContentDescription = "Abrir Menu";
            }
        }
    }
}
