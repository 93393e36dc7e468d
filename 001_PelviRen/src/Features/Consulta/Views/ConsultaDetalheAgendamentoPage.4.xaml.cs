using Microsoft.AppCenter.Analytics;
using PelviRen.Utils.Constants;
using Xamarin.Forms;

namespace PelviRen.Features.Consulta.Views
{
    public partial class ConsultaDetalheAgendamentoPage : ContentPage
    {
        public ConsultaDetalheAgendamentoPage()
        {
            InitializeComponent();

            // The event name is built from the page's type name, so renaming the class changes
            // what is reported.
            var nomePagina = AnalyticsConstants.GetNomePagina(GetType().Name);
            Analytics.TrackEvent($"{AnalyticsConstants.CLICK_ACTION}-{nomePagina} - carregou");
        }

        /// <summary>
        /// This builds the card template for one reinvestment. Every binding path without an
        /// explicit source is relative to the row's item.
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
            // The bar, the bond texts and every value label bind to the same bond colour, so the
            // whole card follows the bond's colour.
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
            // The legend is hidden when its text is empty, so an empty label leaves no gap under
            // the bond name.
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
            // Keeping the label to one line leaves the rest of the row's width to the value.
            rotuloTipo.MaxLines = 1;
            var linhaTipo = CriarLinha(rotuloTipo, CriarValor("DescricaoTipoReinvestimento"));

            var linhaPercentual = CriarLinha(CriarRotulo("Percentual"), CriarValor("PercentualReinvestimentoFormatado"));
            // Visibility comes from the page's view model, not the item, so the percentage row
            // shows or hides for every card at once.
            linhaPercentual.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInvestimento", source: this));

            var linhaData = CriarLinha(CriarRotulo("Data da Reaplicação"), CriarValor("DataReaplicacaoFormatada"));

            // The nested path shows an empty value when TituloReaplicacao is null.
            var linhaTituloReaplicacao = CriarLinha(CriarRotulo("Título de Reaplicação"), CriarValor("TituloReaplicacao.Nome"));

            var linhaSituacao = CriarLinha(CriarRotulo("Situação"), CriarValor("Situacao"));
            var toqueSituacao = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, so this path reaches the page's view model; a plain path
            // would resolve against the row's reinvestment item, which has no such command.
            toqueSituacao.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExibirInfoMotivoSituacaoReinvCommand", source: this));
            // "." passes the row's item itself as the parameter, so the command knows which
            // reinvestment's status was tapped.
            toqueSituacao.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            linhaSituacao.GestureRecognizers.Add(toqueSituacao);

            var btnVerOperacaoReinv = new Button
            {
                StyleId = "btnVerOperacaoReinv",
                AutomationId = "btnVerOperacaoReinv",
                Text = "Ver Operação",
                Margin = new Thickness(30d, 30d, 30d, 0d),
                BackgroundColor = (Color)ObterRecurso("CorVerdeSelecionado"),
                FontSize = (double)ObterRecurso("Fonte17"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 167d,
                FontFamily = "SourceSansSemiBold",
                HeightRequest = 47d,
                BorderWidth = 1d,
                TextColor = (Color)ObterRecurso("CorBranca"),
                BorderColor = (Color)ObterRecurso("CorBotaoVerde")
            };
#pragma warning disable CS0618
            // The obsolete border radius is zeroed, with its warning silenced, so that only
            // CornerRadius below sets the rounding.
            btnVerOperacaoReinv.SetValue(Button.BorderRadiusProperty, 0);
#pragma warning restore CS0618
            // With HeightRequest 47, a radius of 23 is just under half the height (23.5), which
            // gives the button fully rounded ends.
            btnVerOperacaoReinv.CornerRadius = 23;
            AutomationProperties.SetIsInAccessibleTree(btnVerOperacaoReinv, true);
            // Each item decides for itself whether its card shows the operation button.
            btnVerOperacaoReinv.SetBinding(VisualElement.IsVisibleProperty, "IsExibeBotaoVerOperacao");
            // Like the status tap, the command comes from the page's view model and the parameter
            // from the row item.
            btnVerOperacaoReinv.SetBinding(Button.CommandProperty, new Binding("BindingContext.VerOperacaoReinvCommand", source: this));
            btnVerOperacaoReinv.SetBinding(Button.CommandParameterProperty, ".");

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d, 10d, 0d, 30d),
                Orientation = StackOrientation.Vertical
            };
            // The order of these children is the top-to-bottom order of the card.
            conteudo.Children.Add(cabecalho);
            conteudo.Children.Add(linhaTipo);
            conteudo.Children.Add(linhaPercentual);
            conteudo.Children.Add(linhaData);
            conteudo.Children.Add(linhaTituloReaplicacao);
            conteudo.Children.Add(linhaSituacao);
            conteudo.Children.Add(btnVerOperacaoReinv);

            // IsClippedToBounds keeps children inside the 8-unit rounded corners.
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

            // The padding on the container, not the frame's margin, keeps cards apart and away
            // from the screen edges.
            return new ViewCell { View = container };
        }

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

        private Label CriarRotulo(string texto)
        {
            var rotulo = new Label
            {
                Text = texto,
                FontSize = (double)ObterRecurso("Fonte16"),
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

        private Label CriarValor(string caminho)
        {
            var valor = new Label
            {
                FontSize = (double)ObterRecurso("Fonte16"),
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
        /// Page resources are looked up first, then application resources. The application indexer
        /// throws when the key is missing, and the casts at the call sites throw when a resource
        /// has a different type.
        /// </summary>
        private object ObterRecurso(string chave)
        {
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }
    }

}
