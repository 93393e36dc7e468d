/*
 * Builds the detail screen for one operation entirely in code and sets it as the page content. A
 * ListView shows one card per bond. Its scrolling header holds a three-step progress bar with
 * legends, a payment panel, an origin notice, protocol, institution, date and payment-status rows,
 * and a section title. A busy overlay sits on top of the list. Nearly every value is a binding by
 * property name, so the view model in BindingContext must expose those names, and unmatched ones
 * leave controls at their defaults. Colors and styles come from Recurso, which searches page
 * resources before the application's. Card cells are built by TituloItemTemplate.LoadDataTemplate
 * through CarregarTemplateTitulo, and CreateServiceProvider gives each of the cell's resource
 * lookups the chain of elements from the target up to this page.
 */
using System;
using System.Reflection;
using PelviRen.CustomRenderers;
using PelviRen.Features.Consulta.ViewModels;
using Microsoft.AppCenter.Analytics;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Svg;

namespace PelviRen.Features.Consulta.Views
{
    public partial class ConsultaDetalheOperacaoPage : ContentPage
    {
        /// <summary>
        /// View model captured from BindingContext in the constructor; the as-cast yields null when
        /// the context is not set yet or is of another type.
        /// </summary>
        IConsultaDetalheOperacaoPageModel _model;
        /// <summary>
        /// Reference to the page itself, assigned as the first step of InitializeComponent.
        /// </summary>
        ConsultaDetalheOperacaoPage TelaDetalheOperacaoPage;
        /// <summary>
        /// List of bond cards; its Header carries every operation detail, so those details scroll
        /// together with the cards instead of staying fixed above them.
        /// </summary>
        ListView rptTitulosOperacao;
        /// <summary>
        /// Three-step progress bar bound to StepCancelado and StepCompleto, with the second step
        /// preselected and IsEnabled off, so it only displays state and takes no taps.
        /// </summary>
        TesouroStepProgressBar stpPrgTesouro;
        /// <summary>
        /// Payment button bound to PagTesouroCommand; it sits inside the panel whose visibility
        /// follows FlagPagTesouro.
        /// </summary>
        Button btnDetalheOperacaoPIX;
        /// <summary>
        /// Semi-transparent overlay shown only while IsBusy is true, covering the list so it cannot
        /// be used during loading.
        /// </summary>
        ContentView vwIndicadorAtividade;
        /// <summary>
        /// Spinner placed inside the overlay; the constructor touches it directly, so it must
        /// already exist when that code runs.
        /// </summary>
        ActivityIndicator actIndicadorAtividade;
        
        /// <summary>
        /// Builds the view tree, captures whatever BindingContext is present at this moment as the
        /// view model, and starts the spinner.
        /// </summary>
        public ConsultaDetalheOperacaoPage()
        {
            // Must stay first: actIndicadorAtividade and every other control field are null until
            // this call creates them, so the spinner call below would throw if it ran earlier.
            InitializeComponent();
            // Sees only a context assigned before this point, and InitializeComponent assigns
            // none. A context set later is not captured in _model.
            _model = BindingContext as IConsultaDetalheOperacaoPageModel;

            // Starts the spinner straight away. Whether it is seen still depends on the IsBusy
            // bindings on both the spinner and its overlay, which hide them while IsBusy is false.
            actIndicadorAtividade.IsRunning = true;
        }

        /// <summary>
        /// Builds the tree in this order: page title, empty back-button title and white background;
        /// the ListView bound to ListaTitulosDetalhesOperacao; a header with the progress bar and
        /// three legends, the payment panel (FlagPagTesouro), the origin notice (OrigemPagina), the
        /// data rows, the status row (FlagStatusPayment) whose help icon fires
        /// PaymentStatusInformationCommand, and the section title; then the item template; and last
        /// the IsBusy overlay. The overlay is added after the list in the same Grid cell, so it
        /// draws on top of it. Every Recurso key used must exist and hold the type it is cast to.
        /// </summary>
        private void InitializeComponent()
        {
            TelaDetalheOperacaoPage = this;
            Title = "Detalhe Operação";
            NavigationPage.SetBackButtonTitle(this, "");
            BackgroundColor = (Color)Recurso("CorBranca");

            var grade = new Grid();
            var pilhaLista = new StackLayout();

            rptTitulosOperacao = new ListView
            {
                AutomationId = "rptTitulosOperacao",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            rptTitulosOperacao.SetBinding(ListView.ItemsSourceProperty, "ListaTitulosDetalhesOperacao");
            AutomationProperties.SetIsInAccessibleTree(rptTitulosOperacao, true);

            var cabecalho = new StackLayout { Padding = new Thickness(0, 30, 0, 0) };

            // Barra de progresso e legendas
            var pilhaProgresso = new StackLayout();

            stpPrgTesouro = new TesouroStepProgressBar();
            stpPrgTesouro.StepColor = (Color)Recurso("CorBotaoVerde");
            stpPrgTesouro.Padding = new Thickness(30, 0, 30, 0);
            stpPrgTesouro.SetBinding(TesouroStepProgressBar.StepsCanceladoProperty, "StepCancelado");
            stpPrgTesouro.SetBinding(TesouroStepProgressBar.StepsCompletedProperty, "StepCompleto");
            stpPrgTesouro.SetValue(TesouroStepProgressBar.StepSelectedProperty, 2);
            stpPrgTesouro.SetValue(TesouroStepProgressBar.StepsProperty, 3);
            stpPrgTesouro.IsEnabled = false;
            pilhaProgresso.Children.Add(stpPrgTesouro);

            var pilhaLegendas = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 10)
            };

            var legendaPedido = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaPedido.SetBinding(Label.TextProperty, "PedidoEfetuado");
            legendaPedido.HorizontalOptions = LayoutOptions.StartAndExpand;
            legendaPedido.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaPedido);

            var legendaLiquidacao = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaLiquidacao.Text = "Em liquidação";
            legendaLiquidacao.HorizontalOptions = LayoutOptions.CenterAndExpand;
            legendaLiquidacao.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaLiquidacao);

            var legendaUltimoStep = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaUltimoStep.SetBinding(Label.TextProperty, "LegendaUltimoStep");
            legendaUltimoStep.HorizontalOptions = LayoutOptions.EndAndExpand;
            legendaUltimoStep.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaUltimoStep);

            pilhaProgresso.Children.Add(pilhaLegendas);
            cabecalho.Children.Add(pilhaProgresso);

            // Pagamento por PIX
            var pilhaPix = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorBranca"),
                Padding = new Thickness(30, 30, 30, 30),
                Margin = new Thickness(0, 0, 0, 20)
            };
            pilhaPix.SetBinding(IsVisibleProperty, "FlagPagTesouro");

            btnDetalheOperacaoPIX = new Button
            {
                Text = "Pagar com PIX",
                AutomationId = "btnDetalheOperacaoPIX",
                FontFamily = "SourceSansSemiBold",
                FontSize = 18,
                Style = (Style)Recurso("BotaoPrimario")
            };
            btnDetalheOperacaoPIX.SetBinding(Button.CommandProperty, "PagTesouroCommand");
            pilhaPix.Children.Add(btnDetalheOperacaoPIX);

            var avisoPix = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            avisoPix.Text = "É importante que você realize o pagamento utilizando o PagTesouro ou que possua dinheiro na conta corrent da corretora para que o investimento seja realizado.";
            avisoPix.HorizontalOptions = LayoutOptions.Center;
            avisoPix.Margin = new Thickness(0, 20, 0, 0);
            avisoPix.HorizontalTextAlignment = TextAlignment.Center;
            pilhaPix.Children.Add(avisoPix);

            cabecalho.Children.Add(pilhaPix);

            // Aviso conforme a origem da página
            var pilhaOrigem = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorCinzaFundo"),
                Padding = new Thickness(30, 30, 30, 30),
                Margin = new Thickness(0, 0, 0, 20)
            };
            pilhaOrigem.SetBinding(IsVisibleProperty, "OrigemPagina");

            var textoLegenda = CriarRotulo("SourceSansSemiBold", 16, "CorCinzaLegenda");
            textoLegenda.HorizontalOptions = LayoutOptions.Center;
            textoLegenda.HorizontalTextAlignment = TextAlignment.Center;
            textoLegenda.Margin = new Thickness(0, 0, 0, 20);
            textoLegenda.SetBinding(Label.TextProperty, "TextoLegenda");
            pilhaOrigem.Children.Add(textoLegenda);

            var avisoSaldo = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            avisoSaldo.Text = "É importante que você tenha o dinheiro em conta para que o investimento seja realizado.";
            avisoSaldo.HorizontalOptions = LayoutOptions.Center;
            avisoSaldo.HorizontalTextAlignment = TextAlignment.Center;
            pilhaOrigem.Children.Add(avisoSaldo);

            cabecalho.Children.Add(pilhaOrigem);

            // Dados da operação
            var pilhaDados = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorBranca"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30, 0, 30, 0)
            };

            var pilhaProtocolo = new StackLayout { Margin = new Thickness(0, 30, 0, 20) };
            var tituloProtocolo = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloProtocolo.Text = "Número do protocolo";
            pilhaProtocolo.Children.Add(tituloProtocolo);
            var valorProtocolo = CriarRotulo("SourceSansBold", 18, "CorVerdeSelecionado");
            valorProtocolo.SetBinding(Label.TextProperty, "NumeroProtocolo");
            pilhaProtocolo.Children.Add(valorProtocolo);
            pilhaDados.Children.Add(pilhaProtocolo);

            var pilhaInstituicao = new StackLayout { Margin = new Thickness(0, 0, 0, 20) };
            var tituloInstituicao = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloInstituicao.Text = "Instituição";
            pilhaInstituicao.Children.Add(tituloInstituicao);
            var valorInstituicao = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorInstituicao.SetBinding(Label.TextProperty, "NomeInstituicaoFinanceira");
            pilhaInstituicao.Children.Add(valorInstituicao);
            pilhaDados.Children.Add(pilhaInstituicao);

            var pilhaData = new StackLayout { Margin = new Thickness(0, 0, 0, 30) };
            var tituloData = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloData.Text = "Data da transação";
            pilhaData.Children.Add(tituloData);
            var valorData = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorData.SetBinding(Label.TextProperty, "DataSolicitacao");
            pilhaData.Children.Add(valorData);
            pilhaDados.Children.Add(pilhaData);

            var pilhaStatus = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 30),
                Orientation = StackOrientation.Horizontal
            };
            pilhaStatus.SetBinding(IsVisibleProperty, "FlagStatusPayment");

            var pilhaTextosStatus = new StackLayout();

            var tituloStatus = new Label();
            Grid.SetRow(tituloStatus, 1);
            Grid.SetColumn(tituloStatus, 1);
            var textoStatus = new FormattedString();
            var spanStatus = new Span
            {
                Text = "Status PagTesouro ",
                TextColor = (Color)Recurso("CorCinzaLegenda"),
                FontFamily = "SourceSansRegular",
                FontSize = 16
            };
            AutomationProperties.SetIsInAccessibleTree(spanStatus, true);
            textoStatus.Spans.Add(spanStatus);
            var spanPix = new Span
            {
                Text = "(PIX)",
                TextColor = (Color)Recurso("CorCinzaLegenda"),
                FontFamily = "SourceSansSemiBold",
                FontSize = 16
            };
            AutomationProperties.SetIsInAccessibleTree(spanPix, true);
            textoStatus.Spans.Add(spanPix);
            tituloStatus.FormattedText = textoStatus;
            pilhaTextosStatus.Children.Add(tituloStatus);

            var valorStatus = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorStatus.SetBinding(Label.TextProperty, "StatusPaymentText");
            Grid.SetRow(valorStatus, 2);
            Grid.SetColumn(valorStatus, 1);
            pilhaTextosStatus.Children.Add(valorStatus);

            pilhaStatus.Children.Add(pilhaTextosStatus);

            var iconeAjuda = new SvgImageSource();
            iconeAjuda.SetValue(SvgImageSource.SourceProperty, "iconHelp.svg");
            iconeAjuda.SetValue(SvgImageSource.WidthProperty, 32d);
            iconeAjuda.SetValue(SvgImageSource.HeightProperty, 32d);

            var imagemAjuda = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = iconeAjuda
            };
            AutomationProperties.SetIsInAccessibleTree(imagemAjuda, false);
            Grid.SetColumn(imagemAjuda, 2);
            Grid.SetRowSpan(imagemAjuda, 2);
            var toqueAjuda = new TapGestureRecognizer();
            toqueAjuda.SetBinding(TapGestureRecognizer.CommandProperty, "PaymentStatusInformationCommand");
            imagemAjuda.GestureRecognizers.Add(toqueAjuda);
            pilhaStatus.Children.Add(imagemAjuda);

            pilhaDados.Children.Add(pilhaStatus);
            cabecalho.Children.Add(pilhaDados);

            // Título da lista
            var pilhaTitulos = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Recurso("CorCinzaFundo"),
                Padding = new Thickness(30, 30, 30, 0)
            };
            var tituloTitulos = CriarRotulo("SourceSansSemiBold", 18, "CorAzulMarinhoForte");
            tituloTitulos.Text = "Título(s)";
            pilhaTitulos.Children.Add(tituloTitulos);
            cabecalho.Children.Add(pilhaTitulos);

            rptTitulosOperacao.Header = cabecalho;
            rptTitulosOperacao.ItemTemplate = new DataTemplate(CarregarTemplateTitulo);

            pilhaLista.Children.Add(rptTitulosOperacao);
            grade.Children.Add(pilhaLista);

            // Indicador de atividade
            vwIndicadorAtividade = new ContentView();
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = (Color)Recurso("CorCinzaClaroTransparencia");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade = new ActivityIndicator();
            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            actIndicadorAtividade.Color = (OnPlatform<Color>)Recurso("CorAzulMarinho");
            actIndicadorAtividade.WidthRequest = 50;
            actIndicadorAtividade.HeightRequest = 50;
            actIndicadorAtividade.HorizontalOptions = LayoutOptions.CenterAndExpand;
            actIndicadorAtividade.VerticalOptions = LayoutOptions.CenterAndExpand;
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            grade.Children.Add(vwIndicadorAtividade);

            Content = grade;
        }

        /// <summary>
        /// Label factory for the header. It applies a font family, a size and a color looked up by
        /// key, and adds the label to the accessibility tree. Because the key goes through Recurso
        /// and the result is cast, an unknown key or a non-Color resource throws here, while the
        /// page is being built.
        /// </summary>
        private Label CriarRotulo(string fonte, double tamanho, string chaveCor)
        {
            // The direct Color cast needs a resource stored as a Color. A resource held as
            // OnPlatform<Color>, as the spinner's key is, would fail this cast, because the
            // implicit conversion applies only to a value typed as OnPlatform<Color>, not to a
            // boxed object.
            var rotulo = new Label
            {
                FontFamily = fonte,
                FontSize = tamanho,
                TextColor = (Color)Recurso(chaveCor)
            };
            // Exposes the label to screen readers. Every label built through this helper gets
            // this, while the help icon in the status row is excluded explicitly.
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            return rotulo;
        }

        /// <summary>
        /// One bond card per list item (the template in TituloItemTemplate), resolving resources through this
        /// page.
        /// </summary>
        private object CarregarTemplateTitulo()
        {
            // DataTemplate calls this each time the list needs a new cell. A new
            // TituloItemTemplate per call gives each cell its own elements and bindings, which
            // read from the item the list assigns as that cell's BindingContext. Passing this page
            // as the only parent lets the cell's StaticResource lookups reach the page's
            // resources.
            return new TituloItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        /// <summary>
        /// Resolves a resource key in two steps: the page's own Resources first, then the
        /// application dictionary. Example: "CorBranca" is taken from the page if it is defined
        /// there, and otherwise from Application.Current.Resources. Callers cast the result
        /// immediately, so the stored type must match the cast at each call.
        /// </summary>
        private object Recurso(string chave)
        {
            // Resources is checked for null before the lookup, and TryGetValue returns false for a
            // missing key rather than throwing, so a miss here falls through to the application
            // dictionary.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            // The indexer throws for a key that is also absent from the application dictionary, so
            // an unknown key fails page construction instead of producing a default. This also
            // depends on Application.Current being set, since a null there fails the dereference.
            return Application.Current.Resources[chave];
        }

		private sealed partial class TituloItemTemplate
		{
		    /// <summary>
		    /// Elements outside the cell that resource lookups may climb to (the page).
		    /// </summary>
		    internal object[] parentValues = new object[0];

		    /// <summary>
		    /// Builds one bond card and returns it as a ViewCell. From the outside in, the nesting
		    /// is: ViewCell, the padded gray stackLayout, the rounded white Frame operacaoCaixa,
		    /// and the vertical stackLayout4. stackLayout4 holds a header row (the color bar beside
		    /// the title, subtitle and year) and three caption/value rows for Rentabilidade, Valor
		    /// and Quantidade. All elements are created first and configured next. Children are
		    /// attached from the inside out, and the cell's View is set last.
		    /// </summary>
		    internal object LoadDataTemplate ()
		    {
		        StaticResourceExtension corFundoExtension;
		        // Each element and markup extension is created up front and registered with
		        // VisualDiagnostics under a source location. That registration serves diagnostics
		        // tooling; the layout and bindings come from the assignments further down.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(corFundoExtension = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 213, 68);
		        StaticResourceExtension __StaticResourceExtension1;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension1 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 220, 45);
		        BindingExtension bindingExtension1;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension1 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 230, 53);
		        BoxView barraCor;
		        // Colored bar on the card's left edge, sized 8 by 60 and tinted per bond further
		        // down.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(barraCor = new BoxView(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 226, 50);
		        BindingExtension bindingExtension2;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension2 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 234, 60);
		        BindingExtension bindingExtension3;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension3 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 241, 53);
		        Label tituloLabel;
		        // Title label. Together with labelSubTitulo and labelAno, it stacks vertically in
		        // stackLayout3 beside the bar.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(tituloLabel = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 234, 54);
		        BindingExtension bindingExtension5;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension5 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 243, 60);
		        StaticResourceExtension __StaticResourceExtension6;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension6 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 244, 36);
		        BindingExtension bindingExtension6;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension6 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 244, 36);
		        BindingExtension bindingExtension7;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension7 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 250, 56);
		        Label labelSubTitulo;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(labelSubTitulo = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 243, 54);
		        BindingExtension bindingExtension9;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension9 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 252, 60);
		        BindingExtension bindingExtension10;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension10 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 259, 53);
		        Label labelAno;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(labelAno = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 252, 54);
		        StackLayout stackLayout3;
		        // stackLayout3 is the text column and stackLayout2 the horizontal row that puts
		        // that column to the right of barraCor.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout3 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 233, 50);
		        StackLayout stackLayout2;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout2 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 222, 46);
		        StaticResourceExtension labelStringResourceExtension2;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(labelStringResourceExtension2 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 268, 53);
		        StaticResourceExtension __StaticResourceExtension30;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension30 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 275, 53);
		        Label rotuloRentabilidade;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(rotuloRentabilidade = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 266, 50);
		        BindingExtension __BindingExtension41;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension41 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 277, 56);
		        StaticResourceExtension __StaticResourceExtension42;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension42 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 278, 57);
		        BindingExtension bindingExtension14;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension14 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 286, 57);
		        Label valorRentabilidade;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(valorRentabilidade = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 277, 50);
		        StackLayout stackLayout9;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout9 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 265, 46);
		        StaticResourceExtension __StaticResourceExtension44;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension44 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 292, 53);
		        StaticResourceExtension __StaticResourceExtension45;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension45 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 299, 53);
		        Label label;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(label = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 291, 50);
		        BindingExtension __BindingExtension46;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension46 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 302, 56);
		        StaticResourceExtension __StaticResourceExtension47;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension47 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 303, 53);
		        BindingExtension bindingExtension19;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension19 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 311, 53);
		        Label label2;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(label2 = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 302, 50);
		        StackLayout stackLayout12;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout12 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 290, 46);
		        StaticResourceExtension __StaticResourceExtension49;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension49 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 317, 53);
		        StaticResourceExtension __StaticResourceExtension50;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension50 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 324, 53);
		        Label label3;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(label3 = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 316, 50);
		        BindingExtension __BindingExtension51;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__BindingExtension51 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 327, 56);
		        StaticResourceExtension __StaticResourceExtension52;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__StaticResourceExtension52 = new StaticResourceExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 328, 53);
		        BindingExtension bindingExtension22;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(bindingExtension22 = new BindingExtension(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 336, 53);
		        Label label4;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(label4 = new Label(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 327, 50);
		        StackLayout stackLayout15;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout15 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 315, 46);
		        StackLayout stackLayout4;
		        // stackLayout4 is the card body. It receives the header row first and then the
		        // three caption/value rows, so the order in which they are added is the order they
		        // appear on screen.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout4 = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 221, 42);
		        Frame operacaoCaixa;
		        // The Frame that gives each card its rounded white surface and shadow; its single
		        // content is stackLayout4.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(operacaoCaixa = new Frame(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 214, 38);
		        StackLayout stackLayout;
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(stackLayout = new StackLayout(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 213, 34);
		        ViewCell viewCell;
		        // Root of the cell. It owns the name scope, and every parent chain below ends with
		        // it just before the page.
		        Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(viewCell = new ViewCell(), new global::System.Uri("Features\\Consulta\\Views\\ConsultaDetalheOperacaoPage.xaml" + ";assembly=" + "PelviRen", System.UriKind.Relative), 211, 26);
		        var nameScope = new Xamarin.Forms.Internals.NameScope();
		        // A fresh name scope per cell keeps element names inside one cell apart from those
		        // in other cells and on the page.
		        Xamarin.Forms.Internals.NameScope.SetNameScope(viewCell, nameScope);
		        // Padding of 30 on all sides of each card lets the gray background show as the gap
		        // between consecutive cards.
		        stackLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(30.0, 30.0, 30.0, 30.0));
		        corFundoExtension.Key = "CorCinzaFundo";
		        // The gray background is looked up with the target's ancestors listed innermost
		        // first and the page appended, so the provider sees three entries: stackLayout,
		        // viewCell, page. The list must match the real nesting, which is only built later
		        // in this method, so moving an element means updating every chain that names it.
		        var corFundo = corFundoExtension.ProvideValue(CreateServiceProvider(new object[] {
		                stackLayout,
		                viewCell,
		            }, VisualElement.BackgroundColorProperty, nameScope, 213, 68));
		        stackLayout.BackgroundColor = (Color)corFundo;
		        // Corners are rounded to 8 and content is clipped to the frame, so the color bar
		        // and rows stay inside the card's outline.
		        operacaoCaixa.SetValue(Frame.CornerRadiusProperty, 8f);
		        operacaoCaixa.SetValue(Frame.HasShadowProperty, true);
		        operacaoCaixa.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
		        operacaoCaixa.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        // Zero padding here, together with zero horizontal padding on stackLayout4, keeps
		        // the color bar flush with the card's inner left edge.
		        operacaoCaixa.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        operacaoCaixa.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        __StaticResourceExtension1.Key = "CorBranca";
		        // The white card color is looked up from operacaoCaixa outward, so the chain is
		        // one longer than the one above: operacaoCaixa, stackLayout, viewCell, page.
		        var corCartao = __StaticResourceExtension1.ProvideValue(CreateServiceProvider(new object[] {
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, VisualElement.BackgroundColorProperty, nameScope, 220, 45));
		        // Cast straight to Color, so CorBranca must be stored as a Color wherever the
		        // lookup finds it first.
		        operacaoCaixa.BackgroundColor = (Color)corCartao;
		        stackLayout4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        stackLayout4.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
		        // Body padding is 10 on top and 30 at the bottom, with no side padding, because
		        // the rows add their own 24 on each side.
		        stackLayout4.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0.0, 10.0, 0.0, 30.0));
		        stackLayout4.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
		        stackLayout2.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
		        stackLayout2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        stackLayout2.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        barraCor.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
		        barraCor.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        // A fixed 8-wide, 60-tall bar, centered vertically against the text column beside
		        // it.
		        barraCor.SetValue(VisualElement.WidthRequestProperty, 8.0);
		        barraCor.SetValue(VisualElement.HeightRequestProperty, 60.0);
		        // The path is relative to the list item: its Titulo.CorTitulo colors the bar. The
		        // same path also colors the title, subtitle, year and all three value labels, so
		        // that one property sets the whole card's accent, while the captions use CorPreta.
		        bindingExtension1.Path = "Titulo.CorTitulo";
		        // BindingExtension builds the Binding from its own Path and Converter, which is
		        // why null is passed instead of a service provider for every binding in this
		        // method.
		        var bindingBase = ((IMarkupExtension<BindingBase>)bindingExtension1).ProvideValue(null);
		        barraCor.SetBinding(VisualElement.BackgroundColorProperty, bindingBase);
		        stackLayout2.Children.Add(barraCor);
		        stackLayout3.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        stackLayout3.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
		        // A left margin of 16 separates the text column from the color bar.
		        stackLayout3.SetValue(View.MarginProperty, new Thickness(16.0, 0.0, 0.0, 0.0));
		        bindingExtension2.Path = "Titulo.NomeTituloFormatado";
		        var bindingBase1 = ((IMarkupExtension<BindingBase>)bindingExtension2).ProvideValue(null);
		        tituloLabel.SetBinding(Label.TextProperty, bindingBase1);
		        var __tituloLabel = tituloLabel;
		        // The size goes through FontSizeConverter as text, and "20" converts to 20.0. Its
		        // provider chain has seven elements, from the label out to viewCell, plus the
		        // page, for eight entries.
		        BindableProperty __tituloLabelBindableProperty2 = Label.FontSizeProperty; var __tituloLabelFontSizeConverter = new FontSizeConverter(); string __tituloLabelValue = "20"; var __tituloLabelXamlServiceProvider = CreateServiceProvider(new object[] {
		                __tituloLabel,
		                stackLayout3,
		                stackLayout2,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 235, 53); __tituloLabel.SetValue(__tituloLabelBindableProperty2, ((IExtendedTypeConverter)__tituloLabelFontSizeConverter).ConvertFromInvariantString(__tituloLabelValue, __tituloLabelXamlServiceProvider));
		        tituloLabel.SetValue(Label.FontFamilyProperty, "SourceSansRegular");
		        // Uppercasing affects only how the title is displayed; the bound text itself is
		        // unchanged.
		        tituloLabel.SetValue(Label.TextTransformProperty, TextTransform.Uppercase);
		        tituloLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        tituloLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        // TextAlignmentConverter turns the text "Start" into TextAlignment.Start, as in
		        // every other alignment set on this card.
		        tituloLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        bindingExtension3.Path = "Titulo.CorTitulo";
		        var bindingBase2 = ((IMarkupExtension<BindingBase>)bindingExtension3).ProvideValue(null);
		        tituloLabel.SetBinding(Label.TextColorProperty, bindingBase2);
		        stackLayout3.Children.Add(tituloLabel);
		        // The subtitle text comes from Titulo.LegendaNomeTitulo. The same path drives its
		        // visibility through a second binding below.
		        bindingExtension5.Path = "Titulo.LegendaNomeTitulo";
		        var bindingBase3 = ((IMarkupExtension<BindingBase>)bindingExtension5).ProvideValue(null);
		        labelSubTitulo.SetBinding(Label.TextProperty, bindingBase3);
		        __StaticResourceExtension6.Key = "StringPreenchidaParaBoolConverter";
		        // Looks up the converter for the subtitle's visibility binding. The lookup target
		        // is the Converter property of bindingExtension6, so that extension heads the
		        // chain, ahead of the label and its ancestors.
		        var conversorLegenda = __StaticResourceExtension6.ProvideValue(CreateServiceProvider(new object[] {
		                bindingExtension6,
		                labelSubTitulo,
		                stackLayout3,
		                stackLayout2,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, typeof(BindingExtension).GetRuntimeProperty("Converter"), nameScope, 244, 36));
		        // The converter is assigned before ProvideValue below, because the Binding is
		        // built from the extension's state at that moment and a later assignment would not
		        // reach it.
		        bindingExtension6.Converter = (IValueConverter)conversorLegenda;
		        bindingExtension6.Path = "Titulo.LegendaNomeTitulo";
		        var bindingBase4 = ((IMarkupExtension<BindingBase>)bindingExtension6).ProvideValue(null);
		        // Visibility follows LegendaNomeTitulo as mapped by the converter resource, so the
		        // subtitle shows or hides along with that text.
		        labelSubTitulo.SetBinding(VisualElement.IsVisibleProperty, bindingBase4);
		        var _labelSubTitulo = labelSubTitulo;
		        // Subtitle size "18" goes through the same text conversion as the title, with a
		        // chain of eight entries.
		        BindableProperty _labelSubTituloBindableProperty3 = Label.FontSizeProperty; var _labelSubTituloFontSizeConverter = new FontSizeConverter(); string _labelSubTituloValue = "18"; var _labelSubTituloXamlServiceProvider = CreateServiceProvider(new object[] {
		                _labelSubTitulo,
		                stackLayout3,
		                stackLayout2,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 245, 56); _labelSubTitulo.SetValue(_labelSubTituloBindableProperty3, ((IExtendedTypeConverter)_labelSubTituloFontSizeConverter).ConvertFromInvariantString(_labelSubTituloValue, _labelSubTituloXamlServiceProvider));
		        labelSubTitulo.SetValue(Label.FontFamilyProperty, "SourceSansSemiBold");
		        labelSubTitulo.SetValue(Label.TextTransformProperty, TextTransform.Uppercase);
		        labelSubTitulo.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        labelSubTitulo.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        bindingExtension7.Path = "Titulo.CorTitulo";
		        var bindingBase5 = ((IMarkupExtension<BindingBase>)bindingExtension7).ProvideValue(null);
		        labelSubTitulo.SetBinding(Label.TextColorProperty, bindingBase5);
		        stackLayout3.Children.Add(labelSubTitulo);
		        // The year text comes from Titulo.AnoTitulo.
		        bindingExtension9.Path = "Titulo.AnoTitulo";
		        var bindingBase6 = ((IMarkupExtension<BindingBase>)bindingExtension9).ProvideValue(null);
		        labelAno.SetBinding(Label.TextProperty, bindingBase6);
		        var _labelAno = labelAno;
		        // At 28, the year uses the largest size on the card.
		        BindableProperty _labelAnoBindableProperty4 = Label.FontSizeProperty; var _labelAnoFontSizeConverter = new FontSizeConverter(); string _labelAnoValue = "28"; var _labelAnoXamlServiceProvider = CreateServiceProvider(new object[] {
		                _labelAno,
		                stackLayout3,
		                stackLayout2,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 253, 53); _labelAno.SetValue(_labelAnoBindableProperty4, ((IExtendedTypeConverter)_labelAnoFontSizeConverter).ConvertFromInvariantString(_labelAnoValue, _labelAnoXamlServiceProvider));
		        labelAno.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
		        labelAno.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        labelAno.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        labelAno.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
		        labelAno.SetValue(Label.FontFamilyProperty, "SourceSansBold");
		        bindingExtension10.Path = "Titulo.CorTitulo";
		        var bindingBase7 = ((IMarkupExtension<BindingBase>)bindingExtension10).ProvideValue(null);
		        labelAno.SetBinding(Label.TextColorProperty, bindingBase7);
		        stackLayout3.Children.Add(labelAno);
		        // The text column goes into the horizontal row after barraCor, which places it to
		        // the right of the bar.
		        stackLayout2.Children.Add(stackLayout3);
		        stackLayout4.Children.Add(stackLayout2);
		        // Each caption/value row has 24 padding on both sides and 20 on top. The caption
		        // sits at the start, while the value, with EndAndExpand, is pushed to the right
		        // edge of the row.
		        stackLayout9.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(24.0, 20.0, 24.0, 0.0));
		        stackLayout9.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
		        stackLayout9.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        rotuloRentabilidade.SetValue(Label.TextProperty, "Rentabilidade");
		        // The fixed caption is limited to a single line.
		        rotuloRentabilidade.SetValue(Label.MaxLinesProperty, 1);
		        // Fonte16 is cast to double, so that resource must be stored as a double. The
		        // card's row sizes come from this resource, while the header rows above use fixed
		        // sizes.
		        labelStringResourceExtension2.Key = "Fonte16";
		        var labelValorConteudoFontSizeProvideValue = labelStringResourceExtension2.ProvideValue(CreateServiceProvider(new object[] {
		                rotuloRentabilidade,
		                stackLayout9,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 268, 53)); rotuloRentabilidade.FontSize = (double)labelValorConteudoFontSizeProvideValue;
		        rotuloRentabilidade.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        rotuloRentabilidade.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        rotuloRentabilidade.SetValue(Label.FontFamilyProperty, "SourceSansRegular");
		        rotuloRentabilidade.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        rotuloRentabilidade.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        rotuloRentabilidade.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        __StaticResourceExtension30.Key = "CorPreta";
		        // Captions take their color from CorPreta, which must be a Color. Only the values
		        // follow the bond's accent color.
		        var labelValorConteudoTextColorProvideValue = __StaticResourceExtension30.ProvideValue(CreateServiceProvider(new object[] {
		                rotuloRentabilidade,
		                stackLayout9,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.TextColorProperty, nameScope, 275, 53)); rotuloRentabilidade.TextColor = (Color)labelValorConteudoTextColorProvideValue;
		        rotuloRentabilidade.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        stackLayout9.Children.Add(rotuloRentabilidade);
		        // Bound at the item's top level rather than under Titulo, so the item itself must
		        // expose TextoTaxaFormatada.
		        __BindingExtension41.Path = "TextoTaxaFormatada";
		        var bindingBase8 = ((IMarkupExtension<BindingBase>)__BindingExtension41).ProvideValue(null);
		        valorRentabilidade.SetBinding(Label.TextProperty, bindingBase8);
		        __StaticResourceExtension42.Key = "Fonte16";
		        var labelValorValorFontSizeProvideValue = __StaticResourceExtension42.ProvideValue(CreateServiceProvider(new object[] {
		                valorRentabilidade,
		                stackLayout9,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 278, 57)); valorRentabilidade.FontSize = (double)labelValorValorFontSizeProvideValue;
		        valorRentabilidade.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        valorRentabilidade.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        valorRentabilidade.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        valorRentabilidade.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        // EndAndExpand lets the value take the remaining row width and sit at the far
		        // right, opposite its caption.
		        valorRentabilidade.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
		        valorRentabilidade.SetValue(Label.FontFamilyProperty, "SourceSansBold");
		        valorRentabilidade.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        bindingExtension14.Path = "Titulo.CorTitulo";
		        var bindingBase9 = ((IMarkupExtension<BindingBase>)bindingExtension14).ProvideValue(null);
		        valorRentabilidade.SetBinding(Label.TextColorProperty, bindingBase9);
		        stackLayout9.Children.Add(valorRentabilidade);
		        // The Rentabilidade row goes directly under the header row.
		        stackLayout4.Children.Add(stackLayout9);
		        // The Valor row repeats the Rentabilidade layout: same padding, orientation and
		        // caption/value split.
		        stackLayout12.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(24.0, 20.0, 24.0, 0.0));
		        stackLayout12.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
		        stackLayout12.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        label.SetValue(Label.TextProperty, "Valor");
		        __StaticResourceExtension44.Key = "Fonte16";
		        var labelFontSizeProvideValue = __StaticResourceExtension44.ProvideValue(CreateServiceProvider(new object[] {
		                label,
		                stackLayout12,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 292, 53)); label.FontSize = (double)labelFontSizeProvideValue;
		        label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        label.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        label.SetValue(Label.FontFamilyProperty, "SourceSansRegular");
		        label.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        __StaticResourceExtension45.Key = "CorPreta";
		        var labelTextColorProvideValue = __StaticResourceExtension45.ProvideValue(CreateServiceProvider(new object[] {
		                label,
		                stackLayout12,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.TextColorProperty, nameScope, 299, 53)); label.TextColor = (Color)labelTextColorProvideValue;
		        label.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        stackLayout12.Children.Add(label);
		        // Like the rate, ValorBrutoFormatado is read directly from the item, not from
		        // Titulo.
		        __BindingExtension46.Path = "ValorBrutoFormatado";
		        var bindingBase10 = ((IMarkupExtension<BindingBase>)__BindingExtension46).ProvideValue(null);
		        label2.SetBinding(Label.TextProperty, bindingBase10);
		        __StaticResourceExtension47.Key = "Fonte16";
		        var label2FontSizeProvideValue = __StaticResourceExtension47.ProvideValue(CreateServiceProvider(new object[] {
		                label2,
		                stackLayout12,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 303, 53)); label2.FontSize = (double)label2FontSizeProvideValue;
		        label2.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        label2.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label2.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        label2.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
		        label2.SetValue(Label.FontFamilyProperty, "SourceSansBold");
		        label2.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        bindingExtension19.Path = "Titulo.CorTitulo";
		        var bindingBase11 = ((IMarkupExtension<BindingBase>)bindingExtension19).ProvideValue(null);
		        label2.SetBinding(Label.TextColorProperty, bindingBase11);
		        stackLayout12.Children.Add(label2);
		        stackLayout4.Children.Add(stackLayout12);
		        // The Quantidade row, the last one, uses the same layout as the two rows above it.
		        stackLayout15.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(24.0, 20.0, 24.0, 0.0));
		        stackLayout15.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
		        stackLayout15.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
		        label3.SetValue(Label.TextProperty, "Quantidade");
		        __StaticResourceExtension49.Key = "Fonte16";
		        var label3FontSizeProvideValue = __StaticResourceExtension49.ProvideValue(CreateServiceProvider(new object[] {
		                label3,
		                stackLayout15,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 317, 53)); label3.FontSize = (double)label3FontSizeProvideValue;
		        label3.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		        label3.SetValue(Label.FontFamilyProperty, "SourceSansRegular");
		        label3.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        label3.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label3.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label3.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        __StaticResourceExtension50.Key = "CorPreta";
		        var label3TextColorProvideValue = __StaticResourceExtension50.ProvideValue(CreateServiceProvider(new object[] {
		                label3,
		                stackLayout15,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.TextColorProperty, nameScope, 324, 53)); label3.TextColor = (Color)label3TextColorProvideValue;
		        label3.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        stackLayout15.Children.Add(label3);
		        // QuantidadeFormatada is also a top-level item property.
		        __BindingExtension51.Path = "QuantidadeFormatada";
		        var bindingBase12 = ((IMarkupExtension<BindingBase>)__BindingExtension51).ProvideValue(null);
		        label4.SetBinding(Label.TextProperty, bindingBase12);
		        __StaticResourceExtension52.Key = "Fonte16";
		        var label4FontSizeProvideValue = __StaticResourceExtension52.ProvideValue(CreateServiceProvider(new object[] {
		                label4,
		                stackLayout15,
		                stackLayout4,
		                operacaoCaixa,
		                stackLayout,
		                viewCell,
		            }, Label.FontSizeProperty, nameScope, 328, 53)); label4.FontSize = (double)label4FontSizeProvideValue;
		        label4.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
		        label4.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label4.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
		        label4.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));
		        label4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
		        label4.SetValue(Label.FontFamilyProperty, "SourceSansBold");
		        label4.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
		        bindingExtension22.Path = "Titulo.CorTitulo";
		        var bindingBase13 = ((IMarkupExtension<BindingBase>)bindingExtension22).ProvideValue(null);
		        label4.SetBinding(Label.TextColorProperty, bindingBase13);
		        stackLayout15.Children.Add(label4);
		        stackLayout4.Children.Add(stackLayout15);
		        // The Frame's single child is set through ContentView.ContentProperty, which works
		        // because Frame is a ContentView.
		        operacaoCaixa.SetValue(ContentView.ContentProperty, stackLayout4);
		        stackLayout.Children.Add(operacaoCaixa);
		        // The cell's View is assigned only after the whole tree is assembled, so the cell
		        // is returned complete.
		        viewCell.View = stackLayout;
		        return viewCell;
		    }

		    /// <summary>
		    /// Builds the context passed to each resource lookup and converter. The target's
		    /// element chain is copied first and parentValues after it, so lookups search from the
		    /// target outward and end at the page. The same SimpleValueTargetProvider answers both
		    /// IProvideValueTarget and IReferenceProvider, and the remaining services resolve
		    /// prefixes to types and report a source location.
		    /// </summary>
		    Xamarin.Forms.Xaml.Internals.XamlServiceProvider CreateServiceProvider (object[] targetProperties, object targetProperty, Xamarin.Forms.Internals.INameScope nameScope, int lineNumber, int linePosition)
		    {
		        // parentValues starts as an empty array rather than null, so this sum still works
		        // if no page was supplied. Example: a chain of six plus one page gives seven
		        // slots.
		        var objectAndParents = new object[targetProperties.Length + parentValues.Length];
		        Array.Copy(targetProperties, 0, objectAndParents, 0, targetProperties.Length);
		        Array.Copy(parentValues, 0, objectAndParents, targetProperties.Length, parentValues.Length);
		        // targetProperty tells the lookup which property receives the value, either a
		        // BindableProperty such as BackgroundColorProperty or, for the converter, the
		        // Converter PropertyInfo.
		        var valueTargetProvider = new Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(objectAndParents, targetProperty, nameScope);
		        var serviceProvider = new Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
		        serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
		        serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
		        // Five prefixes are registered: the default Forms namespace plus x, prism,
		        // customrenderers and svg.
		        var namespaceResolver = new Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
		        namespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
		        namespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
		        namespaceResolver.Add("prism", "clr-namespace:Prism.Mvvm;assembly=Prism.Forms");
		        namespaceResolver.Add("customrenderers", "clr-namespace:PelviRen.CustomRenderers");
		        namespaceResolver.Add("svg", "clr-namespace:Xamarin.Forms.Svg;assembly=SvgImageSource");
		        // The type resolver uses this class's assembly to resolve CLR namespaces that name
		        // no assembly, such as the customrenderers prefix.
		        serviceProvider.Add(typeof(IXamlTypeResolver), new Xamarin.Forms.Xaml.Internals.XamlTypeResolver(namespaceResolver, typeof(TituloItemTemplate).GetTypeInfo().Assembly));
		        // Reports the source location passed in by the caller, for use in errors raised
		        // while the value is provided.
		        serviceProvider.Add(typeof(IXmlLineInfoProvider), new Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new Xamarin.Forms.Xaml.XmlLineInfo(lineNumber, linePosition)));
		        return serviceProvider;
		    }
		}
    }
}
