using System;
using PelviRen.CustomRenderers;
using PelviRen.Features.Consulta.ViewModels;
using Microsoft.AppCenter.Analytics;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Svg;

namespace PelviRen.Features.Consulta.Views
{
    public partial class ConsultaDetalheOperacaoPage : ContentPage
    {
        IConsultaDetalheOperacaoPageModel _model;
        
        public ConsultaDetalheOperacaoPage()
        {
            // Must run before the indicator line below, because this call is what creates
            // actIndicadorAtividade.
            InitializeComponent();
            _model = BindingContext as IConsultaDetalheOperacaoPageModel;

            // IsRunning is also bound to IsBusy, so this value holds only until a binding context
            // supplies IsBusy.
            actIndicadorAtividade.IsRunning = true;
        }

        private void InitializeComponent()
        {
            TelaDetalheOperacaoPage = this;
            Title = "Detalhe Operação";
            NavigationPage.SetBackButtonTitle(this, "");
            BackgroundColor = (Color)Recurso("CorBranca");

            var grade = new Grid();
            var pilhaLista = new StackLayout();

            rptTitulosOperacao = new ListView
            {
                AutomationId = "rptTitulosOperacao",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            rptTitulosOperacao.SetBinding(ListView.ItemsSourceProperty, "ListaTitulosDetalhesOperacao");
            AutomationProperties.SetIsInAccessibleTree(rptTitulosOperacao, true);

            var cabecalho = new StackLayout { Padding = new Thickness(0, 30, 0, 0) };

            // Barra de progresso e legendas
            var pilhaProgresso = new StackLayout();

            stpPrgTesouro = new TesouroStepProgressBar();
            stpPrgTesouro.StepColor = (Color)Recurso("CorBotaoVerde");
            stpPrgTesouro.Padding = new Thickness(30, 0, 30, 0);
            stpPrgTesouro.SetBinding(TesouroStepProgressBar.StepsCanceladoProperty, "StepCancelado");
            stpPrgTesouro.SetBinding(TesouroStepProgressBar.StepsCompletedProperty, "StepCompleto");
            stpPrgTesouro.SetValue(TesouroStepProgressBar.StepSelectedProperty, 2);
            stpPrgTesouro.SetValue(TesouroStepProgressBar.StepsProperty, 3);
            stpPrgTesouro.IsEnabled = false;
            pilhaProgresso.Children.Add(stpPrgTesouro);

            var pilhaLegendas = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0, 15, 10)
            };

            var legendaPedido = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaPedido.SetBinding(Label.TextProperty, "PedidoEfetuado");
            legendaPedido.HorizontalOptions = LayoutOptions.StartAndExpand;
            legendaPedido.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaPedido);

            var legendaLiquidacao = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaLiquidacao.Text = "Em liquidação";
            legendaLiquidacao.HorizontalOptions = LayoutOptions.CenterAndExpand;
            legendaLiquidacao.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaLiquidacao);

            var legendaUltimoStep = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            legendaUltimoStep.SetBinding(Label.TextProperty, "LegendaUltimoStep");
            legendaUltimoStep.HorizontalOptions = LayoutOptions.EndAndExpand;
            legendaUltimoStep.HorizontalTextAlignment = TextAlignment.Center;
            pilhaLegendas.Children.Add(legendaUltimoStep);

            pilhaProgresso.Children.Add(pilhaLegendas);
            cabecalho.Children.Add(pilhaProgresso);

            // Pagamento por PIX
            var pilhaPix = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorBranca"),
                Padding = new Thickness(30, 30, 30, 30),
                Margin = new Thickness(0, 0, 0, 20)
            };
            pilhaPix.SetBinding(IsVisibleProperty, "FlagPagTesouro");

            btnDetalheOperacaoPIX = new Button
            {
                Text = "Pagar com PIX",
                AutomationId = "btnDetalheOperacaoPIX",
                FontFamily = "SourceSansSemiBold",
                FontSize = 18,
                Style = (Style)Recurso("BotaoPrimario")
            };
            btnDetalheOperacaoPIX.SetBinding(Button.CommandProperty, "PagTesouroCommand");
            pilhaPix.Children.Add(btnDetalheOperacaoPIX);

            var avisoPix = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            avisoPix.Text = "É importante que você realize o pagamento utilizando o PagTesouro ou que possua dinheiro na conta corrent da corretora para que o investimento seja realizado.";
            avisoPix.HorizontalOptions = LayoutOptions.Center;
            avisoPix.Margin = new Thickness(0, 20, 0, 0);
            avisoPix.HorizontalTextAlignment = TextAlignment.Center;
            pilhaPix.Children.Add(avisoPix);

            cabecalho.Children.Add(pilhaPix);

            // Aviso conforme a origem da página
            var pilhaOrigem = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorCinzaFundo"),
                Padding = new Thickness(30, 30, 30, 30),
                Margin = new Thickness(0, 0, 0, 20)
            };
            pilhaOrigem.SetBinding(IsVisibleProperty, "OrigemPagina");

            var textoLegenda = CriarRotulo("SourceSansSemiBold", 16, "CorCinzaLegenda");
            textoLegenda.HorizontalOptions = LayoutOptions.Center;
            textoLegenda.HorizontalTextAlignment = TextAlignment.Center;
            textoLegenda.Margin = new Thickness(0, 0, 0, 20);
            textoLegenda.SetBinding(Label.TextProperty, "TextoLegenda");
            pilhaOrigem.Children.Add(textoLegenda);

            var avisoSaldo = CriarRotulo("SourceSansSemiBold", 16, "CorAzulMarinhoForte");
            avisoSaldo.Text = "É importante que você tenha o dinheiro em conta para que o investimento seja realizado.";
            avisoSaldo.HorizontalOptions = LayoutOptions.Center;
            avisoSaldo.HorizontalTextAlignment = TextAlignment.Center;
            pilhaOrigem.Children.Add(avisoSaldo);

            cabecalho.Children.Add(pilhaOrigem);

            // Dados da operação
            var pilhaDados = new StackLayout
            {
                BackgroundColor = (Color)Recurso("CorBranca"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(30, 0, 30, 0)
            };

            var pilhaProtocolo = new StackLayout { Margin = new Thickness(0, 30, 0, 20) };
            var tituloProtocolo = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloProtocolo.Text = "Número do protocolo";
            pilhaProtocolo.Children.Add(tituloProtocolo);
            var valorProtocolo = CriarRotulo("SourceSansBold", 18, "CorVerdeSelecionado");
            valorProtocolo.SetBinding(Label.TextProperty, "NumeroProtocolo");
            pilhaProtocolo.Children.Add(valorProtocolo);
            pilhaDados.Children.Add(pilhaProtocolo);

            var pilhaInstituicao = new StackLayout { Margin = new Thickness(0, 0, 0, 20) };
            var tituloInstituicao = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloInstituicao.Text = "Instituição";
            pilhaInstituicao.Children.Add(tituloInstituicao);
            var valorInstituicao = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorInstituicao.SetBinding(Label.TextProperty, "NomeInstituicaoFinanceira");
            pilhaInstituicao.Children.Add(valorInstituicao);
            pilhaDados.Children.Add(pilhaInstituicao);

            var pilhaData = new StackLayout { Margin = new Thickness(0, 0, 0, 30) };
            var tituloData = CriarRotulo("SourceSansRegular", 16, "CorCinzaLegenda");
            tituloData.Text = "Data da transação";
            pilhaData.Children.Add(tituloData);
            var valorData = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorData.SetBinding(Label.TextProperty, "DataSolicitacao");
            pilhaData.Children.Add(valorData);
            pilhaDados.Children.Add(pilhaData);

            var pilhaStatus = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 30),
                Orientation = StackOrientation.Horizontal
            };
            pilhaStatus.SetBinding(IsVisibleProperty, "FlagStatusPayment");

            var pilhaTextosStatus = new StackLayout();

            var tituloStatus = new Label();
            Grid.SetRow(tituloStatus, 1);
            Grid.SetColumn(tituloStatus, 1);
            var textoStatus = new FormattedString();
            var spanStatus = new Span
            {
                Text = "Status PagTesouro ",
                TextColor = (Color)Recurso("CorCinzaLegenda"),
                FontFamily = "SourceSansRegular",
                FontSize = 16
            };
            AutomationProperties.SetIsInAccessibleTree(spanStatus, true);
            textoStatus.Spans.Add(spanStatus);
            var spanPix = new Span
            {
                Text = "(PIX)",
                TextColor = (Color)Recurso("CorCinzaLegenda"),
                FontFamily = "SourceSansSemiBold",
                FontSize = 16
            };
            AutomationProperties.SetIsInAccessibleTree(spanPix, true);
            textoStatus.Spans.Add(spanPix);
            tituloStatus.FormattedText = textoStatus;
            pilhaTextosStatus.Children.Add(tituloStatus);

            var valorStatus = CriarRotulo("SourceSansBold", 18, "CorAzulMarinhoForte");
            valorStatus.SetBinding(Label.TextProperty, "StatusPaymentText");
            Grid.SetRow(valorStatus, 2);
            Grid.SetColumn(valorStatus, 1);
            pilhaTextosStatus.Children.Add(valorStatus);

            pilhaStatus.Children.Add(pilhaTextosStatus);

            var iconeAjuda = new SvgImageSource();
            iconeAjuda.SetValue(SvgImageSource.SourceProperty, "iconHelp.svg");
            iconeAjuda.SetValue(SvgImageSource.WidthProperty, 32d);
            iconeAjuda.SetValue(SvgImageSource.HeightProperty, 32d);

            var imagemAjuda = new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = iconeAjuda
            };
            AutomationProperties.SetIsInAccessibleTree(imagemAjuda, false);
            Grid.SetColumn(imagemAjuda, 2);
            Grid.SetRowSpan(imagemAjuda, 2);
            var toqueAjuda = new TapGestureRecognizer();
            toqueAjuda.SetBinding(TapGestureRecognizer.CommandProperty, "PaymentStatusInformationCommand");
            imagemAjuda.GestureRecognizers.Add(toqueAjuda);
            pilhaStatus.Children.Add(imagemAjuda);

            pilhaDados.Children.Add(pilhaStatus);
            cabecalho.Children.Add(pilhaDados);

            // Título da lista
            var pilhaTitulos = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Recurso("CorCinzaFundo"),
                Padding = new Thickness(30, 30, 30, 0)
            };
            var tituloTitulos = CriarRotulo("SourceSansSemiBold", 18, "CorAzulMarinhoForte");
            tituloTitulos.Text = "Título(s)";
            pilhaTitulos.Children.Add(tituloTitulos);
            cabecalho.Children.Add(pilhaTitulos);

            rptTitulosOperacao.Header = cabecalho;
            rptTitulosOperacao.ItemTemplate = new DataTemplate(CarregarTemplateTitulo);

            pilhaLista.Children.Add(rptTitulosOperacao);
            grade.Children.Add(pilhaLista);

            // Indicador de atividade
            vwIndicadorAtividade = new ContentView();
            Grid.SetRow(vwIndicadorAtividade, 0);
            vwIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutBounds(vwIndicadorAtividade, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(vwIndicadorAtividade, AbsoluteLayoutFlags.All);
            vwIndicadorAtividade.BackgroundColor = (Color)Recurso("CorCinzaClaroTransparencia");
            vwIndicadorAtividade.Padding = new Thickness(10, 0);

            actIndicadorAtividade = new ActivityIndicator();
            actIndicadorAtividade.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            actIndicadorAtividade.SetBinding(IsVisibleProperty, "IsBusy");
            actIndicadorAtividade.Color = (Color)Recurso("CorAzulMarinho");
            actIndicadorAtividade.WidthRequest = 50;
            actIndicadorAtividade.HeightRequest = 50;
            actIndicadorAtividade.HorizontalOptions = LayoutOptions.CenterAndExpand;
            actIndicadorAtividade.VerticalOptions = LayoutOptions.CenterAndExpand;
            vwIndicadorAtividade.Content = actIndicadorAtividade;

            grade.Children.Add(vwIndicadorAtividade);

            Content = grade;
        }

        private Label CriarRotulo(string fonte, double tamanho, string chaveCor)
        {
            var rotulo = new Label
            {
                FontFamily = fonte,
                FontSize = tamanho,
                TextColor = (Color)Recurso(chaveCor)
            };
            AutomationProperties.SetIsInAccessibleTree(rotulo, true);
            return rotulo;
        }

        private object Recurso(string chave)
        {
            // Page resources win over application resources; a key missing from both makes the
            // indexer below throw.
            if (Resources != null && Resources.TryGetValue(chave, out var valor))
                return valor;
            return Application.Current.Resources[chave];
        }
    }
}
