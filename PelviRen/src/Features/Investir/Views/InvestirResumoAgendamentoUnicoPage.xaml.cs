/*
 * Builds, in code, a Xamarin.Forms page that summarises a one-time investment schedule before the
 * user confirms it. Prism's ViewModelLocator sets the page's BindingContext, so every binding here
 * resolves against that view model. The page shows a list bound to ListaTitulosResumo under a
 * header with the institution name, then a footer with TotalAgendado and a Confirmar button bound
 * to ConfirmarCommand. IsBusy shows a white overlay with a spinner and disables the button. Each
 * list row is built by CriarCelulaResumoAgendamento from the CriarRotulo, CriarValor and
 * CriarLinha helpers, which look up resources through ObterRecurso.
 */
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirResumoAgendamentoUnicoPage : ContentPage
    {
        private InvestirResumoAgendamentoUnicoPage TelaResumoAgendamentoUnicoPage;
        private StackLayout stkPrincipal;
        private ListView rptTitulosCarrinho;
        private Frame frmTotalLiquido;
        private Label lblValorTotal;
        private Button btnConfirmarInvestimento;
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        /// <summary>
        /// The whole visual tree is created here before the page appears, so the bindings exist
        /// when the view model is attached.
        /// </summary>
        public InvestirResumoAgendamentoUnicoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources are read with the dictionary indexer, so a missing key throws. Keys cast
        /// through OnPlatform&lt;T&gt; must hold that wrapper type, not a plain value.
        /// </summary>
        private void InitializeComponent()
        {
            var recursos = Application.Current.Resources;

            TelaResumoAgendamentoUnicoPage = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            Title = "Resumo do Agendamento";
            BackgroundColor = (Color)(OnPlatform<Color>)recursos["CorCinzaClaro"];
            NavigationPage.SetBackButtonTitle(this, "");

            var gridPrincipal = new Grid();

            stkPrincipal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)(OnPlatform<Color>)recursos["CorCinzaClaro"]
            };
            Grid.SetRow(stkPrincipal, 0);

            rptTitulosCarrinho = new ListView
            {
                AutomationId = "rptTitulosCarrinho",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = (Color)(OnPlatform<Color>)recursos["CorCinzaClaro"]
            };
            rptTitulosCarrinho.SetBinding(ListView.ItemsSourceProperty, new Binding("ListaTitulosResumo"));

            var lblTituloInstituicao = new Label
            {
                Text = "Instituição financeira",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)recursos["CorAzulMarinhoForte"]
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloInstituicao, true);

            var lblInstituicaoNome = new Label
            {
                BackgroundColor = (Color)recursos["CorCinzaClaroTransparente"],
                TextColor = (Color)recursos["CorPreta"],
                FontFamily = "SourceSansRegular",
                FontSize = 18,
                HeightRequest = 58d,
                Margin = new Thickness(0d, 20d, 0d, 30d),
                Padding = new Thickness(20d, 0d, 0d, 0d),
                VerticalTextAlignment = TextAlignment.Center
            };
            lblInstituicaoNome.SetBinding(Label.TextProperty, new Binding("InstituicaoFinanceiraNome"));
            AutomationProperties.SetIsInAccessibleTree(lblInstituicaoNome, true);

            var lblTitulos = new Label
            {
                Text = "Título(s)",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)recursos["CorAzulMarinhoForte"]
            };
            AutomationProperties.SetIsInAccessibleTree(lblTitulos, true);

            var stkCabecalhoConteudo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30d, 30d, 30d, 20d)
            };
            stkCabecalhoConteudo.Children.Add(lblTituloInstituicao);
            stkCabecalhoConteudo.Children.Add(lblInstituicaoNome);
            stkCabecalhoConteudo.Children.Add(lblTitulos);

            var stkCabecalho = new StackLayout();
            stkCabecalho.Children.Add(stkCabecalhoConteudo);
            rptTitulosCarrinho.Header = stkCabecalho;

            rptTitulosCarrinho.ItemTemplate = new DataTemplate(CriarCelulaResumoAgendamento);

            stkPrincipal.Children.Add(rptTitulosCarrinho);

            frmTotalLiquido = new Frame
            {
                AutomationId = "frmTotalLiquido",
                CornerRadius = 0f,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(30d, 20d, 30d, 30d),
                Margin = new Thickness(0d),
                BackgroundColor = (Color)recursos["CorFundoBottomNav"]
            };

            var stkTotal = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 0d)
            };

            var lblRotuloValorTotal = new Label
            {
                Text = "Valor total",
                TextColor = (Color)recursos["CorBranca"],
                FontSize = (double)(OnPlatform<double>)recursos["Fonte18"],
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            stkTotal.Children.Add(lblRotuloValorTotal);

            lblValorTotal = new Label
            {
                AutomationId = "lblValorTotal",
                TextColor = (Color)recursos["CorBranca"],
                FontSize = (double)(OnPlatform<double>)recursos["Fonte18"],
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblValorTotal.SetBinding(Label.TextProperty, new Binding("TotalAgendado"));
            stkTotal.Children.Add(lblValorTotal);

            var stkRodape = new StackLayout();
            stkRodape.Children.Add(stkTotal);

            btnConfirmarInvestimento = new Button
            {
                Text = "Confirmar",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold"
            };
            btnConfirmarInvestimento.SetValue(Button.BorderRadiusProperty, 0);
            btnConfirmarInvestimento.BorderWidth = 1d;
            btnConfirmarInvestimento.CornerRadius = 23;
            btnConfirmarInvestimento.AutomationId = "btnConfirmarInvestimento";
            btnConfirmarInvestimento.Margin = new Thickness(0d, 0d, 0d, 0d);
            btnConfirmarInvestimento.Opacity = 100d;
            btnConfirmarInvestimento.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("IsBusy", converter: (IValueConverter)recursos["BooleanInvertConverter"]));
            btnConfirmarInvestimento.BackgroundColor = (Color)recursos["CorBranca"];
            btnConfirmarInvestimento.TextColor = (Color)recursos["CorVerdeSelecionado"];
            btnConfirmarInvestimento.BorderColor = (Color)recursos["CorBotaoVerde"];
            btnConfirmarInvestimento.SetBinding(Button.CommandProperty, new Binding("ConfirmarCommand"));
            btnConfirmarInvestimento.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkRodape.Children.Add(btnConfirmarInvestimento);

            frmTotalLiquido.Content = stkRodape;
            stkPrincipal.Children.Add(frmTotalLiquido);
            gridPrincipal.Children.Add(stkPrincipal);

            vwIndicadorAtividade = new ContentView
            {
                BackgroundColor = (Color)recursos["CorBranca"],
                Padding = new Thickness(10d, 0d)
            };
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);

            actIndicadorAtividade = new ActivityIndicator
            {
                Color = (Color)(OnPlatform<Color>)recursos["CorAzulMarinho"],
                WidthRequest = 50d,
                HeightRequest = 50d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            actIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            vwIndicadorAtividade.Content = actIndicadorAtividade;
            gridPrincipal.Children.Add(vwIndicadorAtividade);

            Content = gridPrincipal;
        }

		/// <summary>
		/// DataTemplate factory, called once for each cell the ListView creates. Unless a binding
		/// overrides its context, each binding path resolves against that row's item from
		/// ListaTitulosResumo.
		/// </summary>
		private ViewCell CriarCelulaResumoAgendamento()
		{
			var faixaCor = new BoxView
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				WidthRequest = 8d,
				HeightRequest = 60d
			};
			// The item's CorTitulo colours the side strip and, further down, every text in the
			// card, so one property themes the whole row.
			faixaCor.SetBinding(VisualElement.BackgroundColorProperty, "CorTitulo");

			var nomeTitulo = new Label
			{
				FontSize = 20d,
				FontFamily = "SourceSansRegular",
				TextTransform = TextTransform.Uppercase,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start
			};
			nomeTitulo.SetBinding(Label.TextProperty, "NomeTituloFormatado");
			AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);
			nomeTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

			var legendaTitulo = new Label();
			legendaTitulo.SetBinding(Label.TextProperty, "LegendaNomeTitulo");
			// The subtitle line is hidden when StringPreenchidaParaBoolConverter maps
			// LegendaNomeTitulo to false, so rows without a subtitle take no space for it.
			legendaTitulo.SetBinding(VisualElement.IsVisibleProperty, new Binding("LegendaNomeTitulo",
				converter: (IValueConverter)ObterRecurso("StringPreenchidaParaBoolConverter")));
			legendaTitulo.FontSize = 18d;
			legendaTitulo.FontFamily = "SourceSansSemiBold";
			legendaTitulo.TextTransform = TextTransform.Uppercase;
			legendaTitulo.HorizontalOptions = LayoutOptions.Start;
			legendaTitulo.HorizontalTextAlignment = TextAlignment.Start;
			legendaTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

			var anoTitulo = new Label
			{
				FontSize = 28d,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				FontFamily = "SourceSansBold"
			};
			anoTitulo.SetBinding(Label.TextProperty, "AnoTitulo");
			AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);
			anoTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

			var textosTitulo = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness(16d, 0d, 0d, 0d)
			};
			textosTitulo.Children.Add(nomeTitulo);
			textosTitulo.Children.Add(legendaTitulo);
			textosTitulo.Children.Add(anoTitulo);

			var cabecalho = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0d)
			};
			cabecalho.Children.Add(faixaCor);
			cabecalho.Children.Add(textosTitulo);

			var rotuloQuantidade = CriarRotulo("Quantidade");
			var valorQuantidade = CriarValor();
			valorQuantidade.SetBinding(Label.TextProperty, "QtdDoTituloAInvestir");
			valorQuantidade.SetBinding(Label.TextColorProperty, "CorTitulo");

			var rotuloData = CriarRotulo("Data do 1º agendamento ");
			rotuloData.MaxLines = 1;
			var valorData = CriarValor();
			valorData.SetBinding(Label.TextProperty, "Data");
			// This label's BindingContext is rebound to the page's BindingContext. Its Data and
			// CorTitulo paths therefore read the page view model rather than the row item, and
			// every row shows the same value.
			valorData.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
			valorData.SetBinding(Label.TextColorProperty, "CorTitulo");

			var rotuloTipo = CriarRotulo("Tipo do agendamento ");
			rotuloTipo.MaxLines = 1;
			var valorTipo = CriarValor();
			// Fixed text, because this page only summarises single (non-recurring) schedules.
			valorTipo.Text = "Único";
			valorTipo.SetBinding(Label.TextColorProperty, "CorTitulo");

			var conteudo = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d, 10d, 0d, 30d),
				Orientation = StackOrientation.Vertical
			};
			conteudo.Children.Add(cabecalho);
			conteudo.Children.Add(CriarLinha(rotuloQuantidade, valorQuantidade));
			conteudo.Children.Add(CriarLinha(rotuloData, valorData));
			conteudo.Children.Add(CriarLinha(rotuloTipo, valorTipo));

			var cartao = new Frame
			{
				CornerRadius = 8f,
				HasShadow = true,
				IsClippedToBounds = true,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0d),
				Margin = new Thickness(0d),
				BackgroundColor = (Color)ObterRecurso("CorBranca"),
				Content = conteudo
			};

			var raiz = new StackLayout
			{
				Padding = new Thickness(30d, 0d, 30d, 30d)
			};
			raiz.Children.Add(cartao);

			// The outer StackLayout's 30-unit side and bottom padding spaces the cards apart
			// inside the list.
			return new ViewCell { View = raiz };
		}

		private Label CriarRotulo(string texto)
		{
			var rotulo = new Label
			{
				Text = texto,
				FontSize = (double)(OnPlatform<double>)ObterRecurso("Fonte16"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				FontFamily = "SourceSansRegular",
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.Start,
				TextColor = (Color)ObterRecurso("CorPreta"),
				Margin = new Thickness(0d)
			};
			AutomationProperties.SetIsInAccessibleTree(rotulo, true);
			return rotulo;
		}

		private Label CriarValor()
		{
			// EndAndExpand pushes the value to the right end of its row, opposite the label from
			// CriarRotulo.
			var valor = new Label
			{
				FontSize = (double)(OnPlatform<double>)ObterRecurso("Fonte16"),
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				FontFamily = "SourceSansBold",
				Margin = new Thickness(0d)
			};
			AutomationProperties.SetIsInAccessibleTree(valor, true);
			return valor;
		}

		/// <summary>
		/// Static because it only arranges the two views it receives. Its 24-unit side padding
		/// insets each row from the card edge.
		/// </summary>
		private static StackLayout CriarLinha(View rotulo, View valor)
		{
			var linha = new StackLayout
			{
				Padding = new Thickness(24d, 20d, 24d, 0d),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			linha.Children.Add(rotulo);
			linha.Children.Add(valor);
			return linha;
		}

		/// <summary>
		/// Returns the page-level resource when one exists, otherwise the application-level one.
		/// When neither has the key, it returns null, and unboxing null to Color or double at the
		/// call sites throws.
		/// </summary>
		private object ObterRecurso(string chave)
		{
			if (Resources != null && Resources.TryGetValue(chave, out var valor))
				return valor;
			Application.Current.Resources.TryGetValue(chave, out valor);
			return valor;
		}
    }
}
