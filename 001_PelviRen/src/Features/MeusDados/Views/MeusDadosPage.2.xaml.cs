using Xamarin.Forms;

namespace PelviRen.Features.MeusDados.Views
{
    public partial class MeusDadosPage : ContentPage
    {
        /// <summary>
        /// Builds one card for the list: a ViewCell wrapping a Frame. Returned as object so it can
        /// serve as a DataTemplate factory; each call creates fresh views, so cells share no state.
        /// </summary>
        private object LoadDataTemplate()
        {
            var lblNomeInstituicao = new Label
            {
                AutomationId = "lblNomeInstituicao",
                FontSize = 18,
                TextColor = ObterCor("CorAzulMarinhoForte"),
                FontFamily = "SourceSansSemiBold"
            };
            lblNomeInstituicao.SetBinding(Label.TextProperty, "Nome");
            AutomationProperties.SetIsInAccessibleTree(lblNomeInstituicao, true);

            var stackNome = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            stackNome.Children.Add(lblNomeInstituicao);

            var lblTituloCodigo = new Label
            {
                Text = "Código do Investidor:",
                FontSize = 16,
                TextColor = ObterCor("CorPreta"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloCodigo, true);

            var lblCodigoInv = new Label
            {
                AutomationId = "lblCodigoInv",
                Margin = new Thickness(0),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "SourceSansBold",
                TextColor = ObterCor("CorAzulMarinhoForte")
            };
            // Binds through the nested DadosOperacaoInstituicao object; if that is null the
            // binding yields no value and the label stays empty rather than throwing.
            lblCodigoInv.SetBinding(Label.TextProperty, "DadosOperacaoInstituicao.CodigoCliente");
            AutomationProperties.SetIsInAccessibleTree(lblCodigoInv, true);

            var stackCodigo = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            stackCodigo.Children.Add(lblTituloCodigo);
            stackCodigo.Children.Add(lblCodigoInv);

            var lblTituloTaxa = new Label
            {
                Text = "Taxa da Inst. Financeira:",
                FontSize = 16,
                TextColor = ObterCor("CorPreta"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            };
            AutomationProperties.SetIsInAccessibleTree(lblTituloTaxa, true);

            // Reuses the AutomationId of the investor code label, so UI tests locating
            // "lblCodigoInv" can match either label.
            var lblTaxa = new Label
            {
                AutomationId = "lblCodigoInv",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = "SourceSansBold",
                TextColor = ObterCor("CorAzulMarinhoForte")
            };
            lblTaxa.SetBinding(Label.TextProperty, "DadosOperacaoInstituicao.TaxaAgenteFormatada");
            AutomationProperties.SetIsInAccessibleTree(lblTaxa, true);

            // No bottom margin, unlike the rows above, since the frame padding closes the card.
            var stackTaxa = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackTaxa.Children.Add(lblTituloTaxa);
            stackTaxa.Children.Add(lblTaxa);

            var stackConteudo = new StackLayout
            {
                Padding = new Thickness(24, 30, 24, 30)
            };
            stackConteudo.Children.Add(stackNome);
            stackConteudo.Children.Add(stackCodigo);
            stackConteudo.Children.Add(stackTaxa);

            // Padding is zero so the inner stack sets all spacing; IsClippedToBounds keeps content
            // inside the rounded corners.
            var frame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 8,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                OutlineColor = ObterCor("CorBordaFrame"),
                Margin = new Thickness(0, 0, 0, 30),
                Content = stackConteudo
            };

            // ViewCell is required because the template feeds a ListView, which expects cells
            // rather than bare views.
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Looks up a colour in the page resources first, then the application resources, so a
        /// page-level key overrides the shared one.
        /// </summary>
        private Color ObterCor(string chave)
        {
            object valor;
            // The cast assumes the resource is a Color; a key holding another type throws
            // InvalidCastException.
            if (Resources != null && Resources.TryGetValue(chave, out valor))
                return (Color)valor;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(chave, out valor))
                return (Color)valor;
            // A missing key falls back to Color.Default, the platform's default colour, instead of
            // failing.
            return Color.Default;
        }
    }
}
