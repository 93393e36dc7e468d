using Prism.Mvvm;
using Prism.Navigation;
using PelviRen.Features.Investir.Models.Response;
using PelviRen.Features.Investir.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirResumoAgendamentoUnicoPage : ContentPage
    {
        public InvestirResumoAgendamentoUnicoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; the confirm button and the overlay both bind to IsBusy, so the
        /// button is disabled while the overlay covers the grid.
        /// </summary>
        private void InitializeComponent()
        {
            var recursos = Application.Current.Resources;

            TelaResumoAgendamentoUnicoPage = this;
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            Title = "Resumo do Agendamento";
            BackgroundColor = (Color)recursos["CorCinzaClaro"];
            NavigationPage.SetBackButtonTitle(this, "");

            var gridPrincipal = new Grid();

            stkPrincipal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)recursos["CorCinzaClaro"]
            };
            Grid.SetRow(stkPrincipal, 0);

            rptTitulosCarrinho = new ListView
            {
                AutomationId = "rptTitulosCarrinho",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = (Color)recursos["CorCinzaClaro"]
            };
            rptTitulosCarrinho.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("ListaTitulosResumo"));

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

            var templateTitulo = new TemplateTituloCarrinho { root = this };
            rptTitulosCarrinho.ItemTemplate = new DataTemplate(templateTitulo.LoadDataTemplate);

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
                FontSize = (double)recursos["Fonte18"],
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
                FontSize = (double)recursos["Fonte18"],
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
                Color = (Color)recursos["CorAzulMarinho"],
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
    }
}
