/*
 * Builds a summary screen in code for monthly scheduled investments. It has a list of title cards,
 * a header with the institution name, a footer with the total and a confirm button, and a busy
 * overlay. Every value comes through bindings on the page's BindingContext: ListaTitulosResumo,
 * InstituicaoFinanceiraNome, TotalAgendadoMensal, IsBusy and ConfirmarCommand. List rows are built
 * by the nested template class, which gets the page through parentValues. It uses the page to look
 * up resources and to find the page by the name registered in its name scope.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PelviRen.Features.RendaMais.Views
{
    public partial class RendaMaisResumoAgendamentoMensalPage : ContentPage
    {
        /// <summary>
        /// Holds the page itself. Its name matches the string the row template passes to
        /// FindReference, so keep the two in step if either is renamed.
        /// </summary>
        private RendaMaisResumoAgendamentoMensalPage TelaRendaMaisResumoAgendamentoMensalPage;
        private StackLayout stkPrincipal;
        private ListView rptTitulosCarrinho;
        private Frame frmTotalLiquido;
        private Label lblValorTotal;
        private Button btnConfirmarInvestimento;
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        /// <summary>
        /// The constructor only builds the visual tree; the BindingContext must be set by the
        /// caller for any binding to show data.
        /// </summary>
        public RendaMaisResumoAgendamentoMensalPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads only Application.Current.Resources, never the page's own Resources. A key whose
        /// stored type differs from T fails the cast with InvalidCastException; that is why colors
        /// stored as OnPlatform&lt;Color&gt; are fetched as such and then cast to Color.
        /// </summary>
        private static T Recurso<T>(string chave)
        {
            return (T)Application.Current.Resources[chave];
        }

        /// <summary>
        /// Places stkPrincipal and the overlay in row 0 of one Grid, with the overlay added second
        /// so it is drawn on top while visible. IsBusy drives three things: it hides and shows the
        /// overlay, runs the indicator, and disables the confirm button through
        /// BooleanInvertConverter. The name scope is registered before any row exists, so rows
        /// created later can resolve the page by name.
        /// </summary>
        private void InitializeComponent()
        {
            TelaRendaMaisResumoAgendamentoMensalPage = this;
            // The item template finds the page by this name to bind the date and month count.
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName(nameof(TelaRendaMaisResumoAgendamentoMensalPage), this);
            Title = "Resumo Agendamentos Mensais";
            BackgroundColor = ((Color)Recurso<OnPlatform<Color>>("CorCinzaClaro"));
            NavigationPage.SetBackButtonTitle(this, "");

            stkPrincipal = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ((Color)Recurso<OnPlatform<Color>>("CorCinzaClaro"))
            };
            Grid.SetRow(stkPrincipal, 0);

            var stkCabecalho = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30, 30, 30, 20)
            };

            var lblInstituicaoTitulo = new Label
            {
                Text = "Instituição financeira",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = Recurso<Color>("CorAzulMarinhoForte")
            };
            stkCabecalho.Children.Add(lblInstituicaoTitulo);

            var lblInstituicaoNome = new Label
            {
                BackgroundColor = Recurso<Color>("CorCinzaClaroTransparente"),
                TextColor = Recurso<Color>("CorPreta"),
                FontFamily = "SourceSansRegular",
                FontSize = 18,
                HeightRequest = 58,
                Margin = new Thickness(0, 20, 0, 30),
                Padding = new Thickness(20, 0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
            lblInstituicaoNome.SetBinding(Label.TextProperty, "InstituicaoFinanceiraNome");
            AutomationProperties.SetIsInAccessibleTree(lblInstituicaoNome, true);
            stkCabecalho.Children.Add(lblInstituicaoNome);

            var lblTitulos = new Label
            {
                Text = "Título(s)",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold",
                TextColor = Recurso<Color>("CorAzulMarinhoForte")
            };
            AutomationProperties.SetIsInAccessibleTree(lblTitulos, true);
            stkCabecalho.Children.Add(lblTitulos);

            var stkCabecalhoLista = new StackLayout();
            stkCabecalhoLista.Children.Add(stkCabecalho);

            rptTitulosCarrinho = new ListView
            {
                AutomationId = "rptTitulosCarrinho",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = ((Color)Recurso<OnPlatform<Color>>("CorCinzaClaro")),
                Header = stkCabecalhoLista,
                ItemTemplate = new DataTemplate(CriarTemplateTitulo)
            };
            rptTitulosCarrinho.SetBinding(ListView.ItemsSourceProperty, "ListaTitulosResumo");
            stkPrincipal.Children.Add(rptTitulosCarrinho);

            frmTotalLiquido = new Frame
            {
                AutomationId = "frmTotalLiquido",
                CornerRadius = 0,
                HasShadow = true,
                IsClippedToBounds = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(30, 20, 30, 30),
                Margin = new Thickness(0),
                BackgroundColor = Recurso<Color>("CorFundoBottomNav")
            };

            var stkTotal = new StackLayout();

            var stkValorTotal = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0)
            };

            var lblValorTotalTitulo = new Label
            {
                Text = "Valor total",
                TextColor = Recurso<Color>("CorBranca"),
                FontSize = ((double)Recurso<OnPlatform<double>>("Fonte18")),
                FontFamily = "SourceSansRegular",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetIsInAccessibleTree(lblValorTotalTitulo, true);
            stkValorTotal.Children.Add(lblValorTotalTitulo);

            lblValorTotal = new Label
            {
                AutomationId = "lblValorTotal",
                TextColor = Recurso<Color>("CorBranca"),
                FontSize = ((double)Recurso<OnPlatform<double>>("Fonte18")),
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblValorTotal.SetBinding(Label.TextProperty, "TotalAgendadoMensal");
            AutomationProperties.SetIsInAccessibleTree(lblValorTotal, true);
            stkValorTotal.Children.Add(lblValorTotal);

            stkTotal.Children.Add(stkValorTotal);

            btnConfirmarInvestimento = new Button
            {
                Text = "Confirmar",
                FontSize = 18,
                FontFamily = "SourceSansSemiBold"
            };
            btnConfirmarInvestimento.SetValue(Button.BorderRadiusProperty, 0);
            btnConfirmarInvestimento.BorderWidth = 1;
            btnConfirmarInvestimento.CornerRadius = 23;
            btnConfirmarInvestimento.AutomationId = "btnConfirmarInvestimento";
            AutomationProperties.SetIsInAccessibleTree(btnConfirmarInvestimento, true);
            btnConfirmarInvestimento.Margin = new Thickness(0, 0, 0, 0);
            btnConfirmarInvestimento.Opacity = 100;
            btnConfirmarInvestimento.SetBinding(VisualElement.IsEnabledProperty,
                new Binding("IsBusy", converter: Recurso<IValueConverter>("BooleanInvertConverter")));
            btnConfirmarInvestimento.BackgroundColor = Recurso<Color>("CorBranca");
            btnConfirmarInvestimento.TextColor = Recurso<Color>("CorVerdeSelecionado");
            btnConfirmarInvestimento.BorderColor = Recurso<Color>("CorBotaoVerde");
            btnConfirmarInvestimento.SetBinding(Button.CommandProperty, "ConfirmarCommand");
            btnConfirmarInvestimento.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkTotal.Children.Add(btnConfirmarInvestimento);

            frmTotalLiquido.Content = stkTotal;
            stkPrincipal.Children.Add(frmTotalLiquido);

            vwIndicadorAtividade = new ContentView();
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = Recurso<Color>("CorBranca");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade = new ActivityIndicator
            {
                Color = ((Color)Recurso<OnPlatform<Color>>("CorAzulMarinho")),
                WidthRequest = 50,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            var grdConteudo = new Grid();
            grdConteudo.Children.Add(stkPrincipal);
            grdConteudo.Children.Add(vwIndicadorAtividade);

            Content = grdConteudo;
        }

        
        /// <summary>
        /// DataTemplate calls this factory for each cell it creates. The page is passed as the only
        /// parent, so resource lookups try the page's Resources before the application's.
        /// </summary>
        private object CriarTemplateTitulo() => new CartaoTituloTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class CartaoTituloTemplate
        {
            /// <summary>
            /// Searched in array order by FindResource and FindReference; the first match wins.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new ViewCell whose bindings resolve against the list item, with two
            /// exceptions: the date and month-count labels, which rebind their BindingContext to
            /// the page's. The resulting card is a header with a colored bar, name, optional
            /// caption and year, followed by four caption/value rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell cell = new ViewCell();

                StackLayout StackPrincipal = new StackLayout
                {
                    Padding = new Thickness(30, 0, 30, 30)
                };

                Frame DetailFrame = new Frame
                {
                    CornerRadius = 8,
                    HasShadow = true,
                    IsClippedToBounds = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = (Color)FindResource("CorBranca")
                };

                StackLayout DetailStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 10, 0, 30),
                    Orientation = StackOrientation.Vertical
                };

                StackLayout HeaderStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                // Thin vertical bar whose color follows the item's CorTitulo, the same property
                // that colors the header labels and the values.
                BoxView BoxViewMarcacaoTituloResgate = new BoxView
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 8,
                    HeightRequest = 60
                };
                BoxViewMarcacaoTituloResgate.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CorTitulo"));
                HeaderStack.Children.Add(BoxViewMarcacaoTituloResgate);

                StackLayout TitleStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(16, 0, 0, 0)
                };

                Label LabelNomeTitulo = new Label();
                LabelNomeTitulo.SetBinding(Label.TextProperty, new Binding("NomeTituloFormatado"));
                LabelNomeTitulo.FontSize = 20;
                LabelNomeTitulo.FontFamily = "SourceSansRegular";
                LabelNomeTitulo.TextTransform = TextTransform.Uppercase;
                LabelNomeTitulo.HorizontalOptions = LayoutOptions.Start;
                AutomationProperties.SetIsInAccessibleTree(LabelNomeTitulo, true);
                LabelNomeTitulo.HorizontalTextAlignment = TextAlignment.Start;
                LabelNomeTitulo.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                TitleStack.Children.Add(LabelNomeTitulo);

                Label LabelLegendaTitulo = new Label();
                LabelLegendaTitulo.SetBinding(Label.TextProperty, new Binding("LegendaNomeTitulo"));
                // The caption is shown only when the converter judges LegendaNomeTitulo filled. If
                // the converter key is missing from both page and application resources,
                // FindResource throws while the cell is built.
                LabelLegendaTitulo.SetBinding(VisualElement.IsVisibleProperty, new Binding("LegendaNomeTitulo", converter: (IValueConverter)FindResource("StringPreenchidaParaBoolConverter")));
                LabelLegendaTitulo.FontSize = 18;
                LabelLegendaTitulo.FontFamily = "SourceSansSemiBold";
                LabelLegendaTitulo.TextTransform = TextTransform.Uppercase;
                LabelLegendaTitulo.HorizontalOptions = LayoutOptions.Start;
                LabelLegendaTitulo.HorizontalTextAlignment = TextAlignment.Start;
                LabelLegendaTitulo.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                TitleStack.Children.Add(LabelLegendaTitulo);

                Label LabelAno = new Label();
                LabelAno.SetBinding(Label.TextProperty, new Binding("AnoTitulo"));
                LabelAno.FontSize = 28;
                LabelAno.VerticalOptions = LayoutOptions.StartAndExpand;
                LabelAno.HorizontalTextAlignment = TextAlignment.Start;
                AutomationProperties.SetIsInAccessibleTree(LabelAno, true);
                LabelAno.HorizontalOptions = LayoutOptions.StartAndExpand;
                LabelAno.FontFamily = "SourceSansBold";
                LabelAno.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                TitleStack.Children.Add(LabelAno);

                HeaderStack.Children.Add(TitleStack);
                DetailStack.Children.Add(HeaderStack);

                // Each detail row puts a caption at the start and a value pushed to the end by
                // EndAndExpand.
                StackLayout HorizontalStackLayout = CreateRow();

                Label LabelTotalTitulos = CreateCaption("Quantidade");
                HorizontalStackLayout.Children.Add(LabelTotalTitulos);

                Label LabelQuantidadeTotaldoTitulo = CreateValue();
                LabelQuantidadeTotaldoTitulo.SetBinding(Label.TextProperty, new Binding("QtdDoTituloAInvestir"));
                LabelQuantidadeTotaldoTitulo.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                HorizontalStackLayout.Children.Add(LabelQuantidadeTotaldoTitulo);

                DetailStack.Children.Add(HorizontalStackLayout);

                StackLayout HorizontalStackLayout2 = CreateRow();

                Label LabelTotalTitulosPrimAplicacao = CreateCaption("Data do 1º agendamento ");
                LabelTotalTitulosPrimAplicacao.MaxLines = 1;
                HorizontalStackLayout2.Children.Add(LabelTotalTitulosPrimAplicacao);

                Label LabelDataTituloPrimAplicacao = CreateValue();
                LabelDataTituloPrimAplicacao.SetBinding(Label.TextProperty, new Binding("DataPrimAplicacao"));
                // Makes this label's BindingContext follow the page's BindingContext instead of
                // the row item. DataPrimAplicacao is therefore read from the page context. So is
                // CorTitulo on the next binding, so its color comes from the page context, not
                // from the item.
                LabelDataTituloPrimAplicacao.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindReference("TelaRendaMaisResumoAgendamentoMensalPage")));
                LabelDataTituloPrimAplicacao.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                HorizontalStackLayout2.Children.Add(LabelDataTituloPrimAplicacao);

                DetailStack.Children.Add(HorizontalStackLayout2);

                StackLayout HorizontalStackLayout3 = CreateRow();

                Label LabelTotalTitulosTipos = CreateCaption("Tipo do agendamento ");
                LabelTotalTitulosTipos.MaxLines = 1;
                HorizontalStackLayout3.Children.Add(LabelTotalTitulosTipos);

                Label LabelTipoAgendamentoValor = CreateValue();
                // Fixed text with no binding; every card shows "Mensal".
                LabelTipoAgendamentoValor.Text = "Mensal";
                LabelTipoAgendamentoValor.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                HorizontalStackLayout3.Children.Add(LabelTipoAgendamentoValor);

                DetailStack.Children.Add(HorizontalStackLayout3);

                StackLayout HorizontalStackLayout4 = CreateRow();

                Label LabelTotalTitulosQuantidade = CreateCaption("Quantidade de meses");
                LabelTotalTitulosQuantidade.MaxLines = 1;
                HorizontalStackLayout4.Children.Add(LabelTotalTitulosQuantidade);

                Label LabelQuantidadeQdeMeses = CreateValue();
                LabelQuantidadeQdeMeses.SetBinding(Label.TextProperty, new Binding("QuantidadeMeses"));
                // Same rebinding as the date label: QuantidadeMeses and CorTitulo here are read
                // from the page's BindingContext, so all cards show the same month count.
                LabelQuantidadeQdeMeses.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindReference("TelaRendaMaisResumoAgendamentoMensalPage")));
                LabelQuantidadeQdeMeses.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
                HorizontalStackLayout4.Children.Add(LabelQuantidadeQdeMeses);

                DetailStack.Children.Add(HorizontalStackLayout4);

                DetailFrame.Content = DetailStack;
                StackPrincipal.Children.Add(DetailFrame);
                cell.View = StackPrincipal;
                return cell;
            }

            /// <summary>
            /// Shared row layout: 24 units of horizontal padding and 20 above, so the rows stack
            /// with an even gap.
            /// </summary>
            private static StackLayout CreateRow()
            {
                return new StackLayout
                {
                    Padding = new Thickness(24, 20, 24, 0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }

            /// <summary>
            /// Captions are black and use Fonte16. That resource must be an
            /// OnPlatform&lt;double&gt;, because the double cast on the value is made after casting
            /// it to OnPlatform&lt;double&gt;, and another stored type throws.
            /// </summary>
            private Label CreateCaption(string text)
            {
                Label label = new Label
                {
                    Text = text,
                    FontSize = (double)(OnPlatform<double>)FindResource("Fonte16"),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = "SourceSansRegular",
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = (Color)FindResource("CorPreta"),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Marks the caption as a node that screen readers announce.
                AutomationProperties.SetIsInAccessibleTree(label, true);
                return label;
            }

            /// <summary>
            /// Value labels get no text color here; each caller binds TextColor to CorTitulo.
            /// </summary>
            private Label CreateValue()
            {
                Label label = new Label
                {
                    FontSize = (double)(OnPlatform<double>)FindResource("Fonte16"),
                    VerticalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontFamily = "SourceSansBold",
                    Margin = new Thickness(0, 0, 0, 0)
                };
                AutomationProperties.SetIsInAccessibleTree(label, true);
                return label;
            }

            /// <summary>
            /// Checks the Resources of each VisualElement in parentValues first, then
            /// Application.Current.Resources. For example, a key missing on the page but present in
            /// the app falls through to the application value. A key found in neither throws
            /// KeyNotFoundException naming the key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // Parents that are not VisualElements, or that have no Resources, are
                        // skipped rather than failing.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                {
                    return applicationValue;
                }

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// Resolves a name through each Element parent's name scope. With the page as parent
            /// this finds the page under the name registered in InitializeComponent. It throws
            /// KeyNotFoundException if no parent yields a non-null result.
            /// </summary>
            private object FindReference(string name)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is Element element)
                        {
                            // A null result means the name was not found in this parent's scope,
                            // so the loop moves on to the next parent.
                            object found = element.FindByName<object>(name);
                            if (found != null)
                            {
                                return found;
                            }
                        }
                    }
                }

                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
