/*
 * Builds the card for one redemption-cart item entirely in code. Displayed data comes from Titulo
 * paths on the card's binding context, and the amount entry writes back to
 * Titulo.ValorOperacaoInformadoCarrinho two-way. Every tap runs a command on the nearest ancestor
 * whose binding context is a ResgatarCarrinhoViewModel and passes the card's own context as the
 * parameter. Colours and fonts come from application resources, so those resources must be loaded
 * before the constructor runs.
 */
using PelviRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelviRen.CustomRenderers;
using PelviRen.Features.Resgatar.Views.ViewModel;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Svg;

namespace PelviRen.Features.Resgatar.Views.Cell
{
    public partial class ResgatarCarrinhoCell : StackLayout
    {
        private StackLayout btnDiminuirQuantidade;
        private StackLayout btnAumentarQuantidade;
        private StackLayout btnResgatarTudo;
        private StackLayout btnRemover;
        private ResgatarCarrinhoCell Cell;

        public ResgatarCarrinhoCell()
        {
            // InitializeComponent assigns the four button fields, so it must run first; otherwise
            // InitAutomation would receive null elements.
            InitializeComponent();
            InitAutomation();
        }

        void InitAutomation()
        {
            this.SetAutomationProperty(btnAumentarQuantidade, true, "Aumentar quantidade, Botão");
            this.SetAutomationProperty(btnDiminuirQuantidade, true, "Diminuir quantidade, Botão");
            this.SetAutomationProperty(btnRemover,            true, "Remover Item, Botão");
            this.SetAutomationProperty(btnResgatarTudo,       true, "Resgatar Tudo, Botão");
        }

        /// <summary>
        /// In the quantity row the two 33-unit columns are fixed and the star column takes the
        /// rest, so a 300-unit row leaves 234 for the entry. The details grid splits 0.6 to 0.4,
        /// giving 180 and 120 on 300 units. The underline's -20 top margin pulls it up beneath the
        /// entry.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            AutomationProperties.SetIsInAccessibleTree(this, false);

            var contorno = new StackLayout { Padding = new Thickness(30d, 12d, 30d, 12d) };
            AutomationProperties.SetIsInAccessibleTree(contorno, false);

            var frame = new Frame
            {
                CornerRadius = 8f,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                BackgroundColor = Recurso<Color>("CorBranca")
            };
            AutomationProperties.SetIsInAccessibleTree(frame, false);

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 0d, 30d),
                Orientation = StackOrientation.Vertical
            };
            AutomationProperties.SetIsInAccessibleTree(conteudo, false);

            // Cabeçalho com a faixa colorida e o nome do título
            var cabecalho = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var faixa = new BoxView
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 8d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            faixa.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Titulo.CorTitulo"));
            cabecalho.Children.Add(faixa);

            var nomeTitulo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(16d, 0d, 0d, 0d)
            };

            var lblNome = new Label
            {
                FontSize = 20d,
                FontFamily = "SourceSansRegular",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            AutomationProperties.SetIsInAccessibleTree(lblNome, true);
            lblNome.SetBinding(Label.TextProperty, new Binding("Titulo.NomeTituloFormatado"));
            lblNome.SetBinding(Label.TextColorProperty, new Binding("Titulo.CorTitulo"));
            nomeTitulo.Children.Add(lblNome);

            var lblLegenda = new Label
            {
                FontSize = 18d,
                FontFamily = "SourceSansSemiBold",
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lblLegenda.SetBinding(Label.TextProperty, new Binding("Titulo.LegendaNomeTitulo"));
            lblLegenda.SetBinding(VisualElement.IsVisibleProperty, new Binding("Titulo.LegendaNomeTitulo", converter: Recurso<IValueConverter>("StringPreenchidaParaBoolConverter")));
            lblLegenda.SetBinding(Label.TextColorProperty, new Binding("Titulo.CorTitulo"));
            nomeTitulo.Children.Add(lblLegenda);

            var lblAno = new Label
            {
                FontSize = 28d,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansBold"
            };
            AutomationProperties.SetIsInAccessibleTree(lblAno, true);
            lblAno.SetBinding(Label.TextProperty, new Binding("Titulo.AnoTitulo"));
            lblAno.SetBinding(Label.TextColorProperty, new Binding("Titulo.CorTitulo"));
            nomeTitulo.Children.Add(lblAno);

            cabecalho.Children.Add(nomeTitulo);
            conteudo.Children.Add(cabecalho);

            // Corpo com o valor a resgatar e os detalhes
            var corpo = new StackLayout { Padding = new Thickness(24d, 10d) };

            var lblValorResgatar = new Label
            {
                Text = "Valor a resgatar (R$)",
                FontSize = 16d,
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Recurso<Color>("CorPreta")
            };
            AutomationProperties.SetIsInAccessibleTree(lblValorResgatar, true);
            corpo.Children.Add(lblValorResgatar);

            var linhaQuantidade = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };

            var gridQuantidade = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            gridQuantidade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33d) });
            gridQuantidade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120d, GridUnitType.Star) });
            gridQuantidade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33d) });

            btnDiminuirQuantidade = CriarBotaoQuantidade("btnDiminuirQuantidade", 0, "ic_diminuir.svg", "DiminuirQuantidadeCommand");
            RegistrarNome(nameScope, "btnDiminuirQuantidade", btnDiminuirQuantidade);
            gridQuantidade.Children.Add(btnDiminuirQuantidade);

            var valorInformado = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetColumn(valorInformado, 1);

            var entValorInvestimento = new TesouroBorderlessDecimalEntry
            {
                AutomationId = "entValorInvestimento",
                Placeholder = "0,00",
                PlaceholderColor = Recurso<Color>("CorPreta"),
                Keyboard = Keyboard.Numeric,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "SourceSansRegular",
                TextColor = Recurso<Color>("CorAzulMarinhoForte"),
                FontSize = ((double)Recurso<OnPlatform<double>>("Fonte26"))
            };
            Grid.SetColumn(entValorInvestimento, 1);
            AutomationProperties.SetIsInAccessibleTree(entValorInvestimento, true);
            entValorInvestimento.SetBinding(Entry.TextProperty, new Binding("Titulo.ValorOperacaoInformadoCarrinho", BindingMode.TwoWay));
            valorInformado.Children.Add(entValorInvestimento);

            var sublinhado = new Label
            {
                Text = "---------------------------",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = "SourceSansRegular",
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0d, -20d, 0d, 0d),
                TextColor = Recurso<Color>("CorPreta"),
                FontSize = ((double)Recurso<OnPlatform<double>>("Fonte24"))
            };
            Grid.SetColumn(sublinhado, 1);
            AutomationProperties.SetIsInAccessibleTree(sublinhado, false);
            valorInformado.Children.Add(sublinhado);

            gridQuantidade.Children.Add(valorInformado);

            btnAumentarQuantidade = CriarBotaoQuantidade("btnAumentarQuantidade", 2, "ic_acrescentar.svg", "AumentarQuantidadeCommand");
            RegistrarNome(nameScope, "btnAumentarQuantidade", btnAumentarQuantidade);
            gridQuantidade.Children.Add(btnAumentarQuantidade);

            linhaQuantidade.Children.Add(gridQuantidade);
            corpo.Children.Add(linhaQuantidade);

            btnResgatarTudo = new StackLayout
            {
                AutomationId = "btnResgatarTudo",
                Margin = new Thickness(0d)
            };
            RegistrarNome(nameScope, "btnResgatarTudo", btnResgatarTudo);
            btnResgatarTudo.GestureRecognizers.Add(CriarToque("SelecionaResgateTotalCommand"));

            var lblResgatarTudo = new Label
            {
                Text = "Resgatar Tudo",
                FontSize = 16d,
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextDecorations = TextDecorations.Underline,
                TextColor = Recurso<Color>("CorVerdeSelecionado")
            };
            btnResgatarTudo.Children.Add(lblResgatarTudo);
            corpo.Children.Add(btnResgatarTudo);

            var gridDetalhes = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };
            for (var linha = 0; linha < 4; linha++)
                gridDetalhes.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
            gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6d, GridUnitType.Star) });
            gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4d, GridUnitType.Star) });

            var semMargem = new Thickness(0d);
            var margemLinha = new Thickness(0d, 10d, 0d, 0d);

            gridDetalhes.Children.Add(CriarRotuloDetalhe("Valor disponível", 0, semMargem));
            gridDetalhes.Children.Add(CriarValorDetalhe("Titulo.ValorDisponivelResgateFiltradoFormatado", 0, semMargem));
            gridDetalhes.Children.Add(CriarRotuloDetalhe("Quantidade disponível", 1, margemLinha));
            gridDetalhes.Children.Add(CriarValorDetalhe("TotalQuantidadeDisponivelResgate", 1, margemLinha));
            gridDetalhes.Children.Add(CriarRotuloDetalhe("Data de vencimento", 2, margemLinha));
            gridDetalhes.Children.Add(CriarValorDetalhe("Titulo.DataVencimentoFormatada", 2, margemLinha));
            gridDetalhes.Children.Add(CriarRotuloDetalhe("Taxa rendimento (a.a.)", 3, margemLinha));
            gridDetalhes.Children.Add(CriarValorDetalhe("Titulo.TaxaResgateAnualFormatada", 3, margemLinha));
            corpo.Children.Add(gridDetalhes);

            btnRemover = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0d, 20d, 0d, 0d),
                AutomationId = "btnRemover"
            };
            RegistrarNome(nameScope, "btnRemover", btnRemover);
            btnRemover.GestureRecognizers.Add(CriarToque("RemoverItemCarrinhoCommand"));

            var imgLixeira = new Image
            {
                HeightRequest = 24d,
                WidthRequest = 24d,
                HorizontalOptions = LayoutOptions.Start,
                Source = CriarSvg("iconLixeira.svg")
            };
            btnRemover.Children.Add(imgLixeira);

            var lblRemover = new Label
            {
                Text = "Remover",
                FontSize = 16d,
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextDecorations = TextDecorations.Underline,
                TextColor = Recurso<Color>("CorVerdeSelecionado")
            };
            btnRemover.Children.Add(lblRemover);
            corpo.Children.Add(btnRemover);

            var avisoValorInvalido = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 20d, 0d, 0d)
            };
            avisoValorInvalido.SetBinding(VisualElement.IsVisibleProperty, new Binding("Titulo.IsValorMaiorQueDisponivel"));

            var lblValorInvalido = new Label
            {
                FontSize = 16d,
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextDecorations = TextDecorations.Underline,
                TextColor = Recurso<Color>("CorLaranja")
            };
            lblValorInvalido.SetBinding(Label.TextProperty, new Binding("Titulo.TextoLabelValorInvalido"));
            avisoValorInvalido.Children.Add(lblValorInvalido);
            corpo.Children.Add(avisoValorInvalido);

            conteudo.Children.Add(corpo);
            frame.Content = conteudo;
            contorno.Children.Add(frame);

            RegistrarNome(nameScope, "Cell", this);
            this.Cell = this;
            Children.Add(contorno);
        }

        private static void RegistrarNome(INameScope nameScope, string nome, Element elemento)
        {
            nameScope.RegisterName(nome, elemento);
            // An existing StyleId is kept, and only a missing one falls back to the registered
            // name.
            if (elemento.StyleId == null)
                elemento.StyleId = nome;
        }

        private static T Recurso<T>(string chave)
        {
            // This is a plain cast, so a missing key or a value of the wrong type fails here
            // rather than yielding a default.
            return (T)Application.Current.Resources[chave];
        }

        private static ImageSource CriarSvg(string arquivo)
        {
            var fonte = new SvgImageSource();
            fonte.SetValue(SvgImageSource.SourceProperty, arquivo);
            return fonte;
        }

        private static TapGestureRecognizer CriarToque(string comando)
        {
            var toque = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command comes from the ancestor view model, not the card's context, while "."
            // passes the card's own context so the view model knows which item was tapped.
            toque.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(comando, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ResgatarCarrinhoViewModel))));
            toque.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return toque;
        }

        private static StackLayout CriarBotaoQuantidade(string automationId, int coluna, string icone, string comando)
        {
            var botao = new StackLayout
            {
                AutomationId = automationId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 33d,
                HeightRequest = 33d
            };
            Grid.SetColumn(botao, coluna);

            var imagem = new Image
            {
                HeightRequest = 33d,
                WidthRequest = 33d,
                Source = CriarSvg(icone)
            };
            Grid.SetColumn(imagem, coluna);
            AutomationProperties.SetIsInAccessibleTree(imagem, false);
            // The tap is attached to the image, so only the 33 by 33 icon reacts.
            imagem.GestureRecognizers.Add(CriarToque(comando));

            botao.Children.Add(imagem);
            return botao;
        }

        private static Label CriarRotuloDetalhe(string texto, int linha, Thickness margem)
        {
            var rotulo = new Label
            {
                Text = texto,
                FontSize = 16d,
                FontFamily = "SourceSansRegular",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = margem,
                TextColor = Recurso<Color>("CorPreta")
            };
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            Grid.SetRow(rotulo, linha);
            Grid.SetColumn(rotulo, 0);
            return rotulo;
        }

        private static Label CriarValorDetalhe(string caminho, int linha, Thickness margem)
        {
            var valor = new Label
            {
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "SourceSansRegular",
                Margin = margem
            };
            AutomationProperties.SetIsInAccessibleTree(valor, true);
            Grid.SetRow(valor, linha);
            Grid.SetColumn(valor, 1);
            valor.SetBinding(Label.TextProperty, new Binding(caminho));
            // Values take the title's colour, while labels in column 0 use the fixed black
            // resource.
            valor.SetBinding(Label.TextColorProperty, new Binding("Titulo.CorTitulo"));
            return valor;
        }
    }
}
