/*
 * Builds a Xamarin.Forms summary page entirely in code, and Prism's view-model locator supplies
 * its binding context. A list shows one card per item of ListaTitulosResumo, with the institution
 * name as its header and a warning as its footer. A fixed bottom panel shows Data and
 * ValorAposTaxasTotal, plus a button bound to ConfirmarCommand. A translucent busy overlay tied to
 * IsBusy sits over everything. Page-wide colours come from Recurso, while card parts use
 * BuscarRecurso, which checks page resources before application ones.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Resgatar.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResgatarResumoHojePage : ContentPage
    {
        /// <summary>
        /// Vertical column holding the list and, below it, the bottom panel whose EndAndExpand
        /// option pushes it to the base of the page.
        /// </summary>
        private StackLayout stkPrincipal;
        private ListView lvTitulosResgate;
        private Frame frmBtnContinuar;
        private Button btnContinuar;
        /// <summary>
        /// Covering layer shown while IsBusy is true; it shares the grid's only row with
        /// stkPrincipal.
        /// </summary>
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        public ResgatarResumoHojePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads only the application-level dictionary, so a key defined on the page is never found
        /// here. Callers cast the result, and some keys are cast as OnPlatform&lt;Color&gt; before
        /// becoming Color, so that resource must have that exact type or the cast throws.
        /// </summary>
        private static object Recurso(string chave)
        {
            return Application.Current.Resources[chave];
        }

        /// <summary>
        /// Creates every view and binding by hand. The grid gets stkPrincipal first and the overlay
        /// second, so the overlay is drawn on top of the content whenever IsBusy makes it visible.
        /// </summary>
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
            BackgroundColor = (Color)(OnPlatform<Color>)Recurso("CorCinzaClaro");
            NavigationPage.SetBackButtonTitle(this, "");

            Grid.SetRow(stkPrincipal, 0);
            stkPrincipal.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkPrincipal.BackgroundColor = (Color)(OnPlatform<Color>)Recurso("CorCinzaClaro");

            lvTitulosResgate.AutomationId = "lvTitulosResgateResumo";
            lvTitulosResgate.SetBinding(ListView.ItemsSourceProperty, "ListaTitulosResumo");
            lvTitulosResgate.HasUnevenRows = true;
            lvTitulosResgate.SeparatorVisibility = SeparatorVisibility.None;
            AutomationProperties.SetIsInAccessibleTree(lvTitulosResgate, true);
            lvTitulosResgate.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvTitulosResgate.VerticalOptions = LayoutOptions.FillAndExpand;
            lvTitulosResgate.BackgroundColor = (Color)(OnPlatform<Color>)Recurso("CorCinzaClaro");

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

            lvTitulosResgate.ItemTemplate = new DataTemplate(CriarCelulaResumo);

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

            var lblData = new Label
            {
                AutomationId = "lblValorTotalAgendado",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = (Color)Recurso("CorBranca"),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            lblData.SetBinding(Label.TextProperty, "Data");
            AutomationProperties.SetIsInAccessibleTree(lblData, true);
            stkData.Children.Add(lblData);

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

        /// <summary>
        /// DataTemplate calls this once for each cell it creates. Every binding path below is
        /// resolved against that cell's list item, so "Titulo.CorTitulo" reads the item's Titulo.
        /// </summary>
        private ViewCell CriarCelulaResumo()
        {
            var barraCor = new BoxView
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 8,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The bar, the title texts and the figures all take the item's CorTitulo, so each card
            // is tinted by its own title colour.
            barraCor.SetBinding(VisualElement.BackgroundColorProperty, "Titulo.CorTitulo");

            var nomeTitulo = new Label
            {
                FontSize = 20,
                FontFamily = "SourceSansRegular",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            nomeTitulo.SetBinding(Label.TextProperty, "Titulo.NomeTituloFormatado");
            nomeTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);

            var legendaTitulo = new Label
            {
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            legendaTitulo.SetBinding(Label.TextProperty, "Titulo.LegendaNomeTitulo");
            // Visibility follows the converter applied to the caption text, so a card can drop the
            // caption line and leave name and year stacked.
            legendaTitulo.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Titulo.LegendaNomeTitulo", converter: (IValueConverter)BuscarRecurso("StringPreenchidaParaBoolConverter")));
            legendaTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");

            var anoTitulo = new Label
            {
                FontSize = 28,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansBold"
            };
            anoTitulo.SetBinding(Label.TextProperty, "Titulo.AnoTitulo");
            anoTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);

            var textosTitulo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(16, 0, 0, 0),
                Children = { nomeTitulo, legendaTitulo, anoTitulo }
            };

            var cabecalho = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { barraCor, textosTitulo }
            };

            // Four star rows and two 0.5-star columns split the width evenly. For a cell 348 wide,
            // the 24 margins on each side leave 300, giving 150 per column.
            var grade = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(24, 10),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                }
            };

            // The top gap is applied to rows 1 to 3 only; row 0 uses zero so the first pair lines
            // up with the top of the grid.
            var margemLinha = new Thickness(0, 8, 0, 0);

            // Each Add below takes the column first and then the row, so labels fill column 0 and
            // values fill column 1.
            var rotuloValorBruto = CriarRotuloResumo("Valor bruto", new Thickness(0));
            rotuloValorBruto.VerticalTextAlignment = TextAlignment.Start;
            rotuloValorBruto.VerticalOptions = LayoutOptions.Start;
            grade.Children.Add(rotuloValorBruto, 0, 0);
            // This path, like the quantity path, reaches into a nested object of the list item,
            // while the fee paths read properties of the item itself.
            grade.Children.Add(CriarValorResumo("OperacaoInvestidorValorCalculadoAjustado.ValorOperacaoAjustadoFormatado", new Thickness(0)), 1, 0);

            grade.Children.Add(CriarRotuloResumo("Taxa da B3", margemLinha), 0, 1);
            grade.Children.Add(CriarValorResumo("ValorTaxaB3Formatada", margemLinha), 1, 1);

            grade.Children.Add(CriarRotuloResumo("Taxa inst. financeira", margemLinha), 0, 2);
            grade.Children.Add(CriarValorResumo("ValorTaxaInstituicaoFinanceiraFormatada", margemLinha), 1, 2);

            grade.Children.Add(CriarRotuloResumo("Quantidade", margemLinha), 0, 3);
            grade.Children.Add(CriarValorResumo("OperacaoInvestidorValorCalculadoAjustado.QuantidadeOperacaoAjustadaFormatada", margemLinha), 1, 3);

            var conteudo = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 0),
                Spacing = 0,
                BackgroundColor = (Color)BuscarRecurso("CorBranca"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { cabecalho, grade }
            };

            var cartao = new Frame
            {
                Padding = new Thickness(0, 0, 0, 20),
                CornerRadius = 8,
                HasShadow = true,
                BackgroundColor = (Color)BuscarRecurso("CorBranca"),
                IsClippedToBounds = true,
                Margin = new Thickness(24, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = conteudo
            };

            return new ViewCell { View = cartao };
        }

        /// <summary>
        /// Kept as an instance method because BuscarRecurso reads the page's own Resources; the
        /// label colour comes from CorPreta rather than the item's colour.
        /// </summary>
        private Label CriarRotuloResumo(string texto, Thickness margem)
        {
            var rotulo = new Label
            {
                Text = texto,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular",
                Margin = margem,
                TextColor = (Color)BuscarRecurso("CorPreta")
            };
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            return rotulo;
        }

        /// <summary>
        /// Needs no page resources, so it can be static; its text colour comes from the item
        /// through binding.
        /// </summary>
        private static Label CriarValorResumo(string caminho, Thickness margem)
        {
            var valor = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "SourceSansBold",
                Margin = margem
            };
            valor.SetBinding(Label.TextProperty, caminho);
            valor.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(valor, true);
            return valor;
        }

        /// <summary>
        /// Page-level resources take priority over application-level ones for the same key.
        /// </summary>
        private object BuscarRecurso(string chave)
        {
            // The null check lets lookup fall through to the application when the page has no
            // dictionary of its own.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }
    }
}
