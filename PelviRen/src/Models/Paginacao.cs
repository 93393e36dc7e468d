using Newtonsoft.Json;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo que representa a paginação de páginas da API.
    /// </summary>
    public class Paginacao
    {
        /// <summary>
        /// Número da página passado nas informações do resultado.
        /// </summary>
        [JsonProperty("pgNumber")]
        public int NumeroDaPagina { get; set; }

        /// <summary>
        /// Total de páginas para N resultados informados por página.
        /// </summary>
        [JsonProperty("nbOfPgs")]
        public int NumeroTotalDePaginas { get; set; }
    }
}
