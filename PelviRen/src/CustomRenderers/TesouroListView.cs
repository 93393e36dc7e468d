using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// ListView given its own type for platform renderers. Its caching strategy is ListView's
    /// default, RetainElement: XAML can pass CachingStrategy only to ListView itself.
    /// </summary>
    public class TesouroListView : ListView
    {
    }
}
