/*
 * Builds in code the item template for the rptMeusSonhos list. Each item becomes a white rounded
 * card with a colored side stripe, a header holding a name, an optional caption and a year, and
 * two label/value rows for the net value and the allocated percentage. The stripe and every bound
 * text take their color from the item's CorTitulo, so that one property recolors the whole card.
 * The fixed colors and the visibility converter are fetched by key from the application resources
 * through ObterRecurso.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Sonhos.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SonhoDetalhePage : ContentPage
    {
        public SonhoDetalhePage()
        {
            // This must run before rptMeusSonhos is used, since that field is only set once the
            // XAML has been loaded.
            InitializeComponent();
            // The bond cards come from CartaoTituloTemplate below.
            rptMeusSonhos.ItemTemplate = new DataTemplate(new CartaoTituloTemplate().LoadDataTemplate);
        }

        private sealed class CartaoTituloTemplate
        {
            /// <summary>
            /// The DataTemplate calls this once for each cell it creates, so each item gets its own
            /// view tree. The bindings set here resolve against that cell's BindingContext, which
            /// is the list item and not the page.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var celula = new ViewCell();

                // CornerRadius together with IsClippedToBounds keeps the stripe inside the rounded
                // corners, and the bottom margin of 30 spaces one card from the next. The cast to
                // Color needs CorBranca to exist in the application resources, because
                // ObterRecurso returns null when the key is missing and unboxing null to Color
                // throws.
                var cartao = new Frame
                {
                    CornerRadius = 8f,
                    IsClippedToBounds = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 0, 0, 30),
                    HasShadow = false,
                    BackgroundColor = (Color)ObterRecurso("CorBranca")
                };
                // The frame is left out of the accessibility tree while the labels inside it are
                // added, so a screen reader stops on each text instead of reading the card as one
                // element.
                AutomationProperties.SetIsInAccessibleTree(cartao, false);

                // The left padding is 0 so the stripe sits flush against the card edge, and the
                // right padding of 24 mirrors the 24 left margin of the value rows.
                var conteudo = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 20, 24, 20)
                };

                var cabecalho = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // This 8 by 63 stripe is centred vertically beside the header texts, and its only
                // content is its bound color.
                var faixaCor = new BoxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 8,
                    HeightRequest = 63
                };
                faixaCor.SetBinding(VisualElement.BackgroundColorProperty, "CorTitulo");
                cabecalho.Children.Add(faixaCor);

                var textosCabecalho = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                var nomeTitulo = new Label
                {
                    FontSize = 20,
                    FontFamily = "SourceSansRegular",
                    TextTransform = TextTransform.Uppercase,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(16, 0, 0, 0)
                };
                nomeTitulo.SetBinding(Label.TextProperty, "NomeTituloFormatado");
                AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);
                nomeTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");
                textosCabecalho.Children.Add(nomeTitulo);

                var legendaTitulo = new Label
                {
                    FontSize = 18,
                    FontFamily = "SourceSansSemiBold",
                    TextTransform = TextTransform.Uppercase,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                legendaTitulo.SetBinding(Label.TextProperty, "LegendaNomeTitulo");
                // The caption shows only when the converter turns LegendaNomeTitulo into true, so
                // an item without a caption drops the line instead of leaving an empty gap.
                legendaTitulo.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("LegendaNomeTitulo", converter: (IValueConverter)ObterRecurso("StringPreenchidaParaBoolConverter")));
                legendaTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");
                textosCabecalho.Children.Add(legendaTitulo);

                var anoTitulo = new Label
                {
                    FontSize = 28,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontFamily = "SourceSansBold",
                    Margin = new Thickness(16, 0, 0, 0)
                };
                anoTitulo.SetBinding(Label.TextProperty, "AnoTitulo");
                AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);
                anoTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");
                textosCabecalho.Children.Add(anoTitulo);

                cabecalho.Children.Add(textosCabecalho);
                conteudo.Children.Add(cabecalho);

                // The left margin of 24 matches the row below. The label's StartAndExpand takes
                // the spare width, which pushes the End-aligned value to the right edge.
                var linhaValor = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(24, 20, 0, 0),
                    Orientation = StackOrientation.Horizontal
                };

                // This label text is fixed and its color comes from resources rather than from
                // CorTitulo, so only the value beside it follows the item's color.
                var rotuloValor = new Label
                {
                    Text = "Valor Líquido",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    FontFamily = "SourceSansRegular",
                    TextColor = (Color)ObterRecurso("CorPreta")
                };
                AutomationProperties.SetIsInAccessibleTree(rotuloValor, true);
                linhaValor.Children.Add(rotuloValor);

                var valorLiquido = new Label
                {
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    FontFamily = "SourceSansBold"
                };
                valorLiquido.SetBinding(Label.TextProperty, "ValorLiquidoFormatado");
                AutomationProperties.SetIsInAccessibleTree(valorLiquido, true);
                valorLiquido.SetBinding(Label.TextColorProperty, "CorTitulo");
                linhaValor.Children.Add(valorLiquido);

                conteudo.Children.Add(linhaValor);

                // This row repeats the layout of the value row but adds a bottom margin of 30 to
                // close the card.
                var linhaPercentual = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(24, 20, 0, 30)
                };

                var rotuloPercentual = new Label
                {
                    Text = "Percentual alocado aprox.:",
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start,
                    FontFamily = "SourceSansRegular",
                    TextColor = (Color)ObterRecurso("CorPreta")
                };
                AutomationProperties.SetIsInAccessibleTree(rotuloPercentual, true);
                linhaPercentual.Children.Add(rotuloPercentual);

                var percentual = new Label
                {
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    FontFamily = "SourceSansBold"
                };
                // stringFormat only appends a percent sign and does no scaling, so a value of 25
                // shows as "25%". The property must therefore already hold a percentage and not a
                // fraction.
                percentual.SetBinding(Label.TextProperty,
                    new Binding("PercentualTituloAlocadoSonho", stringFormat: "{0}%"));
                AutomationProperties.SetIsInAccessibleTree(percentual, true);
                percentual.SetBinding(Label.TextColorProperty, "CorTitulo");
                linhaPercentual.Children.Add(percentual);

                conteudo.Children.Add(linhaPercentual);

                cartao.Content = conteudo;
                // The ViewCell is the template's root, which is what the list expects each
                // template call to return.
                celula.View = cartao;
                return celula;
            }

            /// <summary>
            /// This returns the application-level resource for the key, or null when there is no
            /// current Application, no resource dictionary, or no entry for the key. The
            /// null-conditional chain skips TryGetValue in the first two cases, so valor keeps its
            /// null.
            /// </summary>
            private static object ObterRecurso(string chave)
            {
                object valor = null;
                Application.Current?.Resources?.TryGetValue(chave, out valor);
                return valor;
            }
        }
    }
}
