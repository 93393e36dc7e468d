/*
 * Product codes 1, 2, 3 and 5; the value 4 has no name.
 */
namespace PelviRen.Enums
{
    public enum EnumProdutos
    {
        POUPANCA = 1,
        CDB = 2,
        LCI_LCA = 3,
        FUNDO_DI = 5
    }
}
