/*
 * List reply that uses the same transaction type and market keys as TreasuryBondResponse, with a
 * list of TituloDisponivel entries read from TrsrBdTradgList.
 */
namespace PelviRen.Models.Servicos
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class TreasuryBondsInfoResponse : BaseB3Response
    {
        [JsonProperty("BdTxTp")]
        public TipoTransacao TipoTransacao { get; set; }

        [JsonProperty("TrsrBondMkt")]
        public Mercado Mercado { get; set; }

        [JsonProperty("TrsrBdTradgList")]
        public List<TituloDisponivel> ListaTitulosDisponiveis { get; set; }
    }
}
