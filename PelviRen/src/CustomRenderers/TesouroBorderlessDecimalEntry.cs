namespace PelviRen.CustomRenderers
{
    /// <summary>
    /// The money entry of TesouroDecimalEntry, drawn without border or padding by its renderer.
    /// </summary>
    public class TesouroBorderlessDecimalEntry : TesouroDecimalEntry
    {
    }
}
