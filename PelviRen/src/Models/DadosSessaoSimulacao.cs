/*
 * Keeps a simulation's inputs: amounts as text, the simulator type, a monthly-contribution flag
 * and the advanced indexer list. Single-letter codes are derived from the type and the flag.
 */
using System.Collections.Generic;
using PelviRen.Enums;

namespace PelviRen.Models
{
    public class DadosSessaoSimulacao
    {
        public string ValorBrutoResgate { get; set; }

        public string ValorInicial { get; set; }

        public string ValorAporteMensal { get; set; }

        public EnumSimuladorTipo TipoSimulador { get; set; }

        public bool ComAporteMensal { get; set; }

        public string TipoAplicacao
        {
            get
            {
                // With no monthly contribution the result is "U", and with one it is "A".
                if (!ComAporteMensal)
                    return "U";
                else
                    return "A";
            }
        }

        public string TipoSimulacao
        {
            get
            {
                // Only RESGATAR yields "R", and every other simulator type yields "A".
                if (TipoSimulador != EnumSimuladorTipo.RESGATAR)
                    return "A";
                else
                    return "R";
            }
        }


        public List<SimulacaoIndexador> ListaSimulacaoAvancadaIndexadores { get; set; }
    }
}
