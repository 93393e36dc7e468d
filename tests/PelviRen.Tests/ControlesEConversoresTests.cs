using System;
using System.Globalization;
using Newtonsoft.Json;
using PelviRen.Converters;
using PelviRen.CustomRenderers;
using PelviRen.Enums;
using PelviRen.Utils;
using Xamarin.Forms;
using Xunit;

namespace PelviRen.Tests
{
    public class ControlesEConversoresTests
    {
        [Fact]
        public void EntradaMonetaria_LeDigitosComoCentavosEEscreveTextoQueOsViewModelsLeem()
        {
            var entrada = new TesouroDecimalEntry();

            entrada.Text = "123456";

            Assert.Equal(1234.56m, entrada.Value);
            Assert.Equal("1.234,56", entrada.Text);
            Assert.Equal(1234.56, UtilFormatacao.StringDecimalToDouble(entrada.Text));

            entrada.Text = "R$ 0,00";
            Assert.Equal(0m, entrada.Value);
            Assert.Equal(string.Empty, entrada.Text);
        }

        [Fact]
        public void EntradaMonetaria_ValorDefinidoPorCodigoReescreveTexto()
        {
            var entrada = new TesouroBorderlessDecimalEntry { Value = 50m };

            Assert.Equal("50,00", entrada.Text);
        }

        [Fact]
        public void ConversoresDeBotao_NomesUsadosPelosViewModelsTemAsCoresDoEstilo()
        {
            var fundo = new CorBotaoConverter();

            Assert.Equal(Color.FromHex("#CBE8BC"), fundo.Convert(EnumTipoBotao.Selecionado, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#237131"), fundo.Convert(EnumTipoBotao.Nao_Selecionado, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#C64535"), new CorTextoBotaoConverter().Convert(EnumTipoBotao.AVISO, typeof(Color), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AbaDaConsulta_SoAAbaSelecionadaFicaMarcada()
        {
            var visivel = new BooleanToVisibleConverter();

            Assert.Equal(true, visivel.Convert((int)EnumTipoConsulta.Agendamento, typeof(bool), 2, CultureInfo.InvariantCulture));
            Assert.Equal(false, visivel.Convert((int)EnumTipoConsulta.Operacao, typeof(bool), 2, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ItemTocadoDoMenu_ChegaAoComandoComoOItem()
        {
            var item = new object();

            Assert.Same(item, new ItemTappedEventArgsConverter().Convert(new ItemTappedEventArgs(null, item, 0), typeof(object), null, CultureInfo.InvariantCulture));
        }

        private class ComData
        {
            public DateTime Data { get; set; }
        }

        [Fact]
        public void DatasDoServidor_SaoLidasNosFormatosQueEleEnvia()
        {
            var configuracao = new JsonSerializerSettings { Converters = { new TesouroDateTimeConverter() } };

            Assert.Equal(new DateTime(2023, 5, 10, 14, 30, 0), JsonConvert.DeserializeObject<ComData>("{\"Data\":\"2023-05-10T1430\"}", configuracao).Data);
            Assert.Equal(new DateTime(2023, 5, 10), JsonConvert.DeserializeObject<ComData>("{\"Data\":\"2023-05-10\"}", configuracao).Data);
        }
    }
}
