namespace PelviRen.Enums
{
    /// <summary>
    /// Bond-type filter codes that mean a group rather than one indexer code (see
    /// Models.Indexador.TODOS and MEUS_TITULOS).
    /// </summary>
    public enum EnumTiposTitulo
    {
        TodosAlocacaoAutomatica = 6666,
        TodosAplicacaoPropria = 7777,
        TodosTitulos = 9999
    }
}
