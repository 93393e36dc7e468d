/*
 * Builds, in code, the item template of the page's rptTitulosCarrinho list, so that each item is
 * shown as a card summarizing a monthly investment schedule. The constructor loads the XAML and
 * then hands CriarCelulaResumoAgendamento to a DataTemplate, which calls it for every cell it
 * creates. That method stacks a colored header above four label and value rows, which
 * CriarRotuloResumo, CriarValorResumo and CriarLinhaResumo build. Colors, font sizes and the
 * converter are read through Recurso, which looks in the page's resources before the
 * application's.
 */
using PelviRen.CustomRenderers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class InvestirResumoAgendamentoMensalPage : ContentPage
    {
        public InvestirResumoAgendamentoMensalPage()
        {
            InitializeComponent();
            // InitializeComponent must run first, because rptTitulosCarrinho is created by the
            // XAML. The template is given the method rather than a built cell, so each cell gets
            // its own fresh set of views instead of sharing one instance.
            rptTitulosCarrinho.ItemTemplate = new DataTemplate(CriarCelulaResumoAgendamento);
        }

        private ViewCell CriarCelulaResumoAgendamento()
        {
            var faixaCor = new BoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 8,
                HeightRequest = 60
            };
            // The stripe, name, caption and year all take their color from the item's CorTitulo,
            // so that one property tints the whole header.
            faixaCor.SetBinding(VisualElement.BackgroundColorProperty, "CorTitulo");

            var nomeTitulo = new Label
            {
                FontSize = 20,
                FontFamily = "SourceSansRegular",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);
            nomeTitulo.SetBinding(Label.TextProperty, "NomeTituloFormatado");
            nomeTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

            var legendaTitulo = new Label
            {
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            legendaTitulo.SetBinding(Label.TextProperty, "LegendaNomeTitulo");
            // The caption's visibility comes from the same LegendaNomeTitulo value through the
            // converter resource, so an item with no caption does not leave a blank line in the
            // header.
            legendaTitulo.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("LegendaNomeTitulo", converter: (IValueConverter)Recurso("StringPreenchidaParaBoolConverter")));
            legendaTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

            var anoTitulo = new Label
            {
                FontSize = 28,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansBold"
            };
            AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);
            anoTitulo.SetBinding(Label.TextProperty, "AnoTitulo");
            anoTitulo.SetBinding(Label.TextColorProperty, "CorTitulo");

            var cabecalho = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Children =
                {
                    faixaCor,
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(16, 0, 0, 0),
                        Children = { nomeTitulo, legendaTitulo, anoTitulo }
                    }
                }
            };

            // Values built with true get the page's BindingContext instead of the item's.
            // DataPrimAplicacao and QuantidadeMeses, and the CorTitulo color of those two labels,
            // are therefore read from the page's context, while quantidade and tipoAgendamento
            // read from the item.
            var quantidade = CriarValorResumo(false);
            quantidade.SetBinding(Label.TextProperty, "QtdDoTituloAInvestir");

            var dataPrimeiraAplicacao = CriarValorResumo(true);
            dataPrimeiraAplicacao.SetBinding(Label.TextProperty, "DataPrimAplicacao");

            var tipoAgendamento = CriarValorResumo(false);
            // The schedule type is fixed text with no binding, and only its color follows the
            // item.
            tipoAgendamento.Text = "Mensal";

            var quantidadeMeses = CriarValorResumo(true);
            quantidadeMeses.SetBinding(Label.TextProperty, "QuantidadeMeses");

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 30),
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    cabecalho,
                    CriarLinhaResumo(CriarRotuloResumo("Quantidade", false), quantidade),
                    CriarLinhaResumo(CriarRotuloResumo("Data do 1º agendamento ", true), dataPrimeiraAplicacao),
                    CriarLinhaResumo(CriarRotuloResumo("Tipo do agendamento ", true), tipoAgendamento),
                    CriarLinhaResumo(CriarRotuloResumo("Quantidade de meses", true), quantidadeMeses)
                }
            };

            var cartao = new Frame
            {
                CornerRadius = 8,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = (Color)Recurso("CorBranca"),
                Content = conteudo
            };

            // The outer padding of 30 at the sides and bottom separates the cards from each other
            // and from the list edges. The Frame itself has no padding and clips its content to
            // its 8-radius corners.
            return new ViewCell
            {
                View = new StackLayout
                {
                    Padding = new Thickness(30, 0, 30, 30),
                    Children = { cartao }
                }
            };
        }

        private StackLayout CriarLinhaResumo(Label rotulo, Label valor)
        {
            // The value label uses EndAndExpand, so it takes the remaining width and sits at the
            // right, while the label stays left-aligned. Rows are spaced only by their 20 top
            // padding, and the card's own bottom padding of 30 closes the last row.
            return new StackLayout
            {
                Padding = new Thickness(24, 20, 24, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { rotulo, valor }
            };
        }

        private Label CriarRotuloResumo(string texto, bool linhaUnica)
        {
            var rotulo = new Label
            {
                Text = texto,
                FontSize = (double)(OnPlatform<double>)Recurso("Fonte16"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                FontFamily = "SourceSansRegular",
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Recurso("CorPreta"),
                Margin = new Thickness(0)
            };
            // When true, the label is held to one line. Quantidade is the only row label that is
            // left free to wrap.
            if (linhaUnica)
                rotulo.MaxLines = 1;
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            return rotulo;
        }

        private Label CriarValorResumo(bool contextoDaPagina)
        {
            var valor = new Label
            {
                FontSize = (double)(OnPlatform<double>)Recurso("Fonte16"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "SourceSansBold",
                Margin = new Thickness(0)
            };
            AutomationProperties.SetIsInAccessibleTree(valor, true);
            // The binding's source is the page itself, so the label's context follows the page's
            // BindingContext whenever that changes. The color binding below therefore also
            // resolves against the page's context, not the item's.
            if (contextoDaPagina)
                valor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
            valor.SetBinding(Label.TextColorProperty, "CorTitulo");
            return valor;
        }

        private object Recurso(string chave)
        {
            // A resource defined on the page takes precedence over an application resource with
            // the same key. In the fallback, the ResourceDictionary indexer throws
            // KeyNotFoundException when the key is also missing from the application, so every key
            // used here must exist in one of the two dictionaries.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }
    }
}
