/*
 * Describes an indexer by code and name from JSON, and holds the code constants that
 * ObterCorTipoTitulo and AliquotaIRFormatada compare against.
 */
using Newtonsoft.Json;

namespace PelviRen.Models
{
    public class Indexador
    {
        public const int TODOS = 9999;

        public const int TODOS_INFLACAO = 8888;

        public const int MEUS_TITULOS = 7777;

        public const int IGPM = 1;

        public const int SELIC = 17;

        public const int PREFIXADO = 19;

        public const int IPCA = 22;

        public const int RENDAMAIS = 11;

        private string _nome;

        [JsonProperty("cd")]
        public int Codigo { get; set; }

        [JsonProperty("nm")]
        public string Nome { get { return _nome; } set { _nome = value.ToUpper(); } }

        public static string ObtemNomePadrao(int codigo)
        {
            switch (codigo)
            {
                case IGPM: return "IGP-M";
                case SELIC: return "SELIC";
                case IPCA: return "IPCA";
                case TODOS_INFLACAO: return "INFLAÇÃO";
                // Codes without a fixed name here, such as PREFIXADO or RENDAMAIS, get an empty
                // string.
                default: return string.Empty;
            }
        }
    }
}
