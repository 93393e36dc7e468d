/*
 * Groups simulator inputs: redemption date, title yield, fund and title fees, and IPCA and Selic
 * expectations.
 */
namespace PelviRen.Models
{
    public class ParametrosSimulador
    {
        /// <summary>
        /// Nothing here parses or checks these strings; each keeps whatever text is assigned.
        /// </summary>
        public string DataResgate { get; set; }
        public string ValorRentPrefixadaTitulo { get; set; }
        public string ValorTxAdminTd { get; set; }
        public string ValorTxCustodiaTd { get; set; }
        public string ValorRentLciLca { get; set; }
        public string ValorTxAdmFundoDi { get; set; }
        public string ValorRentCdb { get; set; }
        public string ValorRentFundoDi { get; set; }
        public string ValorExpecIpca { get; set; }
        public string ValorExpecSelic { get; set; }
    }
}
