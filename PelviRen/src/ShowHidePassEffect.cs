/*
 * Routing effect for password entries; EntryText raises no change notification.
 */
using Xamarin.Forms;

namespace PelviRen
{
    public class ShowHidePassEffect : RoutingEffect
    {
        public string EntryText { get; set; }

        public ShowHidePassEffect() : base("PelviRen.ShowHidePassEffect") { }
    }
}
