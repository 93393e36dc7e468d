/*
 * Models a bond for binding in a Prism view. Newtonsoft fills the mapped properties from JSON,
 * while the unmapped ones hold per-item screen state such as cart selection, entered amounts and
 * redemption flags. Computed properties turn raw values into display text and colour keys through
 * UtilFormatacao and UtilData. Setting either entered-amount property runs ValidarValorInformado,
 * then AjustaValorInformado, then AtualizarValor. Each command runs only if it has been assigned
 * and can execute, so the owner must attach the commands before amounts are entered for them to
 * have any effect.
 */
using System;
using PelviRen.Enums;
using PelviRen.Utils;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;

namespace PelviRen.Models
{
    public class Titulo : BindableBase
    {
        private bool _selecionado;
        private bool _perfilInvestidorHabilitado;
        private EnumTipoBotao _tipoBotaoItem;

        /// <summary>
        /// Assigned from outside and executed with no argument after every set of either entered
        /// amount, always last of the three commands.
        /// </summary>
        public DelegateCommand AtualizarValor;

        /// <summary>
        /// Assigned from outside and executed with this item as its argument, right after
        /// ValidarValorInformado on each amount change.
        /// </summary>
        public DelegateCommand<Titulo> AjustaValorInformado;
        public DelegateCommand<Titulo> ValidarValorInformado;


        [JsonIgnore] private bool _isDisponivelSimulacao;

        [JsonIgnore] private int _codigoSimulador;

        [JsonProperty("cd")] public int Codigo { get; set; }

        [JsonProperty("nm")] public string Nome { get; set; }

        [JsonProperty("featrs")] public string DetalhamentoCaracteristica { get; set; }

        [JsonProperty("mtrtyDt")] public DateTime DataVencimento { get; set; }

        [JsonProperty("convDt")] public DateTime DataConversao { get; set; }

        [JsonProperty("untrInvstmtVal")] public double ValorTitulo { get; set; }

        [JsonProperty("minInvstmtAmt")] public double ValorMinimoInvestir { get; set; }

        [JsonProperty("minRedVal")] public double ValorMinimoResgatar { get; set; }

        [JsonProperty("rcvgIncm")] public string DetalhamentoPerfil { get; set; }

        [JsonProperty("semiAnulIntrstInd")] public bool JurosSemestrais { get; set; }

        [JsonProperty("invstmtStbl")] public string DetalhamentoObjetivo { get; set; }

        [JsonProperty("anulInvstmtRate")] public double TaxaInvestimentoAnual { get; set; }

        [JsonProperty("anulRedRate")] public double TaxaResgateAnual { get; set; }

        [JsonProperty("mdltTpCd")] public string PerfilInvestidor { get; set; }

        [JsonProperty("termInvstmtCd")] public string PrazoInvestimento { get; set; }

        [JsonProperty("proftBdFee")] public double RentabilidadePrefixadaTitulo { get; set; }
        
        [JsonProperty("FinIndxs")] public Indexador IndexadorTitulo { get; set; }
        
        [JsonProperty("Pricg")] public Precificacao Precificacao { get; set; }

        /// <summary>
        /// Has no short JSON key. It is compared with TipoTransacao.INVESTIR to choose the cart
        /// button caption.
        /// </summary>
        public int CdTipoTransacao { get; set; }

        public int CdTipoTitulo { get; set; }

        /// <summary>
        /// With no indexer this falls back to the dark-text colour key. Otherwise
        /// ObterCorTipoTitulo picks a key from the indexer, and UtilFormatacao turns that key into
        /// a hex string.
        /// </summary>
        [JsonIgnore]
        public string CorTitulo =>
            IndexadorTitulo == null
                ? UtilFormatacao.GetColorHexString("CorTextoEscuro")
                : UtilFormatacao.GetColorHexString(ObterCorTipoTitulo(IndexadorTitulo.Codigo));

        [JsonIgnore]
        public string CorTituloRendaMais => UtilFormatacao.GetColorHexString("CorRendaMais");

        [JsonIgnore]
        public string AnoTitulo => UtilFormatacao.RetirarCaracteresNaoNumericosParaTitulo(Nome);

        [JsonIgnore] public string NomeTituloFormatado => UtilFormatacao.RetirarCaracteresNumericos(Nome);

        [JsonIgnore] public string LegendaNomeTitulo => UtilFormatacao.AjustaLegendaTitulo(Nome);

        [JsonIgnore] public string PerfilInvestidorFormatado => FormatacaoPerfilInvestidor();

        /// <summary>
        /// Joins the indexer prefix, the formatted yearly investment rate and a fixed "(a.a.)"
        /// suffix. For a prefixed or missing indexer the prefix is empty.
        /// </summary>
        [JsonIgnore] public string RentabilidadeTituloFormatada => $"{TextoPrefixoTaxa} {TaxaInvestimentoAnualFormatada} (a.a.)";

        private string _valorOperacaoInformadoCarrinho;

        /// <summary>
        /// Cart amount as typed text. The setter raises the change notification and then runs the
        /// three commands on every set, even when the value is unchanged, because the result of
        /// SetProperty is not checked.
        /// </summary>
        public string ValorOperacaoInformadoCarrinho
        {
            get => _valorOperacaoInformadoCarrinho;
            set
            {
                SetProperty(ref _valorOperacaoInformadoCarrinho, value);
                // Order matters: validate, then adjust, then refresh. Each handler sees whatever
                // the previous one left on this item.
                if (ValidarValorInformado != null && ValidarValorInformado.CanExecute(this))
                    ValidarValorInformado.Execute(this);
                if (AjustaValorInformado != null && AjustaValorInformado.CanExecute(this))
                {
                    AjustaValorInformado.Execute(this);
                }

                if (AtualizarValor != null && AtualizarValor.CanExecute())
                    AtualizarValor.Execute();
            }
        }

        private string _valorOperacaoInformadoCarrinhoAgendar;

        /// <summary>
        /// Same flow as ValorOperacaoInformadoCarrinho, but for the scheduled amount. Both
        /// properties share the same commands, which receive the item but are not told which
        /// property changed.
        /// </summary>
        public string ValorOperacaoInformadoCarrinhoAgendar
        {
            get => _valorOperacaoInformadoCarrinhoAgendar;
            set
            {
                SetProperty(ref _valorOperacaoInformadoCarrinhoAgendar, value);
                if (ValidarValorInformado != null && ValidarValorInformado.CanExecute(this))
                    ValidarValorInformado.Execute(this);
                if (AjustaValorInformado != null && AjustaValorInformado.CanExecute(this))
                {
                    AjustaValorInformado.Execute(this);
                }

                if (AtualizarValor != null && AtualizarValor.CanExecute())
                    AtualizarValor.Execute();
            }
        }

        private double _valorDisponivelResgateFiltrado;

        /// <summary>
        /// This setter notifies only this property. Bindings to
        /// ValorDisponivelResgateFiltradoFormatado are not told by it to refresh.
        /// </summary>
        public double ValorDisponivelResgateFiltrado
        {
            get => _valorDisponivelResgateFiltrado;
            set => SetProperty(ref _valorDisponivelResgateFiltrado, value);
        }

        private bool _isValorMaiorQueDisponivel;

        public bool IsValorMaiorQueDisponivel
        {
            get => _isValorMaiorQueDisponivel;
            set => SetProperty(ref _isValorMaiorQueDisponivel, value);
        }

        private bool _isExibirCamposResgate;

        public bool IsExibirCamposResgate
        {
            get => _isExibirCamposResgate;
            set => SetProperty(ref _isExibirCamposResgate, value);
        }

        private bool _isResgateTotal;

        public bool IsResgateTotal
        {
            get => _isResgateTotal;
            set => SetProperty(ref _isResgateTotal, value);
        }

        private double _quantidadeDoTituloAInvestir;

        public double QtdDoTituloAInvestir
        {
            get => _quantidadeDoTituloAInvestir;
            set => SetProperty(ref _quantidadeDoTituloAInvestir, value);
        }

        private double _quantidadeDoTituloAInvestirAgendar;

        public double QtdDoTituloAInvestirAgendar
        {
            get => _quantidadeDoTituloAInvestirAgendar;
            set => SetProperty(ref _quantidadeDoTituloAInvestirAgendar, value);
        }

        private string _textoLabelValorInvalido;

        public string TextoLabelValorInvalido
        {
            get => _textoLabelValorInvalido;
            set => SetProperty(ref _textoLabelValorInvalido, value);
        }


        private bool _adicionadoAoCarrinho;

        /// <summary>
        /// Besides storing the flag, this sets the caption: "Remover" when the item is in the cart,
        /// otherwise "Adicionar" for INVESTIR (code 1) or "Selecionar" for any other code.
        /// </summary>
        public bool AdicionadoAoCarrinho
        {
            get => _adicionadoAoCarrinho;
            set
            {
                SetProperty(ref _adicionadoAoCarrinho, value);
                TextoBotaoCarrinho = AdicionadoAoCarrinho ? "Remover" : CdTipoTransacao == TipoTransacao.INVESTIR? "Adicionar": "Selecionar";
            }
        }


        private string _textoBotaoCarrinho;

        /// <summary>
        /// The getter ignores the stored field and recomputes the caption from AdicionadoAoCarrinho
        /// and CdTipoTransacao. Assigning a value therefore only raises a change notification.
        /// </summary>
        public string TextoBotaoCarrinho
        {
            get
            {
                return !AdicionadoAoCarrinho ? (CdTipoTransacao == TipoTransacao.INVESTIR ? "Adicionar" : "Selecionar") : "Remover";
            }
            set => SetProperty(ref _textoBotaoCarrinho, value);
        }

        [JsonIgnore]
        public bool Selecionado
        {
            get => _selecionado;
            set => SetProperty(ref _selecionado, value);
        }

        [JsonIgnore]
        public EnumTipoBotao TipoBotaoItem
        {
            get => _tipoBotaoItem;
            set => SetProperty(ref _tipoBotaoItem, value);
        }

        [JsonIgnore]
        public bool PerfilInvestidorHabilitado
        {
            get => _perfilInvestidorHabilitado;
            set => SetProperty(ref _perfilInvestidorHabilitado, value);
        }

        public string DataVencimentoFormatada => UtilData.FormataDataDDMMYYYYSeparadorBarra(DataVencimento);

        public string DataConversaoFormatada => UtilData.FormataDataDDMMYYYYSeparadorBarra(DataConversao);

        public string ValorMinimoInvestirFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorMinimoInvestir);

        public string ValorMinimoResgatarFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorMinimoResgatar);

        /// <summary>
        /// A missing indexer or a SELIC indexer uses the SELIC percent format. Every other indexer
        /// uses the plain percent format.
        /// </summary>
        public string TaxaInvestimentoAnualFormatada =>
            IndexadorTitulo == null || IndexadorTitulo.Codigo.Equals(Indexador.SELIC)
                ? UtilFormatacao.FormataNumeroComPercentualSELIC(TaxaInvestimentoAnual)
                : UtilFormatacao.FormataNumeroComPercentual(TaxaInvestimentoAnual);

        /// <summary>
        /// Chooses the format the same way as the investment rate, but applies it to the redemption
        /// rate.
        /// </summary>
        public string TaxaResgateAnualFormatada =>
            IndexadorTitulo == null || IndexadorTitulo.Codigo.Equals(Indexador.SELIC)
                ? UtilFormatacao.FormataNumeroComPercentualSELIC(TaxaResgateAnual)
                : UtilFormatacao.FormataNumeroComPercentual(TaxaResgateAnual);

        /// <summary>
        /// Empty for a missing or prefixed indexer. Otherwise it is the indexer name plus " + ", so
        /// a name of "IPCA" gives "IPCA + ".
        /// </summary>
        public string TextoPrefixoTaxa => IndexadorTitulo == null || IndexadorTitulo.Codigo.Equals(Indexador.PREFIXADO)
            ? string.Empty
            : IndexadorTitulo.Nome + " + ";

        public string ValorTituloFormatada => UtilFormatacao.FormataNumeroComMoeda(ValorTitulo);

        public string ValorDisponivelResgateFiltradoFormatado => UtilFormatacao
                                                                .FormataNumeroComMoeda(ValorDisponivelResgateFiltrado);

        /// <summary>
        /// Null text gives an empty string. Any other text is parsed by StringDecimalToDouble and
        /// then formatted as currency.
        /// </summary>
        public string ValorOperacaoInformadoCarrinhoFormatado =>
            ValorOperacaoInformadoCarrinho == null
                ? ""
                : UtilFormatacao.FormataNumeroComMoeda(
                    UtilFormatacao.StringDecimalToDouble(ValorOperacaoInformadoCarrinho));

        /// <summary>
        /// A public field fixed at 0.25 and not read from JSON. Both B3 fee strings below are built
        /// from it.
        /// </summary>
        [JsonIgnore] public double ValorTaxaB3 = 0.25;

        public string ValorTaxaB3Formatada => UtilFormatacao.FormataNumeroComMoeda(ValorTaxaB3);

        /// <summary>
        /// The value goes through the currency formatter before "% (a.a.)" is appended.
        /// </summary>
        public string TaxaB3AnualFormatada => $"{UtilFormatacao.FormataNumeroComMoeda(ValorTaxaB3)}% (a.a.)";

        /// <summary>
        /// This and the texts that follow are constants that do not depend on any instance data.
        /// </summary>
        public string IRPrevistoSobreRendimento => "22,50% a 15,00%";

        // Taxa IOF
        public string TaxaIOF => "Isento após 30 dias";

        //Horario Funcionamento Mercado
        public string HorarioFuncionamentoMercado => "9h30min às 18h";

        public string TempoLiquidacao => "1 dia útil";

        [JsonIgnore]
        public bool IsDisponivelSimulacao
        {
            get => _isDisponivelSimulacao;
            set => SetProperty(ref _isDisponivelSimulacao, value);
        }
        [JsonIgnore]
        public int CodigoSimulador
        {
            get => _codigoSimulador;
            set => SetProperty(ref _codigoSimulador, value);
        }

        /// <summary>
        /// Calling Equals on a null PerfilInvestidor throws. "PRF" maps to "Prefixado" and "POF" to
        /// "Pós-fixado". Any other value, including an unknown code, maps to "Indexado ao IPCA".
        /// </summary>
        private string FormatacaoPerfilInvestidor()
        {
            if (PerfilInvestidor.Equals("PRF"))
            {
                return "Prefixado";
            }

            return PerfilInvestidor.Equals("POF") ? "Pós-fixado" : "Indexado ao IPCA";
        }

        /// <summary>
        /// Reads IndexadorTitulo directly for the RENDAMAIS check, so callers must make sure it is
        /// non-null, as CorTitulo does. The codigo argument only drives the switch.
        /// </summary>
        private string ObterCorTipoTitulo(int codigo)
        {
            if (IndexadorTitulo.Codigo == Indexador.RENDAMAIS)
            {
                return "CorRendaMais";
            }

            // Any code not listed here falls through to the dark-text colour key.
            switch (codigo)
            {
                case Indexador.SELIC:
                    return "CorTituloSelic";
                case Indexador.PREFIXADO:
                    return "CorTituloPrefixado";
                // Codes 1, 22 and 8888 share the post-fixed colour.
                case Indexador.IGPM:
                case Indexador.IPCA:
                case Indexador.TODOS_INFLACAO:
                    return "CorTituloPosFixado";
                default:
                    break;
            }

            return "CorTextoEscuro";
        }
    }
}
