/*
 * Platform hook with one call that hides the on-screen keyboard.
 */
namespace PelviRen.Dependencias
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
