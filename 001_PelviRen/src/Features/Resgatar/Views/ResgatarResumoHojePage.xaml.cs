using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarResumoHojePage : ContentPage
    {
        private StackLayout stkPrincipal;
        private ListView lvTitulosResgate;
        private Frame frmBtnContinuar;
        private Button btnContinuar;
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        /// <summary>
        /// View model is autowired by Prism.
        /// </summary>
        public ResgatarResumoHojePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException at the cast site if a key is absent or holds another type,
        /// since every caller unboxes the result directly.
        /// </summary>
        private static object Recurso(string chave)
        {
            return Application.Current.Resources[chave];
        }

        private void InitializeComponent()
        {
            var grdPrincipal = new Grid();
            stkPrincipal = new StackLayout();
            lvTitulosResgate = new ListView();
            frmBtnContinuar = new Frame();
            btnContinuar = new Button();
            vwIndicadorAtividade = new ContentView();
            actIndicadorAtividade = new ActivityIndicator();

            ViewModelLocator.SetAutowireViewModel(this, true);
            Title = "Resumo da Solicitação";
            BackgroundColor = (Color)Recurso("CorCinzaClaro");
            NavigationPage.SetBackButtonTitle(this, "");

            Grid.SetRow(stkPrincipal, 0);
            stkPrincipal.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkPrincipal.BackgroundColor = (Color)Recurso("CorCinzaClaro");

            lvTitulosResgate.AutomationId = "lvTitulosResgateResumo";
            lvTitulosResgate.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ListaTitulosResumo");
            lvTitulosResgate.HasUnevenRows = true;
            lvTitulosResgate.SeparatorVisibility = SeparatorVisibility.None;
            AutomationProperties.SetIsInAccessibleTree(lvTitulosResgate, true);
            lvTitulosResgate.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvTitulosResgate.VerticalOptions = LayoutOptions.FillAndExpand;
            lvTitulosResgate.BackgroundColor = (Color)Recurso("CorCinzaClaro");

            var stkCabecalho = new StackLayout
            {
                Padding = new Thickness(30, 15, 30, 0)
            };

            var lblTituloInstituicao = new Label
            {
                Text = "Instituição financeira",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)Recurso("CorAzulMarinhoForte")
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloInstituicao, true);
            stkCabecalho.Children.Add(lblTituloInstituicao);

            var frmInstituicao = new Frame
            {
                MinimumHeightRequest = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8,
                BackgroundColor = (Color)Recurso("CorCinza")
            };

            var lblInstituicaoFinanceira = new Label
            {
                AutomationId = "lblInstituicaoFinanceira",
                FontSize = 16,
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)Recurso("CorPreta")
            };
            lblInstituicaoFinanceira.SetBinding(Label.TextProperty, "InstituicaoFinanceiraNome");
            AutomationProperties.SetIsInAccessibleTree(lblInstituicaoFinanceira, true);
            frmInstituicao.Content = lblInstituicaoFinanceira;
            stkCabecalho.Children.Add(frmInstituicao);

            lvTitulosResgate.Header = stkCabecalho;

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new TituloResumoTemplate
            {
                parentValues = new object[] { itemTemplate, lvTitulosResgate, stkPrincipal, grdPrincipal, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            lvTitulosResgate.ItemTemplate = itemTemplate;

            var lblAviso = new Label
            {
                Text = "Ao clicar em confirmar, o seu resgate será efetivado e não poderá ser cancelado.",
                FontSize = 16,
                Margin = new Thickness(30, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "SourceSansRegular",
                TextColor = (Color)Recurso("CorCinzaLegenda")
            };
            AutomationProperties.SetIsInAccessibleTree(lblAviso, true);
            lvTitulosResgate.Footer = lblAviso;

            stkPrincipal.Children.Add(lvTitulosResgate);

            frmBtnContinuar.AutomationId = "frmBtnContinuar";
            frmBtnContinuar.CornerRadius = 0;
            frmBtnContinuar.HasShadow = true;
            frmBtnContinuar.IsClippedToBounds = true;
            frmBtnContinuar.HorizontalOptions = LayoutOptions.FillAndExpand;
            frmBtnContinuar.VerticalOptions = LayoutOptions.EndAndExpand;
            frmBtnContinuar.Padding = new Thickness(30, 15);
            frmBtnContinuar.Margin = new Thickness(0);
            frmBtnContinuar.BackgroundColor = (Color)Recurso("CorFundoBottomNav");

            var stkRodape = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            var stkData = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 0)
            };

            var lblTituloData = new Label
            {
                Text = "Data",
                FontSize = 18,
                FontFamily = "SourceSansRegular",
                TextColor = (Color)Recurso("CorBranca"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloData, true);
            stkData.Children.Add(lblTituloData);

            var lblValorTotalAgendado = new Label
            {
                AutomationId = "lblValorTotalAgendado",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)Recurso("CorBranca"),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            lblValorTotalAgendado.SetBinding(Label.TextProperty, "Data");
            AutomationProperties.SetIsInAccessibleTree(lblValorTotalAgendado, true);
            stkData.Children.Add(lblValorTotalAgendado);

            stkRodape.Children.Add(stkData);

            var stkValorAposTaxas = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 5, 20, 0)
            };

            var lblTituloValorAposTaxas = new Label
            {
                Text = "Valor Após as Taxas:",
                FontSize = 18,
                FontFamily = "SourceSansRegular",
                TextColor = (Color)Recurso("CorBranca"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloValorAposTaxas, true);
            stkValorAposTaxas.Children.Add(lblTituloValorAposTaxas);

            var lblValorAposTaxasTotal = new Label
            {
                AutomationId = "lblValorAposTaxasTotal",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)Recurso("CorBranca"),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            lblValorAposTaxasTotal.SetBinding(Label.TextProperty, "ValorAposTaxasTotal");
            AutomationProperties.SetIsInAccessibleTree(lblValorAposTaxasTotal, true);
            stkValorAposTaxas.Children.Add(lblValorAposTaxasTotal);

            stkRodape.Children.Add(stkValorAposTaxas);

            btnContinuar.Text = "Continuar";
            btnContinuar.FontSize = 20;
            btnContinuar.AutomationId = "btnContinuar";
            AutomationProperties.SetIsInAccessibleTree(btnContinuar, true);
            btnContinuar.Margin = new Thickness(0, 10, 0, 0);
            btnContinuar.FontFamily = "SourceSansSemiBold";
            btnContinuar.Style = (Style)Recurso("BotaoSecundario");
            btnContinuar.SetBinding(Button.CommandProperty, "ConfirmarCommand");
            btnContinuar.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkRodape.Children.Add(btnContinuar);

            frmBtnContinuar.Content = stkRodape;
            stkPrincipal.Children.Add(frmBtnContinuar);

            grdPrincipal.Children.Add(stkPrincipal);

            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = (Color)Recurso("CorCinzaClaroTransparencia");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            actIndicadorAtividade.Color = (Color)Recurso("CorBotaoVerde");
            actIndicadorAtividade.WidthRequest = 50;
            actIndicadorAtividade.HeightRequest = 50;
            actIndicadorAtividade.HorizontalOptions = LayoutOptions.CenterAndExpand;
            actIndicadorAtividade.VerticalOptions = LayoutOptions.CenterAndExpand;
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            grdPrincipal.Children.Add(vwIndicadorAtividade);

            Content = grdPrincipal;
        }
    }
}
