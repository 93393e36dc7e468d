using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Button whose one-character text is drawn with the app's icon font by its renderer.
    /// </summary>
    public class TesouroIconsButton : Button
    {
    }
}
