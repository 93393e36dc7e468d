/*
 * The four states of an expand/collapse cycle, including the two transitional ones.
 */
namespace PelviRen.Enums
{
    public enum ExpandStatus
    {
        Expanding,
        Expanded,
        Collapsing,
        Collapsed
    }
}
