/*
 * Shared-code handle for a list view platform effect, resolved by its ID string.
 */
using Xamarin.Forms;

namespace PelviRen
{
    public class ListViewPlatformEffect : RoutingEffect
    {
        public ListViewPlatformEffect() : base("PelviRen.ListViewPlatformEffect") { }
    }
}
