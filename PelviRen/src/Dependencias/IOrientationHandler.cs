/*
 * Platform hook that forces the screen into landscape or portrait orientation.
 */
namespace PelviRen.Dependencias
{
    public interface IOrientationHandler
    {
        void ForceLandscape();

        void ForcePortrait();
    }
}
