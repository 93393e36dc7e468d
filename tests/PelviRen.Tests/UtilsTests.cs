/*
 * Table-driven checks of the static helpers in PelviRen.Utils: CPF and e-mail validation, reading
 * and formatting Brazilian numbers, CPF masking, query-string building and dd/MM/yyyy dates. Each
 * test calls a helper directly, with no fakes or shared state.
 */
using System;
using PelviRen.Utils;
using Xunit;

namespace PelviRen.Tests
{
    // Rules of src/Utils that the login, cart, filter and e-mail jobs rest on.
    public class UtilsTests
    {
        /// <summary>
        /// The rows cover one number both masked and unmasked, a wrong check digit, all digits
        /// repeated, ten digits and the empty string.
        /// </summary>
        [Theory]
        [InlineData("529.982.247-25", true)]
        [InlineData("52998224725", true)]
        [InlineData("52998224724", false)]
        [InlineData("11111111111", false)]
        [InlineData("5299822472", false)]
        [InlineData("", false)]
        [InlineData("12345678900", true)]
        public void CPFValidation_confere_os_digitos(string cpf, bool valido)
        {
            Assert.Equal(valido, CPFValidation.IsValid(cpf));
        }

        [Theory]
        [InlineData("investidor@exemplo.com.br", true)]
        [InlineData("nome.sobrenome@exemplo.com", true)]
        [InlineData("investidor@exemplo", false)]
        [InlineData("investidor exemplo.com", false)]
        public void UtilValidacao_recusa_email_malformado(string email, bool valido)
        {
            // The false rows reject an address whose domain has no dot and one with a space and no
            // "@".
            Assert.Equal(valido, UtilValidacao.IsEmailValido(email));
        }

        /// <summary>
        /// "." groups thousands and "," marks decimals, and empty text reads as zero. The expected
        /// double is cast to decimal because attribute arguments cannot be decimal.
        /// </summary>
        [Theory]
        [InlineData("1.234,56", 1234.56)]
        [InlineData("0,05", 0.05)]
        [InlineData("", 0)]
        public void UtilFormatacao_le_valor_em_centavos(string texto, double esperado)
        {
            Assert.Equal((decimal)esperado, UtilFormatacao.StringDecimalToDecimal(texto));
        }

        [Fact]
        public void UtilFormatacao_le_de_volta_o_numero_que_formata()
        {
            Assert.Equal("1.234,50", UtilFormatacao.FormataNumeroSemMoeda(1234.5));
            // Formatting then parsing must give back the same value, so the two helpers agree on
            // separators.
            Assert.Equal(105.0, UtilFormatacao.StringDecimalToDouble(UtilFormatacao.FormataNumeroSemMoeda(105)));
        }

        [Fact]
        public void UtilFormatacao_mascara_o_cpf_e_monta_a_query()
        {
            Assert.Equal("529.982.247-25", UtilFormatacao.FormataCPF("52998224725"));
            // A partial CPF gets the mask only as far as its digits reach.
            Assert.Equal("529.98", UtilFormatacao.FormataCPF("52998"));
            // The empty value of "b" is dropped and the space is escaped as %20.
            Assert.Equal("?a=1&c=x%20y", UtilFormatacao.ToQueryString(new System.Collections.Generic.Dictionary<string, string> { { "a", "1" }, { "b", "" }, { "c", "x y" } }));
        }

        [Fact]
        public void UtilData_compara_datas_em_texto()
        {
            Assert.True(UtilData.IsData1MaiorIgualData2("10/02/2024", "09/02/2024"));
            Assert.False(UtilData.IsData1MaiorIgualData2("09/02/2024", "10/03/2024"));
            // 2024 is a leap year, so 1 February to 1 March is 29 days.
            Assert.Equal(29, UtilData.DiffDatas("01/02/2024", "01/03/2024"));
            // A day that does not exist in its month is rejected.
            Assert.False(UtilData.IsDate("31/02/2024"));
        }
    }
}
