using Xamarin.Forms;

namespace PelviRen.Features.RendaMais.Views
{
    public partial class RendaMaisResumoAgendamentoMensalPage : ContentPage
    {
        private RendaMaisResumoAgendamentoMensalPage TelaRendaMaisResumoAgendamentoMensalPage;
        private StackLayout stkPrincipal;
        private ListView rptTitulosCarrinho;
        private Frame frmTotalLiquido;
        private Label lblValorTotal;
        private Button btnConfirmarInvestimento;
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        public RendaMaisResumoAgendamentoMensalPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the resource key is absent or its value is not of type T.
        /// </summary>
        private static T Recurso<T>(string chave)
        {
            return (T)Application.Current.Resources[chave];
        }

        /// <summary>
        /// Children added later draw on top, so the busy overlay covers the page and blocks touches
        /// while IsBusy is true; both share row 0 of the grid.
        /// </summary>
        private void InitializeComponent()
        {
            TelaRendaMaisResumoAgendamentoMensalPage = this;
            Title = "Resumo Agendamentos Mensais";
            BackgroundColor = Recurso<Color>("CorCinzaClaro");
            NavigationPage.SetBackButtonTitle(this, "");

            stkPrincipal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Recurso<Color>("CorCinzaClaro")
            };
            Grid.SetRow(stkPrincipal, 0);

            var stkCabecalho = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30, 30, 30, 20)
            };

            var lblInstituicaoTitulo = new Label
            {
                Text = "Instituição financeira",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = Recurso<Color>("CorAzulMarinhoForte")
            };
            stkCabecalho.Children.Add(lblInstituicaoTitulo);

            var lblInstituicaoNome = new Label
            {
                BackgroundColor = Recurso<Color>("CorCinzaClaroTransparente"),
                TextColor = Recurso<Color>("CorPreta"),
                FontFamily = "SourceSansRegular",
                FontSize = 18,
                HeightRequest = 58,
                Margin = new Thickness(0, 20, 0, 30),
                Padding = new Thickness(20, 0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            lblInstituicaoNome.SetBinding(Label.TextProperty, "InstituicaoFinanceiraNome");
            AutomationProperties.SetIsInAccessibleTree(lblInstituicaoNome, true);
            stkCabecalho.Children.Add(lblInstituicaoNome);

            var lblTitulos = new Label
            {
                Text = "Título(s)",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = Recurso<Color>("CorAzulMarinhoForte")
            };
            AutomationProperties.SetIsInAccessibleTree(lblTitulos, true);
            stkCabecalho.Children.Add(lblTitulos);

            var stkCabecalhoLista = new StackLayout();
            stkCabecalhoLista.Children.Add(stkCabecalho);

            rptTitulosCarrinho = new ListView
            {
                AutomationId = "rptTitulosCarrinho",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Recurso<Color>("CorCinzaClaro"),
                Header = stkCabecalhoLista,
                ItemTemplate = new DataTemplate(CriarTemplateTitulo)
            };
            rptTitulosCarrinho.SetBinding(ListView.ItemsSourceProperty, "ListaTitulosResumo");
            stkPrincipal.Children.Add(rptTitulosCarrinho);

            frmTotalLiquido = new Frame
            {
                AutomationId = "frmTotalLiquido",
                CornerRadius = 0,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(30, 20, 30, 30),
                Margin = new Thickness(0),
                BackgroundColor = Recurso<Color>("CorFundoBottomNav")
            };

            var stkTotal = new StackLayout();

            var stkValorTotal = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0)
            };

            var lblValorTotalTitulo = new Label
            {
                Text = "Valor total",
                TextColor = Recurso<Color>("CorBranca"),
                FontSize = Recurso<double>("Fonte18"),
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetIsInAccessibleTree(lblValorTotalTitulo, true);
            stkValorTotal.Children.Add(lblValorTotalTitulo);

            lblValorTotal = new Label
            {
                AutomationId = "lblValorTotal",
                TextColor = Recurso<Color>("CorBranca"),
                FontSize = Recurso<double>("Fonte18"),
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblValorTotal.SetBinding(Label.TextProperty, "TotalAgendadoMensal");
            AutomationProperties.SetIsInAccessibleTree(lblValorTotal, true);
            stkValorTotal.Children.Add(lblValorTotal);

            stkTotal.Children.Add(stkValorTotal);

            btnConfirmarInvestimento = new Button
            {
                Text = "Confirmar",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold"
            };
            btnConfirmarInvestimento.SetValue(Button.BorderRadiusProperty, 0);
            btnConfirmarInvestimento.BorderWidth = 1;
            btnConfirmarInvestimento.CornerRadius = 23;
            btnConfirmarInvestimento.AutomationId = "btnConfirmarInvestimento";
            AutomationProperties.SetIsInAccessibleTree(btnConfirmarInvestimento, true);
            btnConfirmarInvestimento.Margin = new Thickness(0, 0, 0, 0);
            btnConfirmarInvestimento.Opacity = 100;
            btnConfirmarInvestimento.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("IsBusy", converter: Recurso<IValueConverter>("BooleanInvertConverter")));
            btnConfirmarInvestimento.BackgroundColor = Recurso<Color>("CorBranca");
            btnConfirmarInvestimento.TextColor = Recurso<Color>("CorVerdeSelecionado");
            btnConfirmarInvestimento.BorderColor = Recurso<Color>("CorBotaoVerde");
            btnConfirmarInvestimento.SetBinding(Button.CommandProperty, "ConfirmarCommand");
            btnConfirmarInvestimento.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkTotal.Children.Add(btnConfirmarInvestimento);

            frmTotalLiquido.Content = stkTotal;
            stkPrincipal.Children.Add(frmTotalLiquido);

            vwIndicadorAtividade = new ContentView();
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = Recurso<Color>("CorBranca");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade = new ActivityIndicator
            {
                Color = Recurso<Color>("CorAzulMarinho"),
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            var grdConteudo = new Grid();
            grdConteudo.Children.Add(stkPrincipal);
            grdConteudo.Children.Add(vwIndicadorAtividade);

            Content = grdConteudo;
        }
    }
}
