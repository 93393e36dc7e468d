/*
 * Reply for a single bond, with transaction type, market and one bond. It derives from
 * BaseProcessingStatus, where the list replies use BaseB3Response.
 */
namespace PelviRen.Models.Servicos
{
    using Newtonsoft.Json;

    public class TreasuryBondResponse : BaseProcessingStatus
    {
        [JsonProperty("BdTxTp")]
        public TipoTransacao TipoTransacao { get; set; }

        [JsonProperty("TrsrBondMkt")]
        public Mercado Mercado { get; set; }

        [JsonProperty("TrsrBd")]
        public TreasuryBondModel TreasuryBond { get; set; }
    }
}
