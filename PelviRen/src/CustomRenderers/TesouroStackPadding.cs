using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// StackLayout with the side margins of the sign-up screens.
    /// </summary>
    public class TesouroStackPadding : StackLayout
    {
        public TesouroStackPadding()
        {
            Padding = new Thickness(30, 0);
        }
    }
}
