/*
 * Builds in code the row template for a list: each row is a white rounded card with a colored bar,
 * title, optional caption, year, quantity, first scheduling date and a fixed schedule type. The
 * page constructor creates one template object that holds the page in parentValues, and the list
 * calls its LoadDataTemplate for each cell it creates. Resources and named elements are looked up
 * through that parent list. Resources not found on the page are looked up in the application's
 * resources, and any lookup that finds nothing throws XamlParseException.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views {
	public partial class RendaMaisResumoAgendamentoUnicoPage : ContentPage {

		public RendaMaisResumoAgendamentoUnicoPage() {
			InitializeComponent();
			// Must run after InitializeComponent so that rptTitulosCarrinho exists. Passing the
			// page as the only parent lets FindResource search its Resources and FindByName search
			// its name scope.
			rptTitulosCarrinho.ItemTemplate = new DataTemplate(new CartaoTituloTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
		}

		private sealed partial class CartaoTituloTemplate {
			/// <summary>
			/// Search order for resources and named objects. When null, FindResource goes straight
			/// to the application resources and FindByName always throws.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Runs once per created cell and returns a new view tree each time. Bindings given
			/// without a source resolve against the list item bound to the cell.
			/// </summary>
			internal object LoadDataTemplate() {
				var cell = new ViewCell();
				// Each cell gets its own empty name scope.
				NameScope.SetNameScope(cell, new NameScope());

				var outerLayout = new StackLayout {
					Padding = new Thickness(30, 0, 30, 30)
				};

				var card = new Frame {
					CornerRadius = 8f,
					HasShadow = true,
					IsClippedToBounds = true,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0, 0, 0, 0),
					Margin = new Thickness(0, 0, 0, 0)
				};
				// Throws XamlParseException if "CorBranca" is in neither the page nor the
				// application resources, and throws InvalidCastException if the value found is not
				// a Color.
				card.BackgroundColor = (Color)FindResource("CorBranca");

				var content = new StackLayout {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0, 10, 0, 30),
					Orientation = StackOrientation.Vertical
				};

				var header = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(0, 0, 0, 0)
				};

				var colorBar = new BoxView {
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					WidthRequest = 8,
					HeightRequest = 60
				};
				colorBar.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CorTitulo"));
				header.Children.Add(colorBar);

				var titleLayout = new StackLayout {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(16, 0, 0, 0)
				};

				var titleLabel = new Label {
					FontSize = 20,
					FontFamily = "SourceSansRegular",
					TextTransform = TextTransform.Uppercase,
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start
				};
				titleLabel.SetBinding(Label.TextProperty, new Binding("NomeTituloFormatado"));
				AutomationProperties.SetIsInAccessibleTree(titleLabel, true);
				titleLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				titleLayout.Children.Add(titleLabel);

				var captionLabel = new Label {
					FontSize = 18,
					FontFamily = "SourceSansSemiBold",
					TextTransform = TextTransform.Uppercase,
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start
				};
				captionLabel.SetBinding(Label.TextProperty, new Binding("LegendaNomeTitulo"));
				// Visibility is driven by the same caption property, passed through the converter
				// resource, so the label's visibility follows whatever the converter returns for
				// that text.
				captionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("LegendaNomeTitulo", converter: (IValueConverter)FindResource("StringPreenchidaParaBoolConverter")));
				captionLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				titleLayout.Children.Add(captionLabel);

				var yearLabel = new Label {
					FontSize = 28,
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					FontFamily = "SourceSansBold"
				};
				yearLabel.SetBinding(Label.TextProperty, new Binding("AnoTitulo"));
				AutomationProperties.SetIsInAccessibleTree(yearLabel, true);
				yearLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				titleLayout.Children.Add(yearLabel);

				header.Children.Add(titleLayout);
				content.Children.Add(header);

				var quantityLayout = CreateRowLayout();
				quantityLayout.Children.Add(CreateCaptionLabel("Quantidade", false));
				var quantityLabel = CreateValueLabel();
				quantityLabel.SetBinding(Label.TextProperty, new Binding("QtdDoTituloAInvestir"));
				quantityLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				quantityLayout.Children.Add(quantityLabel);
				content.Children.Add(quantityLayout);

				var dateLayout = CreateRowLayout();
				dateLayout.Children.Add(CreateCaptionLabel("Data do 1º agendamento ", true));
				var dateLabel = CreateValueLabel();
				dateLabel.SetBinding(Label.TextProperty, new Binding("Data"));
				// Rebinds this label's BindingContext to the BindingContext of the element named
				// "TelaRendaMaisResumoAgendamentoUnicoPage" in the page's name scope. As a result,
				// both "Data" and the "CorTitulo" color binding below resolve against that
				// context, not the row item. The lookup runs for every cell and throws if the name
				// is not registered.
				dateLabel.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindByName("TelaRendaMaisResumoAgendamentoUnicoPage")));
				dateLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				dateLayout.Children.Add(dateLabel);
				content.Children.Add(dateLayout);

				var typeLayout = CreateRowLayout();
				typeLayout.Children.Add(CreateCaptionLabel("Tipo do agendamento ", true));
				var typeLabel = CreateValueLabel();
				// Fixed text with no binding, so every row shows the same type.
				typeLabel.Text = "Único";
				typeLabel.SetBinding(Label.TextColorProperty, new Binding("CorTitulo"));
				typeLayout.Children.Add(typeLabel);
				content.Children.Add(typeLayout);

				card.Content = content;
				outerLayout.Children.Add(card);
				cell.View = outerLayout;
				return cell;
			}

			/// <summary>
			/// Every detail row uses a horizontal layout with 24 units of side padding and 20 on
			/// top, with no bottom padding.
			/// </summary>
			private StackLayout CreateRowLayout() {
				return new StackLayout {
					Padding = new Thickness(24, 20, 24, 0),
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
			}

			/// <summary>
			/// When singleLine is true, the caption is capped at one line. Otherwise it may wrap.
			/// </summary>
			private Label CreateCaptionLabel(string text, bool singleLine) {
				var label = new Label {
					Text = text
				};
				if (singleLine)
					label.MaxLines = 1;
				// "Fonte16" must be an OnPlatform<double>. Its explicit conversion yields the
				// value for the running platform.
				label.FontSize = (double)(OnPlatform<double>)FindResource("Fonte16");
				label.HorizontalOptions = LayoutOptions.Start;
				label.VerticalTextAlignment = TextAlignment.Start;
				label.FontFamily = "SourceSansRegular";
				AutomationProperties.SetIsInAccessibleTree(label, true);
				label.HorizontalTextAlignment = TextAlignment.Start;
				label.VerticalOptions = LayoutOptions.Start;
				label.TextColor = (Color)FindResource("CorPreta");
				label.Margin = new Thickness(0, 0, 0, 0);
				return label;
			}

			private Label CreateValueLabel() {
				var label = new Label();
				label.FontSize = (double)(OnPlatform<double>)FindResource("Fonte16");
				label.VerticalOptions = LayoutOptions.Start;
				label.VerticalTextAlignment = TextAlignment.Start;
				AutomationProperties.SetIsInAccessibleTree(label, true);
				label.HorizontalTextAlignment = TextAlignment.Start;
				// EndAndExpand takes the remaining row width and pushes the value to the right,
				// across from its caption.
				label.HorizontalOptions = LayoutOptions.EndAndExpand;
				label.FontFamily = "SourceSansBold";
				label.Margin = new Thickness(0, 0, 0, 0);
				return label;
			}

			/// <summary>
			/// Returns the first match from the parents, checked in order and only for those that
			/// are VisualElements, and then tries the application resources. For example, a key
			/// absent from the page but defined in the application resources returns the
			/// application value.
			/// </summary>
			private object FindResource(string key) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				throw new XamlParseException($"StaticResource not found for key {key}");
			}

			/// <summary>
			/// Checks the name scope of each BindableObject parent in order. A parent with no name
			/// scope is skipped through the null-conditional, and the first non-null result wins.
			/// </summary>
			private object FindByName(string name) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						if (!(parent is BindableObject bindable))
							continue;
						var value = NameScope.GetNameScope(bindable)?.FindByName(name);
						if (value != null)
							return value;
					}
				}
				throw new XamlParseException($"Can not find the object referenced by `{name}`");
			}
		}
	}
}
