using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Radio button tinted green by its renderer.
    /// </summary>
    public class TesouroRadioButton : RadioButton
    {
    }
}
