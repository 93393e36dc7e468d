/*
 * Checks what the local stores keep between instances and how the back end's dates are read and
 * written. Each test instance points the PELVIREN_DADOS environment variable at a new temporary
 * folder, so every test starts with empty storage. A second instance of the same store then reads
 * what the first one saved, which shows the values are persisted rather than held in memory. The
 * date tests run the same serializer settings the connection tests build. Being in the "Ambiente"
 * collection keeps this class from running in parallel with the other classes that share that
 * process-wide setup.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PelviRen.Converters;
using PelviRen.DadosLocais;
using PelviRen.Models;
using Xunit;

namespace PelviRen.Tests
{
    // What the app keeps between runs (remembered CPF, biometrics, quote time; the device
    // certificate per CPF) and the back end's date format.
    [Collection("Ambiente")]
    public class DadosLocaisTests
    {
        public DadosLocaisTests()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test gets a unique
            // folder name.
            var pasta = Path.Combine(Path.GetTempPath(), "pelviren-" + Guid.NewGuid().ToString("N"));
            // The variable is process-wide and is set before any store is created in the test.
            Environment.SetEnvironmentVariable("PELVIREN_DADOS", pasta);
        }

        [Fact]
        public void DadosSettings_guarda_cpf_biometria_e_data_e_LimparDados_apaga()
        {
            var dataCotacoes = new DateTime(2024, 3, 15, 17, 45, 0);
            var salvos = new DadosSettings();
            // A formatted CPF is saved, and the check below expects it back with digits only.
            salvos.SalvarCpfUltimoUsuario("529.982.247-25");
            salvos.SalvarUsarBiometria(true);
            salvos.SalvarDataHoraUltimaAtualizacaoCotacoes(dataCotacoes);

            // A new instance, so the reads below come from storage and not from the instance that
            // wrote them.
            var lidos = new DadosSettings();
            Assert.Equal("52998224725", lidos.ObtemCpfUltimoUsuario());
            Assert.True(lidos.IsBiometriaLigada());
            Assert.Equal(dataCotacoes, lidos.ObtemDataHoraUltimaAtualizacaoCotacoes());

            // After clearing, the CPF reads as an empty string and biometrics reads as off.
            lidos.LimparDados();
            Assert.Equal(string.Empty, lidos.ObtemCpfUltimoUsuario());
            Assert.False(lidos.IsBiometriaLigada());
        }

        [Fact]
        public async Task DadosSeguranca_guarda_certificado_e_senha_por_cpf()
        {
            var seguranca = new DadosSeguranca();
            await seguranca.SalvarCertificadoClienteAsync("52998224725", "certificado-a");
            await seguranca.SalvarSenhaUsuarioAsync("52998224725", "senha-a");
            // Saving a certificate for a second CPF must not overwrite the first one's values.
            await seguranca.SalvarCertificadoClienteAsync("11144477735", "certificado-b");

            var outra = new DadosSeguranca();
            Assert.Equal("certificado-a", await outra.ObterCertificadoClienteAsync("52998224725"));
            Assert.Equal("senha-a", await outra.ObterSenhaUsuarioAsync("52998224725"));
            Assert.Equal("certificado-b", await outra.ObterCertificadoClienteAsync("11144477735"));
        }

        /// <summary>
        /// Accepted forms: seconds, milliseconds, hours and minutes without a colon, and a date
        /// alone, which reads as midnight.
        /// </summary>
        [Theory]
        [InlineData("2024-03-15T10:20:30", "2024-03-15 10:20:30.000")]
        [InlineData("2024-03-15T10:20:30.123", "2024-03-15 10:20:30.123")]
        [InlineData("2024-03-15T1020", "2024-03-15 10:20:00.000")]
        [InlineData("2024-03-15", "2024-03-15 00:00:00.000")]
        public void TesouroDateTimeConverter_le_as_datas_do_back_end(string texto, string esperado)
        {
            // The JSON name opngDtTm is the one Mercado maps to DataHoraAbertura.
            var mercado = JsonConvert.DeserializeObject<Mercado>("{\"opngDtTm\":\"" + texto + "\"}", ConfiguracaoDoApp());

            Assert.Equal(esperado, mercado.DataHoraAbertura.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }

        [Fact]
        public void TesouroDateTimeConverter_escreve_sem_fuso()
        {
            var json = JsonConvert.SerializeObject(new Mercado { DataHoraAbertura = new DateTime(2024, 3, 15, 10, 20, 30) }, ConfiguracaoDoApp());

            // Although the settings use UTC handling, the written date has no Z and no offset.
            Assert.Contains("\"opngDtTm\":\"2024-03-15T10:20:30\"", json);
        }

        // As Configuration/DependencyInjectionConfiguration.cs builds it for the connection.
        private static JsonSerializerSettings ConfiguracaoDoApp()
        {
            var settings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc, NullValueHandling = NullValueHandling.Ignore };
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new TesouroDateTimeConverter());
            return settings;
        }
    }
}
