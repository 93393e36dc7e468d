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
    // Rules of the shared controls and converters that the amount entries, buttons, tabs, menu and
    // date reading of the jobs rest on.
    public class ControlesEConversoresTests
    {
        [Fact]
        public void TesouroDecimalEntry_le_digitos_como_centavos_e_escreve_texto_que_os_view_models_leem()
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
        public void TesouroDecimalEntry_reescreve_o_texto_quando_o_valor_muda_por_codigo()
        {
            var entrada = new TesouroBorderlessDecimalEntry { Value = 50m };

            Assert.Equal("50,00", entrada.Text);
        }

        [Fact]
        public void Conversores_de_botao_dao_as_cores_do_estilo_aos_nomes_dos_view_models()
        {
            var fundo = new CorBotaoConverter();

            Assert.Equal(Color.FromHex("#CBE8BC"), fundo.Convert(EnumTipoBotao.Selecionado, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#237131"), fundo.Convert(EnumTipoBotao.Nao_Selecionado, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#C64535"), new CorTextoBotaoConverter().Convert(EnumTipoBotao.AVISO, typeof(Color), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void BooleanToVisibleConverter_marca_so_a_aba_selecionada_da_consulta()
        {
            var visivel = new BooleanToVisibleConverter();

            Assert.Equal(true, visivel.Convert((int)EnumTipoConsulta.Agendamento, typeof(bool), 2, CultureInfo.InvariantCulture));
            Assert.Equal(false, visivel.Convert((int)EnumTipoConsulta.Operacao, typeof(bool), 2, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ItemTappedEventArgsConverter_entrega_o_item_tocado_ao_comando()
        {
            var item = new object();

            Assert.Same(item, new ItemTappedEventArgsConverter().Convert(new ItemTappedEventArgs(null, item, 0), typeof(object), null, CultureInfo.InvariantCulture));
        }

        private class ComData
        {
            public DateTime Data { get; set; }
        }

        [Fact]
        public void TesouroDateTimeConverter_le_as_datas_nos_formatos_do_servidor()
        {
            var configuracao = new JsonSerializerSettings { Converters = { new TesouroDateTimeConverter() } };

            Assert.Equal(new DateTime(2023, 5, 10, 14, 30, 0), JsonConvert.DeserializeObject<ComData>("{\"Data\":\"2023-05-10T1430\"}", configuracao).Data);
            Assert.Equal(new DateTime(2023, 5, 10), JsonConvert.DeserializeObject<ComData>("{\"Data\":\"2023-05-10\"}", configuracao).Data);
        }
    }
}
