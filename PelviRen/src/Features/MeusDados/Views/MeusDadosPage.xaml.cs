/*
 * Builds the registration-data page entirely in code: a scroll view wraps a grid whose single row
 * holds the main stack and, added after it, a busy overlay. The main stack holds a card with the
 * investor's data, the authorization rows, the biometrics switch and the change-password button,
 * followed by the list of financial institutions. Displayed values, visibility and commands are
 * all bound by property name to the view model that Prism autowires. Colours are resolved through
 * Cor and, inside list rows, ObterCor, which both check page resources first and then application
 * resources.
 */
using Prism.Behaviors;
using Prism.Mvvm;
using PelviRen.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Svg;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.MeusDados.Views
{
    [XamlFilePath("Features\\MeusDados\\Views\\MeusDadosPage.xaml")]
    public partial class MeusDadosPage : ContentPage
    {
        /// <summary>
        /// Set to the page itself and registered under this name, so the page can be looked up by
        /// name like its child controls.
        /// </summary>
        private MeusDadosPage TelaMeusDadosPage;
        private StackLayout stkPrincipal;
        private Switch swiBiometriaLigado;
        private Button btnAlterarSenha;
        private ListView rptInstituicoesInvestidor;
        private ContentView vwIndicadorAtividade;
        private ActivityIndicator actIndicadorAtividade;

        public MeusDadosPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers names before anything else is built. Resources is replaced with a dictionary
        /// holding only the converter before any Cor call, so every colour key falls through to
        /// application resources. The biometrics switch binds IsToggled two-way and also runs
        /// EnableFingerprintCommand on Toggled. A value pushed from the view model therefore raises
        /// Toggled and runs the command too, as does a tap on the row.
        /// </summary>
        private void InitializeComponent()
        {
            var rolagem = new ScrollView();
            var grade = new Grid();
            stkPrincipal = new StackLayout();
            swiBiometriaLigado = new Switch();
            btnAlterarSenha = new Button();
            rptInstituicoesInvestidor = new ListView(ListViewCachingStrategy.RetainElement);
            vwIndicadorAtividade = new ContentView();
            actIndicadorAtividade = new ActivityIndicator();
            TelaMeusDadosPage = this;

            var escopoNomes = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, escopoNomes);
            RegistrarNome(escopoNomes, "TelaMeusDadosPage", this);
            RegistrarNome(escopoNomes, "stkPrincipal", stkPrincipal);
            RegistrarNome(escopoNomes, "swiBiometriaLigado", swiBiometriaLigado);
            RegistrarNome(escopoNomes, "btnAlterarSenha", btnAlterarSenha);
            RegistrarNome(escopoNomes, "rptInstituicoesInvestidor", rptInstituicoesInvestidor);
            RegistrarNome(escopoNomes, "vwIndicadorAtividade", vwIndicadorAtividade);
            RegistrarNome(escopoNomes, "actIndicadorAtividade", actIndicadorAtividade);

            Resources = new ResourceDictionary();
            Resources.Add("FonteIconeAutorizacaoSmsToTextColorConverter", new FonteIconeAutorizacaoSmsToTextColorConverter());

            ViewModelLocator.SetAutowireViewModel(this, true);
            Title = "Dados Cadastrais";
            NavigationPage.SetBackButtonTitle(this, "");
            BackgroundColor = Cor("CorCinzaClaro");

            Grid.SetRow(stkPrincipal, 0);
            stkPrincipal.HorizontalOptions = LayoutOptions.FillAndExpand;
            stkPrincipal.VerticalOptions = LayoutOptions.FillAndExpand;
            stkPrincipal.Padding = new Thickness(30);
            stkPrincipal.BackgroundColor = Cor("CorCinzaFundo");

            var cartaoDadosCadastrais = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 8f,
                HasShadow = true,
                IsClippedToBounds = true,
                AutomationId = "cardDadosCadastrais",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var conteudoCartao = new StackLayout
            {
                Padding = new Thickness(24, 30, 24, 30)
            };

            // Cabeçalho com o nome do investidor
            var cabecalho = new StackLayout
            {
                BackgroundColor = Cor("CorBranca"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var lblTituloInvestidor = new Label
            {
                Text = "Investidor:",
                FontFamily = "SourceSansRegular",
                FontSize = 16,
                TextColor = Cor("CorAzulMarinhoForte"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            cabecalho.Children.Add(lblTituloInvestidor);

            var lblNomeInvestidor = new Label
            {
                AutomationId = "lblNomeInvestidor",
                FontSize = 20,
                FontFamily = "SourceSansSemiBold",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 10, 0, 20),
                TextColor = Cor("CorAzulMarinhoForte")
            };
            lblNomeInvestidor.SetBinding(Label.TextProperty, "DadosCadastrais.Nome");
            cabecalho.Children.Add(lblNomeInvestidor);

            var divisorCabecalho = new StackLayout
            {
                BackgroundColor = Cor("CorCinza"),
                HeightRequest = 1
            };
            cabecalho.Children.Add(divisorCabecalho);

            conteudoCartao.Children.Add(cabecalho);

            var corpo = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Dados do investidor
            var dados = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 20, 0, 20)
            };

            var linhaHabilitado = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 20)
            };
            linhaHabilitado.Children.Add(new Label
            {
                Text = "Habilitado:",
                FontSize = 16,
                TextColor = Cor("CorPreta"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            });
            var lblHabilitado = new Label
            {
                AutomationId = "lblHabilitado",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Cor("CorAzulMarinhoForte"),
                FontFamily = "SourceSansSemiBold"
            };
            lblHabilitado.SetBinding(Label.TextProperty, "HabilitadoFormatado");
            linhaHabilitado.Children.Add(lblHabilitado);
            dados.Children.Add(linhaHabilitado);

            var linhaCpf = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 20)
            };
            linhaCpf.Children.Add(new Label
            {
                Text = "CPF:",
                FontSize = 16,
                TextColor = Cor("CorPreta"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            });
            var lblCpf = new Label
            {
                AutomationId = "lblCPF",
                Margin = new Thickness(0),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Cor("CorAzulMarinhoForte"),
                FontFamily = "SourceSansSemiBold"
            };
            lblCpf.SetBinding(Label.TextProperty, "CPF");
            linhaCpf.Children.Add(lblCpf);
            dados.Children.Add(linhaCpf);

            var linhaEmail = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 20)
            };
            linhaEmail.Children.Add(new Label
            {
                Text = "E-mail:",
                FontSize = 16,
                TextColor = Cor("CorPreta"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            });
            var lblEmail = new Label
            {
                AutomationId = "lblEmail",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Cor("CorAzulMarinhoForte"),
                FontFamily = "SourceSansSemiBold"
            };
            lblEmail.SetBinding(Label.TextProperty, "Email");
            linhaEmail.Children.Add(lblEmail);
            dados.Children.Add(linhaEmail);

            var linhaCelular = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0)
            };
            linhaCelular.Children.Add(new Label
            {
                Text = "Celular:",
                FontSize = 16,
                TextColor = Cor("CorPreta"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = "SourceSansRegular"
            });
            var lblCelular = new Label
            {
                AutomationId = "lblCelular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Cor("CorAzulMarinhoForte"),
                FontFamily = "SourceSansSemiBold"
            };
            lblCelular.SetBinding(Label.TextProperty, "CelularFormatado");
            linhaCelular.Children.Add(lblCelular);
            dados.Children.Add(linhaCelular);

            corpo.Children.Add(dados);

            corpo.Children.Add(new StackLayout
            {
                BackgroundColor = Cor("CorCinza"),
                HeightRequest = 1
            });

            // Autorizações e biometria
            var autorizacoes = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 20)
            };

            var linhaSms = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 20)
            };
            linhaSms.Children.Add(new Label
            {
                Text = "Autorização de envio de SMS",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansSemiBold",
                TextColor = Cor("CorAzulMarinhoForte")
            });
            var iconeSms = new SvgImageSource();
            iconeSms.SetBinding(SvgImageSource.SourceProperty, "AutorizacaoSMS");
            iconeSms.SetValue(SvgImageSource.WidthProperty, 24d);
            iconeSms.SetValue(SvgImageSource.HeightProperty, 24d);
            linhaSms.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = iconeSms
            });
            autorizacoes.Children.Add(linhaSms);

            autorizacoes.Children.Add(new StackLayout
            {
                BackgroundColor = Cor("CorCinza"),
                HeightRequest = 1
            });

            var linhaPush = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 20, 0, 0)
            };
            var toquePush = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toquePush.SetBinding(TapGestureRecognizer.CommandProperty, "EnablePushCommand");
            linhaPush.GestureRecognizers.Add(toquePush);
            linhaPush.Children.Add(new Label
            {
                Text = "Autorização de envio de Push",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansSemiBold",
                TextColor = Cor("CorAzulMarinhoForte")
            });
            var iconePush = new SvgImageSource();
            iconePush.SetBinding(SvgImageSource.SourceProperty, "AutorizacaoPush");
            iconePush.SetValue(SvgImageSource.WidthProperty, 24d);
            iconePush.SetValue(SvgImageSource.HeightProperty, 24d);
            linhaPush.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = iconePush
            });
            autorizacoes.Children.Add(linhaPush);

            var divisorBiometria = new StackLayout
            {
                BackgroundColor = Cor("CorCinza"),
                HeightRequest = 1
            };
            divisorBiometria.SetBinding(IsVisibleProperty, "IsSwitchBiometriaLigado");
            autorizacoes.Children.Add(divisorBiometria);

            var linhaBiometria = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 20, 0, 0)
            };
            linhaBiometria.SetBinding(IsVisibleProperty, "IsAparelhoComBiometria");
            var toqueBiometria = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueBiometria.SetBinding(TapGestureRecognizer.CommandProperty, "EnableFingerprintCommand");
            linhaBiometria.GestureRecognizers.Add(toqueBiometria);
            linhaBiometria.Children.Add(new Label
            {
                Text = "Utilizar biometria",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontFamily = "SourceSansSemiBold",
                TextColor = Cor("CorAzulMarinhoForte")
            });

            swiBiometriaLigado.AutomationId = "swiBiometriaLigado";
            swiBiometriaLigado.HorizontalOptions = LayoutOptions.Center;
            swiBiometriaLigado.VerticalOptions = LayoutOptions.Center;
            swiBiometriaLigado.SetBinding(Switch.IsToggledProperty, new Binding("IsSwitchBiometriaLigado", BindingMode.TwoWay));
            var comportamentoAlternar = new EventToCommandBehavior { EventName = "Toggled" };
            comportamentoAlternar.SetBinding(EventToCommandBehavior.CommandProperty, "EnableFingerprintCommand");
            swiBiometriaLigado.Behaviors.Add(comportamentoAlternar);
            linhaBiometria.Children.Add(swiBiometriaLigado);
            autorizacoes.Children.Add(linhaBiometria);

            corpo.Children.Add(autorizacoes);

            corpo.Children.Add(new StackLayout
            {
                BackgroundColor = Cor("CorCinza"),
                HeightRequest = 1
            });

            btnAlterarSenha.Text = "Alterar Senha";
            btnAlterarSenha.AutomationId = "btnAlterarSenha";
            btnAlterarSenha.FontSize = 18;
            btnAlterarSenha.FontFamily = "SourceSansSemiBold";
            btnAlterarSenha.CornerRadius = 23;
            btnAlterarSenha.BorderWidth = 1;
            btnAlterarSenha.Margin = new Thickness(0, 20, 0, 20);
            btnAlterarSenha.BackgroundColor = Cor("CorBotaoPrimario");
            btnAlterarSenha.TextColor = Cor("CorBranca");
            btnAlterarSenha.SetBinding(Button.CommandProperty, "AlterarSenhaCommand");
            btnAlterarSenha.HorizontalOptions = LayoutOptions.FillAndExpand;
            corpo.Children.Add(btnAlterarSenha);

            corpo.Children.Add(new Label
            {
                Text = "O aplicativo não permite alterações de e-mail e número de telefone.",
                Margin = new Thickness(0),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Cor("CorQuickSilver")
            });

            conteudoCartao.Children.Add(corpo);
            cartaoDadosCadastrais.Content = conteudoCartao;
            stkPrincipal.Children.Add(cartaoDadosCadastrais);

            // Instituições financeiras do investidor
            stkPrincipal.Children.Add(new Label
            {
                Text = "Instituições Financeiras",
                Margin = new Thickness(0, 30, 0, 20),
                FontFamily = "SourceSansSemiBold",
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Cor("CorAzulMarinhoForte")
            });

            rptInstituicoesInvestidor.AutomationId = "rptInstituicoesInvestidor";
            rptInstituicoesInvestidor.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ListaInstituicoesInvestidor");
            rptInstituicoesInvestidor.HasUnevenRows = true;
            rptInstituicoesInvestidor.BackgroundColor = Color.Transparent;
            rptInstituicoesInvestidor.VerticalOptions = LayoutOptions.FillAndExpand;
            rptInstituicoesInvestidor.SetBinding(HeightRequestProperty, "ListHeight");

            rptInstituicoesInvestidor.ItemTemplate = new DataTemplate(LoadDataTemplate);
            stkPrincipal.Children.Add(rptInstituicoesInvestidor);

            grade.Children.Add(stkPrincipal);

            // Indicador de atividade
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = Cor("CorCinzaClaroTransparencia");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            actIndicadorAtividade.Color = Cor("CorAzulMarinho");
            actIndicadorAtividade.WidthRequest = 50;
            actIndicadorAtividade.HeightRequest = 50;
            actIndicadorAtividade.HorizontalOptions = LayoutOptions.CenterAndExpand;
            actIndicadorAtividade.VerticalOptions = LayoutOptions.CenterAndExpand;
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            grade.Children.Add(vwIndicadorAtividade);

            rolagem.Content = grade;
            Content = rolagem;
        }

        /// <summary>
        /// Keeps any StyleId already set and otherwise uses the registered name, so each named
        /// control gets a StyleId matching its name.
        /// </summary>
        private static void RegistrarNome(INameScope escopo, string nome, Element elemento)
        {
            escopo.RegisterName(nome, elemento);
            if (elemento.StyleId == null)
                elemento.StyleId = nome;
        }

        /// <summary>
        /// The first branch can only match the converter entry, because this page's dictionary
        /// holds nothing else. For colour keys, the application dictionary's indexer is used
        /// directly, so a missing key fails here instead of defaulting as in ObterCor.
        /// </summary>
        private Color Cor(string chave)
        {
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return (Color)valor;
            // Per-platform colours (OnPlatform<Color>) convert to the current platform's value.
            var recurso = Application.Current.Resources[chave];
            return recurso is OnPlatform<Color> porPlataforma ? porPlataforma : (Color)recurso;
        }

        /// <summary>
        /// The DataTemplate calls this to build each cell, so every row gets new controls. Their
        /// bindings resolve against that row's item from ListaInstituicoesInvestidor, for example
        /// Nome and DadosOperacaoInstituicao.CodigoCliente.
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

            // The 30-unit bottom margin separates consecutive institution cards in the list.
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

            return new ViewCell { View = frame };
        }

        /// <summary>
        /// This is a null-tolerant form of Cor used by the row template. It checks page resources,
        /// then application resources (converting OnPlatform values), and returns Color.Default
        /// when the key is in neither. For example, if "CorBordaFrame" is absent, the card outline
        /// becomes Color.Default instead of throwing.
        /// </summary>
        private Color ObterCor(string chave)
        {
            object valor;
            if (Resources != null && Resources.TryGetValue(chave, out valor))
                return (Color)valor;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(chave, out valor))
                return valor is OnPlatform<Color> porPlataforma ? porPlataforma : (Color)valor;
            return Color.Default;
        }
    }
}
