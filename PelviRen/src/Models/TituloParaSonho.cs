/*
 * Binds one bond offered for a goal to the UI. Amounts and percentages come from JSON, while
 * editing and slider state and formatted text are marked JsonIgnore. Setters go through Prism's
 * SetProperty, so bound views are notified only when a value changes. Changing the allocated
 * percentage also refreshes the two formatted allocation texts, and changing the editing
 * percentage runs the commands the owner attaches. Percentages range from 0 to 100 and are divided
 * by 100 before they scale a base amount.
 */
namespace PelviRen.Models
{
    using Enums;
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using PelviRen.Utils;

    public class TituloParaSonho : BindableBase
    {
        #region Properties

        [JsonProperty("cd")]
        public long CodigoTitulo { get; set; }

        [JsonProperty("nm")]
        public string NomeTitulo { get; set; }

        private double _valorAlocado;
        [JsonProperty("avlblNetAmtAllcn")]
        public double ValorAlocado
        {
            get => _valorAlocado;
            set
            {
                SetProperty(ref _valorAlocado, value);
            }
        }

        private double _valorLiquido;
        [JsonProperty("avlblNetAmt")]
        public double ValorLiquido
        {
            get => _valorLiquido;
            set
            {
                SetProperty(ref _valorLiquido, value);
            }
        }

        private double _percentualTituloAlocadoSonho;
        [JsonProperty("allctdPctg")]
        public double PercentualTituloAlocadoSonho
        {
            get => _percentualTituloAlocadoSonho;
            set
            {
                SetProperty(ref _percentualTituloAlocadoSonho, value);
                // The formatted allocation texts are computed in their getters, so they must be
                // raised here by hand for the view to re-read them.
                RaisePropertyChanged(nameof(ValorAlocadoFormatado));
                RaisePropertyChanged(nameof(ValorAlocadoEdicaoFormatado));
            }
        }

        private double _percentualDisponivelParaAlocacao;
        [JsonProperty("avlblBdsPctg")]
        public double PercentualDisponivelParaAlocacao
        {
            get => _percentualDisponivelParaAlocacao;
            set
            {
                SetProperty(ref _percentualDisponivelParaAlocacao, value);
            }
        }

        private bool _selecionado;

        [JsonIgnore]
        public bool Selecionado
        {
            get => _selecionado;
            set
            {
                SetProperty(ref _selecionado, value);
            }
        }

        /// <summary>
        /// Gives the share of the net amount still free to allocate: ValorLiquido 1000 at 25
        /// percent gives 250, and 0 percent gives 0.
        /// </summary>
        [JsonIgnore]
        public double ValorDisponivel => ValorLiquido * (PercentualDisponivelParaAlocacao == 0 ? 0 : PercentualDisponivelParaAlocacao / 100);

        private double _percentualDisponivelParaSerEditado;

        [JsonIgnore]
        public double PercentualDisponivelParaSerEditado
        {
            get => _percentualDisponivelParaSerEditado;
            set
            {
                SetProperty(ref _percentualDisponivelParaSerEditado, value);
            }
        }

        /// <summary>
        /// This is a plain auto-property, so unlike its neighbours it raises no change
        /// notification.
        /// </summary>
        [JsonIgnore]
        public bool EstaAlocadoEmOutroSonho { get; set; }

        [JsonIgnore]
        public string ValorLiquidoFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorLiquido);
        /// <summary>
        /// Formats the same figure that ValorDisponivel computes.
        /// </summary>
        [JsonIgnore]
        public string ValorDisponivelFormatado => UtilFormatacao.FormataNumeroComMoeda(ValorLiquido * (PercentualDisponivelParaAlocacao == 0 ? 0 : PercentualDisponivelParaAlocacao / 100));

        private string _valorSelecionadoSliderFormatado;
        [JsonIgnore]
        public string ValorSelecionadoSliderFormatado
        {
            get => _valorSelecionadoSliderFormatado;
            set
            {
                SetProperty(ref _valorSelecionadoSliderFormatado, value);
            }
        }

        private double _valorSelecionadoSlider;
        [JsonIgnore]
        public double ValorSelecionadoSlider
        {
            get => _valorSelecionadoSlider;
            set
            {
                SetProperty(ref _valorSelecionadoSlider, value);
            }
        }

        private string _ValorAlocadoFormatado;
        [JsonIgnore]
        public string ValorAlocadoFormatado
        {
            // The getter ignores the backing field and always recomputes from ValorAlocado and
            // PercentualTituloAlocadoSonho, while the setter only stores and notifies. For
            // example, ValorAlocado 2000 at 10 percent shows 200 as currency.
            get => UtilFormatacao.FormataNumeroComMoeda(ValorAlocado * (PercentualTituloAlocadoSonho == 0 ? 0 : PercentualTituloAlocadoSonho / 100));
            set
            {
                SetProperty(ref _ValorAlocadoFormatado, value);
            }
        }

        private string _ValorAlocadoEdicaoFormatado;
        [JsonIgnore]
        public string ValorAlocadoEdicaoFormatado
        {
            // Uses the same pattern, but is based on ValorDisponivel: ValorLiquido 1000 with 50
            // percent available and 20 percent allocated shows 100.
            get => UtilFormatacao.FormataNumeroComMoeda(ValorDisponivel * (PercentualTituloAlocadoSonho == 0 ? 0 : PercentualTituloAlocadoSonho / 100));
            set
            {
                SetProperty(ref _ValorAlocadoEdicaoFormatado, value);
            }
        }

        /// <summary>
        /// The owner of the item attaches these commands, and the setter below skips either one
        /// when it is null.
        /// </summary>
        public DelegateCommand<TituloParaSonho> CommandAlterarValor;
        public DelegateCommand<TituloParaSonho> CommandVerificaValorMaiorQueMeta;

        private double _percentualTituloAlocadoSonhoEdicao;
        [JsonIgnore]
        public double PercentualTituloAlocadoSonhoEdicao
        {
            get => _percentualTituloAlocadoSonhoEdicao;
            set
            {
                // The value is stored and notified before the commands run, so they see the new
                // percentage on the item passed to them. Each command runs only if its CanExecute
                // allows it for this item.
                SetProperty(ref _percentualTituloAlocadoSonhoEdicao, value);

                if (CommandAlterarValor != null && CommandAlterarValor.CanExecute(this))
                    CommandAlterarValor.Execute(this);

                if (CommandVerificaValorMaiorQueMeta != null && CommandVerificaValorMaiorQueMeta.CanExecute(this))
                    CommandVerificaValorMaiorQueMeta.Execute(this);
            }
        }

        [JsonIgnore]
        public string AnoTitulo => UtilFormatacao.RetirarCaracteresNaoNumericos(NomeTitulo);

        [JsonIgnore]
        public string NomeTituloFormatado => UtilFormatacao.RetirarCaracteresNumericos(NomeTitulo);

        [JsonIgnore]
        public string LegendaNomeTitulo => UtilFormatacao.AjustaLegendaTitulo(NomeTitulo);

        /// <summary>
        /// The goal's bonds carry no indexer, so the colour of the bond type (as in Titulo.CorTitulo)
        /// is taken from the type named in the bond's name.
        /// </summary>
        [JsonIgnore]
        public string CorTitulo => UtilFormatacao.GetColorHexString(ObterCorTipoTitulo(NomeTitulo ?? string.Empty));

        /// <summary>
        /// Checks run in order and the first match wins, so a name containing both "Renda+" and
        /// "IPCA" gets CorRendaMais, and a name matching none gets CorTextoEscuro. Matching is
        /// case-sensitive. The caller turns a null name into an empty string, so Contains never
        /// sees null.
        /// </summary>
        private static string ObterCorTipoTitulo(string nome)
        {
            if (nome.Contains("Renda+"))
                return "CorRendaMais";
            if (nome.Contains("Selic"))
                return "CorTituloSelic";
            if (nome.Contains("Prefixado"))
                return "CorTituloPrefixado";
            if (nome.Contains("IPCA") || nome.Contains("IGPM"))
                return "CorTituloPosFixado";
            return "CorTextoEscuro";
        }

        private EnumTipoBotao _tipoBotaoItem;
        [JsonIgnore]
        public EnumTipoBotao TipoBotaoItem
        {
            get => _tipoBotaoItem;
            set
            {
                SetProperty(ref _tipoBotaoItem, value);
            }
        }

        #endregion
    }
}
