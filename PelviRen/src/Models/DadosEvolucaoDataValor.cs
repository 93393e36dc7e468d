/*
 * Pairs a date label with a value, kept as plain public fields.
 */
namespace PelviRen.Models
{
    public class DadosEvolucaoDataValor
    {
        public string Data;
        public double Valor;
    }
}
