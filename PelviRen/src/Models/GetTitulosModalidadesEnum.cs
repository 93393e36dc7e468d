namespace PelviRen.Models
{
    /// <summary>
    /// Bond-type filter of the redemption listings; Todas keeps every type (Indexador.TODOS).
    /// </summary>
    public enum GetTitulosModalidadesEnum
    {
        Todas = Indexador.TODOS
    }
}
