/*
 * Provides the Android side of the keyboard-helper interface for shared code.
 */
using Android.App;
using Android.Views;

namespace PelviRen.Droid.Dependencias
{
    public class KeyboardHelperDroid : PelviRen.Dependencias.IKeyboardHelper
    {
        public void HideKeyboard()
        {
        }
    }
}
