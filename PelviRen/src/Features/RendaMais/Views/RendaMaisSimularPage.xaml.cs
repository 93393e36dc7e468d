/*
 * Builds the page's item template in code, not XAML, so each entry of cvTitulos shows as a
 * rounded, shadowed white frame with the item's Titulo.AnoTitulo centred in it. Colours are looked
 * up by key, first in the page's resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisSimularPage : ContentPage
    {
        public RendaMaisSimularPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which is what assigns cvTitulos from the XAML.
            cvTitulos.ItemTemplate = CriarTemplateAnoTitulo();
        }

        private DataTemplate CriarTemplateAnoTitulo()
        {
            // The factory runs once per item, so each item gets its own Frame and Label instead of
            // sharing one.
            return new DataTemplate(CriarFrameAnoTitulo);
        }

        private Frame CriarFrameAnoTitulo()
        {
            var lblAnoTitulo = new Label
            {
                StyleId = "lblAnoTitulo",
                FontFamily = "SourceSansSemiBold",
                FontSize = 18,
                TextColor = ObterCor("CorCinzaLegenda"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The path is resolved against each item's BindingContext, so items need a Titulo
            // whose AnoTitulo supplies the text.
            lblAnoTitulo.SetBinding(Label.TextProperty, "Titulo.AnoTitulo");

            var conteudo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            conteudo.Children.Add(lblAnoTitulo);

            var frameSelectedItem = new Frame
            {
                StyleId = "frameSelectedItem",
                BorderColor = ObterCor("CorCinzaLegenda"),
                WidthRequest = 69,
                HeightRequest = 54,
                CornerRadius = 10,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 10, 0),
                HasShadow = true,
                BackgroundColor = ObterCor("CorBranca"),
                Content = conteudo
            };

            // Each frame gets its own name scope, so looking up these names on one item's frame
            // finds that item's controls without clashing across items.
            var escopo = new NameScope();
            NameScope.SetNameScope(frameSelectedItem, escopo);
            ((INameScope)escopo).RegisterName("frameSelectedItem", frameSelectedItem);
            ((INameScope)escopo).RegisterName("lblAnoTitulo", lblAnoTitulo);

            return frameSelectedItem;
        }

        private Color ObterCor(string chave)
        {
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
            {
                return (Color)valor;
            }

            // Without a page-level entry, the key must exist in the application resources and hold
            // a Color, or the lookup or cast fails.
            return (Color)Application.Current.Resources[chave];
        }
    }
}
