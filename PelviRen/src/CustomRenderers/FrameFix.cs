using Xamarin.Forms;

namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// Frame given its own type so a platform renderer can correct its shadow and clipping.
    /// </summary>
    public class FrameFix : Frame
    {
    }
}
