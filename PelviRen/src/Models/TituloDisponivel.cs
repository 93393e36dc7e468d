/*
 * Describes a bond position available for redemption, read from JSON together with its
 * institutions, bond type and consolidated position. It derives a redeemability flag and a
 * currency string from the totals. The two bindable properties hold figures filtered by
 * institution. They have no JsonProperty key and are set from outside, raising change
 * notifications for the view.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using PelviRen.Utils;
using Prism.Mvvm;

namespace PelviRen.Models
{
    public class TituloDisponivel: BindableBase
    {
        private string _valorTotalBrutoDisponivelFiltradoPorInstituicao;
        private double _qtdTotalBrutoDisponivelFiltradoPorInstituicao;
        
        [JsonProperty("avlblBdsQty")] public double TotalQuantidadeDisponivelResgate { get; set; }

        [JsonProperty("avlblBdsVal")] public double TotalValorBrutoDisponivelResgate { get; set; }

        [JsonProperty("PtyList")] public List<InstituicaoFinanceira> ListaInstituicaoFinanceira { get; set; }

        [JsonProperty("TrsrBd")] public Titulo Titulo { get; set; }

        [JsonProperty("TrsrBdType")] public TipoTitulo TipoTitulo { get; set; }

        [JsonProperty("InvstrCnsltdPos")] public PosicaoInvestidor Posicao { get; set; }

        /// <summary>
        /// True only when the available quantity is positive. A quantity of zero or less means the
        /// bond cannot be redeemed, whatever the value.
        /// </summary>
        [JsonIgnore] public bool IsDisponivelResgate => TotalQuantidadeDisponivelResgate > 0;

        [JsonIgnore]
        public string TotalValorBrutoDisponivelResgateFormatado =>
            UtilFormatacao.FormataNumeroComMoeda(TotalValorBrutoDisponivelResgate);

        /// <summary>
        /// Kept as text already formatted for display, unlike the double quantity beside it.
        /// </summary>
        public string ValorTotalBrutoDisponivelFiltradoPorInstituicao
        {
            get => _valorTotalBrutoDisponivelFiltradoPorInstituicao;
            set => SetProperty(ref _valorTotalBrutoDisponivelFiltradoPorInstituicao, value);
        }

        public double QtdTotalBrutoDisponivelFiltradoPorInstituicao
        {
            get => _qtdTotalBrutoDisponivelFiltradoPorInstituicao;
            set => SetProperty(ref _qtdTotalBrutoDisponivelFiltradoPorInstituicao, value);
        }
    }
}
