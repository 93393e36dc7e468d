/*
 * Exercises shared controls and converters directly, with no page: the decimal entries that turn
 * typed digits into cents and rewrite their text, the button converters' colours, the tab
 * visibility converter and the converter that passes a tapped item to a command.
 */
using System.Globalization;
using PelviRen.Converters;
using PelviRen.CustomRenderers;
using PelviRen.Enums;
using PelviRen.Utils;
using Xamarin.Forms;
using Xunit;

namespace PelviRen.Tests
{
    // Rules of the shared controls and converters that the jobs' amount entries, buttons, tabs
    // and menu rest on.
    public class ControlesEConversoresTests
    {
        [Fact]
        public void TesouroDecimalEntry_le_digitos_como_centavos_e_escreve_texto_que_os_view_models_leem()
        {
            var entrada = new TesouroDecimalEntry();

            // Digits are read as cents: "123456" becomes 1234.56, and the text is rewritten with a
            // dot for thousands and a comma for decimals.
            entrada.Text = "123456";

            Assert.Equal(1234.56m, entrada.Value);
            Assert.Equal("1.234,56", entrada.Text);
            // UtilFormatacao reads the rewritten text back as 1234.56.
            Assert.Equal(1234.56, UtilFormatacao.StringDecimalToDouble(entrada.Text));

            // A zero amount, even typed with a currency prefix, gives Value 0 and an empty text.
            entrada.Text = "R$ 0,00";
            Assert.Equal(0m, entrada.Value);
            Assert.Equal(string.Empty, entrada.Text);
        }

        [Fact]
        public void TesouroDecimalEntry_reescreve_o_texto_quando_o_valor_muda_por_codigo()
        {
            // Setting Value from code rewrites Text, here 50 as "50,00".
            var entrada = new TesouroBorderlessDecimalEntry { Value = 50m };

            Assert.Equal("50,00", entrada.Text);
        }

        [Fact]
        public void Conversores_de_botao_dao_as_cores_dos_estilos_de_App_xaml()
        {
            var fundo = new CorBotaoConverter();

            Assert.Equal(Color.FromHex("#CBE8BC"), fundo.Convert(EnumTipoBotao.SELECIONADO, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#237131"), fundo.Convert(EnumTipoBotao.PRIMARIO, typeof(Color), null, CultureInfo.InvariantCulture));
            Assert.Equal(Color.FromHex("#C64535"), new CorTextoBotaoConverter().Convert(EnumTipoBotao.AVISO, typeof(Color), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void BooleanToVisibleConverter_marca_so_a_aba_selecionada_da_consulta()
        {
            var visivel = new BooleanToVisibleConverter();

            // With parameter 2 as the selected tab, the converter gives true for Agendamento and
            // false for Operacao.
            Assert.Equal(true, visivel.Convert((int)EnumTipoConsulta.Agendamento, typeof(bool), 2, CultureInfo.InvariantCulture));
            Assert.Equal(false, visivel.Convert((int)EnumTipoConsulta.Operacao, typeof(bool), 2, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ItemTappedEventArgsConverter_entrega_o_item_tocado_ao_comando()
        {
            var item = new object();

            // The converter returns the tapped item itself, not the event args.
            Assert.Same(item, new ItemTappedEventArgsConverter().Convert(new ItemTappedEventArgs(null, item, 0), typeof(object), null, CultureInfo.InvariantCulture));
        }
    }
}
