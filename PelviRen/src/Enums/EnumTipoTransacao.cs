/*
 * Transaction type codes: investment 1, redemption 2; zero has no name.
 */
namespace PelviRen.Enums
{
    public enum EnumTipoTransacao
    {
        Investimento = 1,
        Resgate = 2
    }
}
