/*
 * Builds the detail screen for a scheduled operation: once the XAML is loaded, the constructor
 * gives two list views item templates that are written in code. Each template produces a ViewCell
 * holding a rounded white card. The card's header shows a coloured bar and the title's name,
 * caption and year, followed by caption/value rows and a "Ver Operação" button. Values in a card
 * bind to the list item, while row visibility and the button and tap commands bind through the
 * page's BindingContext, so one cell reaches both its item and the page's view model. Styling
 * comes from resources looked up first in the page's dictionary and then in the application's.
 */
using PelviRen.Features.Consulta.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaDetalheAgendamentoPage : ContentPage
    {
        public ConsultaDetalheAgendamentoPage()
        {
            // InitializeComponent must run first because it creates the named list views that the
            // next lines assign to; before it, those fields are still null.
            InitializeComponent();

            // The two card builders below serve the two kinds of schedule; the view model shows
            // the list that fits the schedule type.
            lvTitulosResgateInvestimento.ItemTemplate = new DataTemplate(() => new AgendamentoCellTemplate(this).LoadDataTemplate());
            // Each time the list asks this template for content, CriarCelulaReinvestimento builds
            // a new view tree, so no view is shared between cells; the lambda above does the same
            // by creating a fresh AgendamentoCellTemplate on every call.
            lvTitulosReinvestimento.ItemTemplate = new DataTemplate(CriarCelulaReinvestimento);
        }

        /// <summary>
        /// Builds the card for the redemption/investment list; it keeps the page so that bindings
        /// can reach the page's view model and resource lookups can try the page's dictionary
        /// before the application's.
        /// </summary>
        private sealed class AgendamentoCellTemplate
        {
            /// <summary>
            /// Used as the binding source for the page-level paths and as the first dictionary
            /// searched in GetResource; GetResource skips to the application resources when this is
            /// null.
            /// </summary>
            private readonly ConsultaDetalheAgendamentoPage page;

            internal AgendamentoCellTemplate(ConsultaDetalheAgendamentoPage page)
            {
                this.page = page;
            }

            /// <summary>
            /// Returns the ViewCell typed as object, which is the shape the DataTemplate factory
            /// takes. The tree is container (outer spacing), then Frame card, then a vertical stack
            /// with the header, four data rows and the button. Every resource key named here must
            /// resolve in the page or application dictionary while the cell is being built.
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
                // The one path Titulo.CorTitulo tints the bar, the three header texts and every
                // value label, so a single property per item colours the whole card; the item
                // needs a Titulo for any of these to resolve.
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
                // Marks the name for screen readers; each element that should be read gets this
                // call individually.
                AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);
                nomeTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");

                var legendaTitulo = new Label();
                legendaTitulo.SetBinding(Label.TextProperty, "Titulo.LegendaNomeTitulo");
                // Visibility is bound to the same caption path through the converter resource, so
                // the caption shows or hides as that value changes, without a separate flag on the
                // item.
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

                // The text column sits 16 units right of the bar and expands to take the rest of
                // the header width.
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

                // Each row is a horizontal stack with the fixed caption on the left and the bound
                // value pushed to the right by its EndAndExpand option.
                var linhaData = CriarLinha();
                var rotuloData = CriarRotulo("Data do Resgate");
                // MaxLines of 1 keeps this caption on a single line even when the value beside it
                // takes most of the width.
                rotuloData.MaxLines = 1;
                linhaData.Children.Add(rotuloData);
                linhaData.Children.Add(CriarValor("DataOperacaoFormatada"));

                var linhaValor = CriarLinha();
                // The source is the page, so the path BindingContext.IsInvestimento reads the
                // page's view model, not the list item that is this cell's binding context; the
                // row shows only while that flag is true.
                linhaValor.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInvestimento", source: page));
                linhaValor.Children.Add(CriarRotulo("Valor"));
                linhaValor.Children.Add(CriarValor("ValorFormatado"));

                var linhaQuantidade = CriarLinha();
                // Same page-level lookup as the value row, but on IsResgate; the two flags are
                // read independently, so if both are true both rows show, and if neither is,
                // neither does.
                linhaQuantidade.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsResgate", source: page));
                linhaQuantidade.Children.Add(CriarRotulo("Quantidade Solicitada"));
                linhaQuantidade.Children.Add(CriarValor("QuantidadeFormatada"));

                var linhaSituacao = CriarLinha();
                linhaSituacao.Children.Add(CriarRotulo("Situação"));
                linhaSituacao.Children.Add(CriarValor("SituacaoTituloAgendado"));

                var btnVerOperacao = new Button();
                btnVerOperacao.StyleId = "btnVerOperacao";
                // AutomationId is what UI automation uses to locate the button; every card's
                // button carries the same value.
                btnVerOperacao.AutomationId = "btnVerOperacao";
                btnVerOperacao.Text = "Ver Operação";
                btnVerOperacao.SetValue(Button.BorderRadiusProperty, 0);
                btnVerOperacao.Margin = new Thickness(30d, 30d, 30d, 0d);
                // Unlike the rows above, whose flags come from the page, this visibility is read
                // from the list item, so the button can appear on some cards and not others.
                btnVerOperacao.SetBinding(VisualElement.IsVisibleProperty, "IsExibeBotaoVerOperacao");
                btnVerOperacao.BackgroundColor = (Color)GetResource("CorVerdeSelecionado");
                // The font sizes are OnPlatform<double> resources and the colours boxed Color values;
                // a resource of another type makes these casts throw while the cell is built.
                btnVerOperacao.FontSize = (OnPlatform<double>)GetResource("Fonte17");
                btnVerOperacao.HorizontalOptions = LayoutOptions.FillAndExpand;
                btnVerOperacao.WidthRequest = 167d;
                AutomationProperties.SetIsInAccessibleTree(btnVerOperacao, true);
                btnVerOperacao.FontFamily = "SourceSansSemiBold";
                btnVerOperacao.HeightRequest = 47d;
                // With HeightRequest 47, a corner radius of 23 is about half the height, which
                // rounds the ends into a pill shape.
                btnVerOperacao.CornerRadius = 23;
                btnVerOperacao.BorderWidth = 1d;
                btnVerOperacao.TextColor = (Color)GetResource("CorBranca");
                btnVerOperacao.BorderColor = (Color)GetResource("CorBotaoVerde");
                // The command lives on the page's view model, reached with the page as source; the
                // parameter binding "." hands the command the whole list item this card shows, so
                // the handler knows which item the button belongs to.
                btnVerOperacao.SetBinding(Button.CommandProperty, new Binding("BindingContext.VerOperacaoResgInvestCommand", source: page));
                btnVerOperacao.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // The 10 at the top separates the header from the card's top edge; the 30 at the
                // bottom leaves space under the button inside the card.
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

                // The Frame draws the white card with 8-unit rounded corners and a shadow;
                // clipping keeps children inside those corners, and zero padding lets each row set
                // its own 24-unit side insets.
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

                // Outer padding keeps 30 units on each side of the card and 30 below it, which
                // becomes the gap between consecutive cards in the list.
                var container = new StackLayout
                {
                    Padding = new Thickness(30d, 0d, 30d, 30d)
                };
                container.Children.Add(cartao);

                // The list sets this cell's binding context to its item, and that item is what
                // every relative path above resolves against.
                return new ViewCell { View = container };
            }

            /// <summary>
            /// Returns an empty row, so the caller adds the caption and the value afterwards;
            /// padding matches the page's own CriarLinha so both card kinds line up.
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

            /// <summary>
            /// Fixed caption text in the black colour resource; it binds nothing, so it reads the
            /// same on every item.
            /// </summary>
            private Label CriarRotulo(string texto)
            {
                var rotulo = new Label
                {
                    Text = texto,
                    FontSize = (OnPlatform<double>)GetResource("Fonte16"),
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

            /// <summary>
            /// Binds the text to the given path on the list item and colours it by the item's title
            /// colour, so each value appears in the card's accent colour.
            /// </summary>
            private Label CriarValor(string caminho)
            {
                var valor = new Label();
                valor.SetBinding(Label.TextProperty, caminho);
                valor.FontSize = (OnPlatform<double>)GetResource("Fonte16");
                valor.VerticalOptions = LayoutOptions.Start;
                valor.VerticalTextAlignment = TextAlignment.Start;
                valor.HorizontalTextAlignment = TextAlignment.Start;
                AutomationProperties.SetIsInAccessibleTree(valor, true);
                // EndAndExpand lets the value take the remaining width of the row and sit at its
                // right end, opposite the caption.
                valor.HorizontalOptions = LayoutOptions.EndAndExpand;
                valor.FontFamily = "SourceSansBold";
                valor.Margin = new Thickness(0d);
                valor.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
                return valor;
            }

            /// <summary>
            /// Page resources win over application resources when both define a key, so the page
            /// can override a shared colour, font size or converter for these cells only.
            /// </summary>
            private object GetResource(string key)
            {
                if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                // The application dictionary is read through its indexer without a check, so a key
                // absent from both dictionaries is not turned into null here.
                return Application.Current.Resources[key];
            }
        }

        /// <summary>
        /// Builds the reinvestment card on the page itself, so this page is the source for
        /// page-level bindings. It shares the header and card frame with the redemption card but
        /// has rows for type, percentage, reapplication date, reapplication title and status, a tap
        /// on the status row, and a button bound to another command.
        /// </summary>
        private ViewCell CriarCelulaReinvestimento()
        {
            var barraCor = new BoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 8d,
                HeightRequest = 60d
            };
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
            nomeTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(nomeTitulo, true);

            var legendaTitulo = new Label
            {
                FontSize = 18d,
                FontFamily = "SourceSansSemiBold",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            legendaTitulo.SetBinding(Label.TextProperty, "Titulo.LegendaNomeTitulo");
            legendaTitulo.SetBinding(VisualElement.IsVisibleProperty, new Binding("Titulo.LegendaNomeTitulo",
                converter: (IValueConverter)ObterRecurso("StringPreenchidaParaBoolConverter")));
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
            anoTitulo.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(anoTitulo, true);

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
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            cabecalho.Children.Add(barraCor);
            cabecalho.Children.Add(textosTitulo);

            var rotuloTipo = CriarRotulo("Tipo");
            rotuloTipo.MaxLines = 1;
            // This CriarLinha takes both labels, unlike the nested class's version, so each row is
            // built in one call.
            var linhaTipo = CriarLinha(rotuloTipo, CriarValor("DescricaoTipoReinvestimento"));

            var linhaPercentual = CriarLinha(CriarRotulo("Percentual"), CriarValor("PercentualReinvestimentoFormatado"));
            // The percentage row shows only while the page's view model reports IsReinvestimento;
            // the other rows of this card have no visibility binding and always show.
            linhaPercentual.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsReinvestimento", source: this));

            var linhaData = CriarLinha(CriarRotulo("Data da Reaplicação"), CriarValor("DataReaplicacaoFormatada"));

            // TituloReaplicacao.Nome is a two-level path; when the item's TituloReaplicacao is
            // null the binding finds no value and the label shows no text.
            var linhaTituloReaplicacao = CriarLinha(CriarRotulo("Título de Reaplicação"), CriarValor("TituloReaplicacao.Nome"));

            var linhaSituacao = CriarLinha(CriarRotulo("Situação"), CriarValor("Situacao"));
            // A single tap anywhere on the status row, caption or value, runs the page's
            // ExibirInfoMotivoSituacaoReinvCommand with the item itself as parameter.
            var toqueSituacao = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueSituacao.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExibirInfoMotivoSituacaoReinvCommand", source: this));
            toqueSituacao.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            linhaSituacao.GestureRecognizers.Add(toqueSituacao);

            var btnVerOperacaoReinv = new Button
            {
                StyleId = "btnVerOperacaoReinv",
                AutomationId = "btnVerOperacaoReinv",
                Text = "Ver Operação",
                Margin = new Thickness(30d, 30d, 30d, 0d),
                BackgroundColor = (Color)ObterRecurso("CorVerdeSelecionado"),
                FontSize = (OnPlatform<double>)ObterRecurso("Fonte17"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 167d,
                FontFamily = "SourceSansSemiBold",
                HeightRequest = 47d,
                BorderWidth = 1d,
                TextColor = (Color)ObterRecurso("CorBranca"),
                BorderColor = (Color)ObterRecurso("CorBotaoVerde")
            };
#pragma warning disable CS0618
            btnVerOperacaoReinv.SetValue(Button.BorderRadiusProperty, 0);
#pragma warning restore CS0618
            btnVerOperacaoReinv.CornerRadius = 23;
            AutomationProperties.SetIsInAccessibleTree(btnVerOperacaoReinv, true);
            // As on the redemption card, the button appears per item and its command comes from
            // the page's view model: VerOperacaoReinvCommand here against
            // VerOperacaoResgInvestCommand there, both given the item.
            btnVerOperacaoReinv.SetBinding(VisualElement.IsVisibleProperty, "IsExibeBotaoVerOperacao");
            btnVerOperacaoReinv.SetBinding(Button.CommandProperty, new Binding("BindingContext.VerOperacaoReinvCommand", source: this));
            btnVerOperacaoReinv.SetBinding(Button.CommandParameterProperty, ".");

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 0d, 30d),
                Orientation = StackOrientation.Vertical
            };
            conteudo.Children.Add(cabecalho);
            conteudo.Children.Add(linhaTipo);
            conteudo.Children.Add(linhaPercentual);
            conteudo.Children.Add(linhaData);
            conteudo.Children.Add(linhaTituloReaplicacao);
            conteudo.Children.Add(linhaSituacao);
            conteudo.Children.Add(btnVerOperacaoReinv);

            var cartao = new Frame
            {
                CornerRadius = 8f,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Margin = new Thickness(0d, 0d, 0d, 0d),
                BackgroundColor = (Color)ObterRecurso("CorBranca"),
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
        /// Padding of 24 on both sides and 20 on top with none at the bottom means the space
        /// between rows comes from the top padding alone, 20 units per row.
        /// </summary>
        private StackLayout CriarLinha(Label rotulo, Label valor)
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
        /// Same caption style as the nested class's CriarRotulo, with resources read through
        /// ObterRecurso.
        /// </summary>
        private Label CriarRotulo(string texto)
        {
            var rotulo = new Label
            {
                Text = texto,
                FontSize = (OnPlatform<double>)ObterRecurso("Fonte16"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = (Color)ObterRecurso("CorPreta"),
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            return rotulo;
        }

        /// <summary>
        /// Value label for a reinvestment row, bound to the given path and tinted by
        /// Titulo.CorTitulo, so reinvestment items also need a Titulo for the colour.
        /// </summary>
        private Label CriarValor(string caminho)
        {
            var valor = new Label
            {
                FontSize = (OnPlatform<double>)ObterRecurso("Fonte16"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "SourceSansBold",
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            valor.SetBinding(Label.TextProperty, caminho);
            valor.SetBinding(Label.TextColorProperty, "Titulo.CorTitulo");
            AutomationProperties.SetIsInAccessibleTree(valor, true);
            return valor;
        }

        /// <summary>
        /// Searches the page's own Resources first and then the application's; the nested class's
        /// GetResource does the same, which is why it holds a page reference.
        /// </summary>
        private object ObterRecurso(string chave)
        {
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }
    }
}
