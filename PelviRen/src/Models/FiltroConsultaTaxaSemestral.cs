/*
 * Holds a semiannual fee query's year, semester and participant code.
 */
namespace PelviRen.Models
{
    public class FiltroConsultaTaxaSemestral
    {
        public int Ano { get; set; }

        public int Semestre { get; set; }

        public int Participante { get; set; }
    }
}
