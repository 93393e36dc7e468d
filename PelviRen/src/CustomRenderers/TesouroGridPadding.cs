using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Grid with the side margins of the sign-up screens.
    /// </summary>
    public class TesouroGridPadding : Grid
    {
        public TesouroGridPadding()
        {
            Padding = new Thickness(30, 0);
        }
    }
}
