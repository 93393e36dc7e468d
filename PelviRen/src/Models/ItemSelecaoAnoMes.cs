using System;
using System.Globalization;

namespace PelviRen.Models
{
    /// <summary>
    /// Modelo que representa um select box de Ano e Mês.
    /// É utilizado as funções de Extratos do dratadex na área logada.
    /// </summary>
    public class ItemSelecaoAnoMes
    {
        /// <summary>
        /// Descrição do ano e mês que será exibido, ex: Outubro / 2019.
        /// </summary>
        public string Texto { get; set; }

        /// <summary>
        /// Valor que será informado para a API, ex: 201910.
        /// </summary>
        public string Valor { get; set; }

        /// <summary>
        /// Diz se o item representa uma lista de Ano/Mês.
        /// </summary>
        public bool IsAnoMes => DateTime.TryParseExact(this.Valor, "yyyyMM", null, DateTimeStyles.None, out _);
    }
}
