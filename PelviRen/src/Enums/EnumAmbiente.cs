/*
 * Environment codes 0 to 4; the explicit values keep int casts stable.
 */
namespace PelviRen.Enums
{
    public enum EnumAmbiente : int
    {
        DESENVOLVIMENTO = 0,
        HOMOLOGACAO = 1,
        CERTIFICACAO = 2,
        PRODUCAO = 3,
        SEM_ATIVACAO = 4

    }
}
