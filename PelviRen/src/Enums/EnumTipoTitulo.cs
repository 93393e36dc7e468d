/*
 * Title type codes with a gap: 1 to 4, then 9 to 11.
 */
namespace PelviRen.Enums
{
    public enum EnumTipoTitulo
    {
        LTN = 1,
        NTNC = 2,
        NTNB = 3,
        LFT = 4,
        NTNF = 9,
        NTNBPRINC = 10,
        NTNB1 = 11
    }
}
