using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaDetalheAgendamentoPage : ContentPage
    {
        public ConsultaDetalheAgendamentoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the list cell for one scheduled operation in code; every binding path is relative
        /// to the item, except those whose source is the page.
        /// </summary>
        private sealed class AgendamentoCellTemplate
        {
            private readonly ConsultaDetalheAgendamentoPage page;

            internal AgendamentoCellTemplate(ConsultaDetalheAgendamentoPage page)
            {
                this.page = page;
            }

            /// <summary>
            /// Returns a ViewCell so it can back a DataTemplate for a ListView; a fresh set of
            /// views is created on every call, one per realised cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var barraCor = new BoxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 8d,
                    HeightRequest = 60d
                };
                // The bond colour drives the side bar and the text colour of every title and value
                // label, so one colour property themes the whole card.
                barraCor.SetBinding(VisualElement.BackgroundColorProperty, "Titulo.CorTitulo");

                var nomeTitulo = new Label
                {
                    FontSize = 20d,
                    FontFamily = "SourceSansRegular",
                    TextTransform = TextTransform.Uppercase,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                nomeTitulo.SetBinding(Label.TextProperty, "Titulo.NomeTituloFormatado");
                AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);
                nomeTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");

                var legendaTitulo = new Label();
                legendaTitulo.SetBinding(Label.TextProperty, "Titulo.LegendaNomeTitulo");
                legendaTitulo.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Titulo.LegendaNomeTitulo", converter: (IValueConverter)GetResource("StringPreenchidaParaBoolConverter")));
                legendaTitulo.FontSize = 18d;
                legendaTitulo.FontFamily = "SourceSansSemiBold";
                legendaTitulo.TextTransform = TextTransform.Uppercase;
                legendaTitulo.HorizontalOptions = LayoutOptions.Start;
                legendaTitulo.HorizontalTextAlignment = TextAlignment.Start;
                legendaTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");

                var anoTitulo = new Label
                {
                    FontSize = 28d,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontFamily = "SourceSansBold"
                };
                anoTitulo.SetBinding(Label.TextProperty, "Titulo.AnoTitulo");
                AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);
                anoTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");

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
                cabecalho.Children.Add(barraCor);
                cabecalho.Children.Add(textosTitulo);

                var linhaData = CriarLinha();
                // The date row always carries the redemption label, whichever kind of operation
                // the page shows; MaxLines keeps it on one line so the value beside it stays
                // aligned.
                var rotuloData = CriarRotulo("Data do Resgate");
                rotuloData.MaxLines = 1;
                linhaData.Children.Add(rotuloData);
                linhaData.Children.Add(CriarValor("DataOperacaoFormatada"));

                var linhaValor = CriarLinha();
                // Visibility follows the page's view model, not the item, so every cell in the
                // list shows the value row or hides it together; IsInvestimento and IsResgate
                // decide between value and quantity.
                linhaValor.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInvestimento", source: page));
                linhaValor.Children.Add(CriarRotulo("Valor"));
                linhaValor.Children.Add(CriarValor("ValorFormatado"));

                var linhaQuantidade = CriarLinha();
                linhaQuantidade.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsResgate", source: page));
                linhaQuantidade.Children.Add(CriarRotulo("Quantidade Solicitada"));
                linhaQuantidade.Children.Add(CriarValor("QuantidadeFormatada"));

                var linhaSituacao = CriarLinha();
                linhaSituacao.Children.Add(CriarRotulo("Situação"));
                linhaSituacao.Children.Add(CriarValor("SituacaoTituloAgendado"));

                var btnVerOperacao = new Button();
                btnVerOperacao.StyleId = "btnVerOperacao";
                btnVerOperacao.AutomationId = "btnVerOperacao";
                btnVerOperacao.Text = "Ver Operação";
                // Zeroed through SetValue on the older border radius property before CornerRadius
                // is set below; the rounded corner of 23 is roughly half the 47 height, giving a
                // pill shape.
                btnVerOperacao.SetValue(Button.BorderRadiusProperty, 0);
                btnVerOperacao.Margin = new Thickness(30d, 30d, 30d, 0d);
                btnVerOperacao.SetBinding(VisualElement.IsVisibleProperty, "IsExibeBotaoVerOperacao");
                btnVerOperacao.BackgroundColor = (Color)GetResource("CorVerdeSelecionado");
                // The resource must be a boxed double and the colour resources boxed Color values;
                // a resource of another type makes these casts throw while the cell is built.
                btnVerOperacao.FontSize = (double)GetResource("Fonte17");
                btnVerOperacao.HorizontalOptions = LayoutOptions.FillAndExpand;
                btnVerOperacao.WidthRequest = 167d;
                AutomationProperties.SetIsInAccessibleTree(btnVerOperacao, true);
                btnVerOperacao.FontFamily = "SourceSansSemiBold";
                btnVerOperacao.HeightRequest = 47d;
                btnVerOperacao.CornerRadius = 23;
                btnVerOperacao.BorderWidth = 1d;
                btnVerOperacao.TextColor = (Color)GetResource("CorBranca");
                btnVerOperacao.BorderColor = (Color)GetResource("CorBotaoVerde");
                // The cell's BindingContext is the item, so the command is taken from the page's
                // view model through source: page; the item itself, bound with ".", becomes the
                // command parameter so the handler knows which operation to open.
                btnVerOperacao.SetBinding(Button.CommandProperty, new Binding("BindingContext.VerOperacaoResgInvestCommand", source: page));
                btnVerOperacao.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var conteudo = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0d, 10d, 0d, 30d),
                    Orientation = StackOrientation.Vertical
                };
                conteudo.Children.Add(cabecalho);
                conteudo.Children.Add(linhaData);
                conteudo.Children.Add(linhaValor);
                conteudo.Children.Add(linhaQuantidade);
                conteudo.Children.Add(linhaSituacao);
                conteudo.Children.Add(btnVerOperacao);

                // Clipping to bounds keeps the child views inside the 8-unit rounded corners; the
                // outer container adds 30 units on the sides and bottom so shadows and
                // neighbouring cards do not touch.
                var cartao = new Frame
                {
                    CornerRadius = 8f,
                    HasShadow = true,
                    IsClippedToBounds = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0d),
                    Margin = new Thickness(0d),
                    BackgroundColor = (Color)GetResource("CorBranca"),
                    Content = conteudo
                };

                var container = new StackLayout
                {
                    Padding = new Thickness(30d, 0d, 30d, 30d)
                };
                container.Children.Add(cartao);

                return new ViewCell { View = container };
            }

            /// <summary>
            /// Each row has 24 units of side padding and 20 above, so rows stack with even spacing
            /// inside the card; the 30 units of bottom padding on the content close the card.
            /// </summary>
            private StackLayout CriarLinha()
            {
                return new StackLayout
                {
                    Padding = new Thickness(24d, 20d, 24d, 0d),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }

            private Label CriarRotulo(string texto)
            {
                var rotulo = new Label
                {
                    Text = texto,
                    FontSize = (double)GetResource("Fonte16"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    FontFamily = "SourceSansRegular",
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = (Color)GetResource("CorPreta"),
                    Margin = new Thickness(0d)
                };
                AutomationProperties.SetIsInAccessibleTree(rotulo, true);
                return rotulo;
            }

            private Label CriarValor(string caminho)
            {
                var valor = new Label();
                valor.SetBinding(Label.TextProperty, caminho);
                valor.FontSize = (double)GetResource("Fonte16");
                valor.VerticalOptions = LayoutOptions.Start;
                valor.VerticalTextAlignment = TextAlignment.Start;
                valor.HorizontalTextAlignment = TextAlignment.Start;
                AutomationProperties.SetIsInAccessibleTree(valor, true);
                // EndAndExpand pushes the value to the right edge of the row, with the label from
                // CriarRotulo kept at the start.
                valor.HorizontalOptions = LayoutOptions.EndAndExpand;
                valor.FontFamily = "SourceSansBold";
                valor.Margin = new Thickness(0d);
                valor.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
                return valor;
            }

            private object GetResource(string key)
            {
                // Page resources take precedence over application resources, so a key redefined on
                // the page overrides the app-wide value for this template.
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                // Used when the page is null, has no resource dictionary or lacks the key; the
                // indexer on Application.Current.Resources throws if the key is absent there too,
                // so every key used by this template must exist at page or app level.
                return Application.Current.Resources[key];
            }
        }
    }
}
