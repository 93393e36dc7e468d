/*
 * Runs a three-question cascade of pickers, each filled from an IServicoB3 call and feeding the
 * next. A new navigation loads the term list. Choosing a term fetches remuneration options for its
 * Titulo.PrazoInvestimento, and choosing a remuneration fetches coupon types for that term plus
 * the option's Titulo.PerfilInvestidor. Choosing a coupon type enables the result button. Every
 * loaded list keeps only items whose PossuiTituloAssociado is true, and a list with exactly one
 * item is selected in code instead of showing its card. The result command fetches the matching
 * títulos and passes the whole response to OrientadorPasso2ResultadoPage.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PelviRen.Commando;
using PelviRen.DadosLocais;
using PelviRen.Models;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using Xamarin.Forms;

namespace PelviRen.Features.Simulador.Views.ViewModel
{
    public class OrientadorPasso1PerguntasViewModel : TDBaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Source of the picker lists and of the result. Each response goes through
        /// Orientador_ConexaoCaiuAsync and then ProcessarResposta before any list is cleared, so a
        /// call that stops there leaves the previous list unchanged.
        /// </summary>
        readonly IServicoB3 _servicoB3;

        #region Property Picker Pergunta 'Sonho'

        int _itemPickerSonhoSelectedIndex;
        public int ItemPickerSonhoSelectedIndex
        { 
            get => _itemPickerSonhoSelectedIndex;
            set => SetProperty(ref _itemPickerSonhoSelectedIndex, value);
        }

        string _sonhoSelectedItem;
        public string SonhoSelectedItem
        { 
            get => _sonhoSelectedItem;
            set
            {
                if (_sonhoSelectedItem != value)
                {
                    SetProperty(ref _sonhoSelectedItem, value);
                }
            }
        }
        #endregion

        #region Property Picker Lista Prazo Orientador
        /// <summary>
        /// Stays false until CarregarListaPrazosOrientador has kept at least one term, so the term
        /// picker is only enabled once it has something to offer.
        /// </summary>
        bool _isEnablePickerPrazo;
        public bool IsEnablePickerPrazo
        {
            get => _isEnablePickerPrazo;
            set => SetProperty(ref _isEnablePickerPrazo, value);
        }

        public ObservableCollection<Orientador> ListaPrazosOrientador { get; }

        Orientador _prazoOrientador;
        public Orientador PrazoOrientadorSelectedItem
        {
            get => _prazoOrientador;
            set
            {
                if (_prazoOrientador != value)
                {
                    SetProperty(ref _prazoOrientador, value);
                }
            }
        }
        #endregion

        #region Picker Remuneração Orientador
        public ObservableCollection<Orientador> ListaRemuneracao { get; }
        Orientador _remuneracao;
        public Orientador RemuneracaoSelectedItem
        {
            get => _remuneracao;
            set
            {
                if (_remuneracao != value)
                {
                    SetProperty(ref _remuneracao, value);
                }
            }
        }
        #endregion

        #region Card Remuneração Orientador
        /// <summary>
        /// Shown when a term yields zero or several remuneration options, or by
        /// CarregarListaTipoCupom when several coupon types exist. It is hidden when the term
        /// selection is cleared, or on a back navigation carrying "paramBackOrigemLogin".
        /// </summary>
        bool _isVisibleCardRemuneracao;
        public bool IsVisibleCardRemuneracao
        {
            get => _isVisibleCardRemuneracao;
            set => SetProperty(ref _isVisibleCardRemuneracao, value);
        }

        #endregion

        #region Picker Cupom Orientador
        public ObservableCollection<Orientador> ListaTipoCupom { get; set; }
        Orientador _tipoCupom;
        public Orientador TipoCupomSelectedItem
        {
            get => _tipoCupom;
            set
            {
                if (_tipoCupom != value)
                {
                    SetProperty(ref _tipoCupom, value);
                }
            }
        }
        #endregion

        #region Card Picker Cupom Orientador
        /// <summary>
        /// Shown only when the coupon list does not have exactly one entry; a single entry is
        /// selected in code and the card stays hidden.
        /// </summary>
        bool _isVisibleCardCupom;
        public bool IsVisibleCardCupom
        {
            get => _isVisibleCardCupom;
            set => SetProperty(ref _isVisibleCardCupom, value);
        }
        #endregion

        /// <summary>
        /// True once a coupon type is known, whether picked or selected in code. Set false when a
        /// new term is chosen, when the remuneration or coupon selection becomes null, or on return
        /// with "paramBackOrigemLogin".
        /// </summary>
        bool _isEnableVerResultado;
        public bool IsEnableVerResultado
        {
            get => _isEnableVerResultado;
            set => SetProperty(ref _isEnableVerResultado, value);
        }

        #region Commands
        public TDCommand SelectedIndexChangedListaPrazoCommand => new TDCommand(async () => await ExecuteEscolhaPickerListaPrazoAsync());
        public TDCommand SelectedIndexChangedListaRemuneracaoCommand => new TDCommand(async () => await ExecuteEscolhaPickerRemuneracaoAsync());
        public TDCommand SelectedIndexChangedListaCupomCommand => new TDCommand(ExecuteEscolhaPickerListaCupom);
        public TDCommand VerResultadoCommand => new TDCommand(async () => await ExecuteVerResultadoAsync());
        #endregion

        #region Commands Picker
        /// <summary>
        /// Last item each handler acted on. A picker event reporting the same item again returns at
        /// once, with no second service call. They are set before the call, so an item whose call
        /// failed still counts as handled.
        /// </summary>
        Orientador _prazoOrientadoSelecionadoAnterior;
        Orientador _remuneracaoSelecionadoAnterior;
        Orientador _tipoCupomSelecionadoAnterior;
        #endregion

        string _heightPickerRemuneracao;
        public string HeightPickerRemuneracao 
        {
            get => _heightPickerRemuneracao;
            set => SetProperty(ref _heightPickerRemuneracao, value);
        }

        /// <summary>
        /// Starts with empty lists, both cards hidden, and both the term picker and the result
        /// button disabled; nothing loads until OnNavigatedTo.
        /// </summary>
        public OrientadorPasso1PerguntasViewModel(INavigationService navigationService, IServicoB3 servicoB3,
                                                  IDadosSettings dadosSettings, IPageDialogService pageDialogService,
                                                  ITelemetria telemetria) : base(navigationService, pageDialogService, telemetria, dadosSettings)
        {
            _servicoB3 = servicoB3;

            ListaPrazosOrientador = new ObservableCollection<Orientador>();
            ListaRemuneracao = new ObservableCollection<Orientador>();
            ListaTipoCupom = new ObservableCollection<Orientador>();
            IsVisibleCardRemuneracao = false;
            IsVisibleCardCupom = false;
            IsEnableVerResultado = false;
            IsEnablePickerPrazo = false;
            HeightPickerRemuneracao = "40";
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// A back navigation acts only when it carries "paramBackOrigemLogin": the later steps are
        /// then cleared and hidden and the terms fetched again. Any other back navigation keeps the
        /// current answers.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.New)
            {
                await CarregarListaPrazosOrientador();
            }
            else if (parameters.GetNavigationMode() == NavigationMode.Back
                    && parameters.ContainsKey("paramBackOrigemLogin"))
            {
                IsVisibleCardCupom = false;
                IsVisibleCardRemuneracao = false;
                ListaRemuneracao.Clear();
                ListaTipoCupom.Clear();
                IsEnableVerResultado = false;
                await CarregarListaPrazosOrientador();
            }
        }

        /// <summary>
        /// Exceptions are logged to telemetry, not rethrown, and IsBusy is reset in finally on
        /// every path, early returns included.
        /// </summary>
        async Task CarregarListaPrazosOrientador()
        {
            IsBusy = true;
            try
            {
                var response = await _servicoB3.ObterPrazosInvestimentoOrientadorAsync();
                if (await Orientador_ConexaoCaiuAsync(response))
                    return;

                if (!await ProcessarResposta(response))
                    return;

                ListaPrazosOrientador.Clear();
                foreach (var item in response.ListaOrientador)
                {
                    // If the service returns three terms and one has PossuiTituloAssociado false,
                    // the picker offers two. If none pass the filter, IsEnablePickerPrazo is left
                    // as it was.
                    if (item.PossuiTituloAssociado)
                        ListaPrazosOrientador.Add(item);
                }

                if (ListaPrazosOrientador.Any())
                    IsEnablePickerPrazo = true;
            }
            catch (Exception e)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null selection only hides both cards. Otherwise the result button is disabled before
        /// the remuneration options for the new term are fetched.
        /// </summary>
        async Task ExecuteEscolhaPickerListaPrazoAsync()
        {
            if (PrazoOrientadorSelectedItem == null)
            {
                IsVisibleCardCupom = false;
                IsVisibleCardRemuneracao = false;
            }
            else if (PrazoOrientadorSelectedItem == _prazoOrientadoSelecionadoAnterior)
            {
                return;
            }
            else
            {
                _prazoOrientadoSelecionadoAnterior = PrazoOrientadorSelectedItem;
                
                IsEnableVerResultado = false;
                IsBusy = true;

                try
                {
                    var response = await _servicoB3.ObterRemuneracaoOrientadorAsync(PrazoOrientadorSelectedItem.Titulo.PrazoInvestimento);
                    if (await Orientador_ConexaoCaiuAsync(response))
                        return;

                    if (!await ProcessarResposta(response))
                        return;

                    ListaRemuneracao.Clear();
                    foreach (var item in response.ListaOrientador)
                    {
                        if (item.PossuiTituloAssociado)
                            ListaRemuneracao.Add(item);
                    }

                    // With exactly one option, it is selected here and the coupon step loads
                    // straight away, skipping the remuneration card. Zero or several options show
                    // the card.
                    if (ListaRemuneracao.Count == 1)
                    {
                        // Must be set before CarregarListaTipoCupom, which reads its
                        // Titulo.PerfilInvestidor.
                        RemuneracaoSelectedItem = ListaRemuneracao.First();

                        await CarregarListaTipoCupom();
                    }
                    else
                    {
                        IsVisibleCardRemuneracao = true;
                    }
                }
                catch (Exception e)
                {
                    _telemetria.LogarErro($"[{GetType().Name}]", e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Synchronous, because a coupon type needs no further data: picking one enables the result
        /// button and clearing it disables the button.
        /// </summary>
        void ExecuteEscolhaPickerListaCupom()
        {
            if (TipoCupomSelectedItem == null)
            {
                IsEnableVerResultado = false;
            }
            else if (TipoCupomSelectedItem == _tipoCupomSelecionadoAnterior)
            {
                return;
            }
            else
            {
                _tipoCupomSelecionadoAnterior = TipoCupomSelectedItem;
                IsEnableVerResultado = true;
            }
        }

        /// <summary>
        /// The call needs both the current term's PrazoInvestimento and this selection's
        /// PerfilInvestidor, so PrazoOrientadorSelectedItem must already be set.
        /// </summary>
        async Task ExecuteEscolhaPickerRemuneracaoAsync()
        {
            if (RemuneracaoSelectedItem == null)
            {
                IsVisibleCardCupom = false;
                IsEnableVerResultado = false;
            }
            else if (RemuneracaoSelectedItem == _remuneracaoSelecionadoAnterior)
            {
                return;
            }
            else 
            {
                _remuneracaoSelecionadoAnterior = RemuneracaoSelectedItem;
                IsBusy = true;

                try
                {
                    var response = await _servicoB3.ObterPagamentoCupomOrientadorAsync(PrazoOrientadorSelectedItem.Titulo.PrazoInvestimento,
                                                                                       RemuneracaoSelectedItem.Titulo.PerfilInvestidor);
                    if (await Orientador_ConexaoCaiuAsync(response))
                        return;

                    if (!await ProcessarResposta(response))
                        return;

                    ListaTipoCupom.Clear();

                    foreach (var item in response.ListaOrientador)
                    {
                        if (item.PossuiTituloAssociado)
                            ListaTipoCupom.Add(item);
                    }

                    if (ListaTipoCupom.Count == 1)
                    {
                        TipoCupomSelectedItem = ListaTipoCupom.First();
                        IsVisibleCardCupom = false;
                        IsEnableVerResultado = true;
                    }
                    else
                    {
                        // Several types are re-added in descending string order of
                        // DescricaoTipoPagamentoCupom; for example, descriptions "A" and "B" come
                        // out as "B", "A". Clearing and re-adding keeps the same collection
                        // instance the view is bound to.
                        var list = ListaTipoCupom.OrderByDescending(a => a.DescricaoTipoPagamentoCupom).ToList();
                        ListaTipoCupom.Clear();
                        foreach (var item in list)
                        {
                            ListaTipoCupom.Add(item);
                        }
                        IsVisibleCardCupom = true;
                    }
                }
                catch (Exception e)
                {
                    _telemetria.LogarErro($"Erro em: {GetType().Name}", e);
                }
                finally
                {
                    IsBusy = false;
                }

                // Reached only when the try did not return early, or ended in a caught exception.
                // With a single coupon type it waits 500 ms, then on iOS alone sends
                // "FocusPickerRemuneracao" through MessagingCenter with this view model as sender.
                if (ListaTipoCupom.Count == 1)
                {
                    await Task.Delay(500);
                    if (Device.RuntimePlatform.Equals("iOS"))
                        MessagingCenter.Send(this, "FocusPickerRemuneracao");
                }
            }
        }

        /// <summary>
        /// Makes the same fetch as ExecuteEscolhaPickerRemuneracaoAsync for a remuneration selected
        /// in code. Unlike that handler, it also hides the remuneration card for a single coupon
        /// type and shows it otherwise. It neither records _remuneracaoSelecionadoAnterior nor
        /// sends the iOS focus message.
        /// </summary>
        async Task CarregarListaTipoCupom()
        {
            IsBusy = true;

            try
            {
                var response = await _servicoB3.ObterPagamentoCupomOrientadorAsync(PrazoOrientadorSelectedItem.Titulo.PrazoInvestimento, 
                                                                                    RemuneracaoSelectedItem.Titulo.PerfilInvestidor);
                if (await Orientador_ConexaoCaiuAsync(response))
                    return;

                if (!await ProcessarResposta(response))
                    return;

                ListaTipoCupom.Clear();

                foreach (var item in response.ListaOrientador)
                {
                    if (item.PossuiTituloAssociado)
                        ListaTipoCupom.Add(item);
                }

                if (ListaTipoCupom.Count == 1)
                {
                    TipoCupomSelectedItem = ListaTipoCupom.First();
                    IsVisibleCardRemuneracao = false;
                    IsVisibleCardCupom = false;
                    IsEnableVerResultado = true;
                }
                else
                {
                    var list = ListaTipoCupom.OrderByDescending(a => a.DescricaoTipoPagamentoCupom).ToList();
                    ListaTipoCupom.Clear();
                    foreach (var item in list)
                    {
                        ListaTipoCupom.Add(item);
                    }
                    IsVisibleCardRemuneracao = true;
                    IsVisibleCardCupom = true;
                }
            }
            catch (Exception e)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task ExecuteVerResultadoAsync()
        {
            IsBusy = true;

            try
            {
                // True only for the exact, case-sensitive value "comCupom"; any other
                // TipoPagamentoCupom sends false.
                bool tipoCupom = TipoCupomSelectedItem.TipoPagamentoCupom.Equals("comCupom");

                var response = await _servicoB3.ObterTitulosOrientadorAsync(PrazoOrientadorSelectedItem.Titulo.PrazoInvestimento, 
                                                                            RemuneracaoSelectedItem.Titulo.PerfilInvestidor, tipoCupom);
                if (await Orientador_ConexaoCaiuAsync(response))
                    return;
                
                if (!await ProcessarResposta(response))
                    return;

                var navParameters = new NavigationParameters();
                // This key is the one OrientadorPasso2ResultadoViewModel reads on a new
                // navigation.
                navParameters.Add("paramOrientadorResponse", response);
                await _navigationService.NavigateAsync(nameof(OrientadorPasso2ResultadoPage), navParameters);
            }
            catch (Exception e)
            {
                _telemetria.LogarErro($"[{GetType().Name}]", e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
