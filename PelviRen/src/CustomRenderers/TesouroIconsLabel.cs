using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Label whose text is drawn with the app's icon font (tesouro-icons) by its renderer.
    /// </summary>
    public class TesouroIconsLabel : Label
    {
    }
}
