/*
 * Shows a list of semestral rates as cards. The page loads its XAML, then gives the list lvTaxas a
 * DataTemplate whose factory builds each card in code. For every cell the list creates,
 * LoadDataTemplate makes a fresh ViewCell holding a framed four-row grid. The rows are the
 * institution name, the financial-institution rate, the B3 rate and a total, and each value is
 * bound by path against the item the list gives that cell. Every colour and most font sizes come
 * from Application.Current.Resources, so those keys must exist with matching types before the
 * first cell is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Consulta.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsultaTaxaSemestralPage : ContentPage
	{
		public ConsultaTaxaSemestralPage ()
		{
			// InitializeComponent must run first because it creates lvTaxas from the XAML; setting
			// ItemTemplate before it would dereference a null field.
			InitializeComponent ();
			// The cards come from TaxaItemTemplate, which binds the fields TaxaSemestral has.
			lvTaxas.ItemTemplate = new DataTemplate(new TaxaItemTemplate().LoadDataTemplate);
		}

        private sealed partial class TaxaItemTemplate
        {
            /// <summary>
            /// Passed to DataTemplate as a Func&lt;object&gt;, so it is called for each cell the
            /// ListView creates. It must return new views on every call, because a view can have
            /// only one parent. The cell's BindingContext becomes the list item, and the relative
            /// paths below resolve against it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Row 0 of the card. The resource indexer throws if "CorAzulMarinhoForte" is
                // missing, and the cast throws if that entry is not a Color.
                var nomeInstituicao = new Label
                {
                    AutomationId = "lblNomeInstituicao",
                    FontFamily = "SourceSansSemiBold",
                    FontSize = 18,
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0, 0, 0, 10)
                };
                // Dotted path: Nome is read from the item's Instituicao property, and a null
                // Instituicao leaves the label without text instead of throwing.
                nomeInstituicao.SetBinding(Label.TextProperty, "Instituicao.Nome");
                // Exposes the label to screen readers; each label below gets the same call.
                AutomationProperties.SetIsInAccessibleTree(nomeInstituicao, true);
                // Attached property read by the Grid the label is added to later; without it every
                // child would sit in row 0 and overlap.
                Grid.SetRow(nomeInstituicao, 0);

                // "Fonte15" is an OnPlatform<double> in the application resources; the cast below
                // gives this platform's size.
                var rotuloTaxaIF = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    Text = "Taxa Instituição financeira",
                    FontFamily = "SourceSansRegular",
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.Start
                };
                AutomationProperties.SetIsInAccessibleTree(rotuloTaxaIF, true);

                // EndAndExpand lets this label take the leftover width of its horizontal row. With
                // End text alignment, that pushes the value to the right edge, opposite its
                // caption.
                var valorTaxaIF = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontFamily = "SourceSansBold"
                };
                // The text is shown exactly as the bound property gives it; no converter or
                // StringFormat is applied here.
                valorTaxaIF.SetBinding(Label.TextProperty, "Taxas.ValorTaxaIFFormatado");
                AutomationProperties.SetIsInAccessibleTree(valorTaxaIF, true);

                // Caption and value share one horizontal row, placed in grid row 1. Its 5-unit top
                // and bottom margins space it from the neighbouring rows.
                var linhaTaxaIF = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 5),
                    Children =
                    {
                        rotuloTaxaIF,
                        valorTaxaIF
                    }
                };
                Grid.SetRow(linhaTaxaIF, 1);

                // Same caption-and-value layout as the financial-institution row, placed in grid
                // row 2.
                var rotuloTaxaB3 = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    Text = "Taxa da B3",
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = "SourceSansRegular"
                };
                AutomationProperties.SetIsInAccessibleTree(rotuloTaxaB3, true);

                var valorTaxaB3 = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontFamily = "SourceSansBold"
                };
                valorTaxaB3.SetBinding(Label.TextProperty, "Taxas.ValorTaxaB3Formatado");
                AutomationProperties.SetIsInAccessibleTree(valorTaxaB3, true);

                var linhaTaxaB3 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 5),
                    Children =
                    {
                        rotuloTaxaB3,
                        valorTaxaB3
                    }
                };
                Grid.SetRow(linhaTaxaB3, 2);

                var rotuloTotal = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    Text = "Total",
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontFamily = "SourceSansRegular"
                };
                AutomationProperties.SetIsInAccessibleTree(rotuloTotal, true);

                var valorTotal = new Label
                {
                    FontSize = (OnPlatform<double>)Xamarin.Forms.Application.Current.Resources["Fonte15"],
                    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["CorAzulMarinhoForte"],
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontFamily = "SourceSansBold"
                };
                // This path starts from the item's Totalizador object rather than Taxas, so the
                // total comes from a different property of the item.
                valorTotal.SetBinding(Label.TextProperty, "Totalizador.ValorTaxaB3Formatado");
                AutomationProperties.SetIsInAccessibleTree(valorTotal, true);

                // The last row keeps only a top margin, so nothing is added between it and the
                // bottom edge of the frame.
                var linhaTotal = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 0),
                    Children =
                    {
                        rotuloTotal,
                        valorTotal
                    }
                };
                Grid.SetRow(linhaTotal, 3);

                // The outer StackLayout paints the grey background and keeps 30 units on every
                // side around the Frame. The Frame's 8-unit corner radius gives the card its
                // rounded shape.
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["CorCinzaFundo"],
                        Padding = new Thickness(30, 30, 30, 30),
                        Children =
                        {
                            new Frame
                            {
                                // The four row definitions match the Grid.SetRow indexes 0 to 3
                                // set above, so adding a line to the card means adding a
                                // definition and a row index together.
                                Content = new Grid
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    RowDefinitions =
                                    {
                                        new RowDefinition
                                        {
                                            // Auto sizes each row to its content, so a long
                                            // institution name that wraps makes row 0 taller
                                            // instead of being clipped.
                                            Height = GridLength.Auto
                                        },
                                        new RowDefinition
                                        {
                                            Height = GridLength.Auto
                                        },
                                        new RowDefinition
                                        {
                                            Height = GridLength.Auto
                                        },
                                        new RowDefinition
                                        {
                                            Height = GridLength.Auto
                                        }
                                    },
                                    Children =
                                    {
                                        nomeInstituicao,
                                        linhaTaxaIF,
                                        linhaTaxaB3,
                                        linhaTotal
                                    }
                                },
                                CornerRadius = 8
                            }
                        }
                    }
                };
            }
        }
	}
}
