/*
 * Tests the e-mail path of the simulation result view model, built with only the send use case,
 * the dialogs and telemetry; the other constructor arguments are null. The dialog handler stores
 * each message, its second argument, in _avisos. xUnit builds a new instance for each test, so the
 * list starts empty every time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelviRen.Features.Simulador.Domain;
using PelviRen.Features.Simulador.Views.ViewModel;
using PelviRen.Models.Servicos;
using PelviRen.Servicos;
using PelviRen.Tests.Domain;
using Prism.Services;
using Xunit;

namespace PelviRen.Tests.Simulador
{
    /// <summary>
    /// E-mail of a simulation result, with the use case and the dialogs replaced by recorders.
    /// </summary>
    public class SimuladorResultadoViewModelTests
    {
        private readonly List<string> _avisos = new List<string>();

        private SimuladorResultadoViewModel CriarViewModel(IPostEnviarEmailSimulacaoUseCase envio)
        {
            // args[1] is taken as the message shown; the other dialog arguments are not checked.
            var dialogos = Fake<IPageDialogService>.Criar((metodo, args) => { _avisos.Add((string)args[1]); return Task.CompletedTask; });
            var telemetria = Fake<ITelemetria>.Criar((metodo, args) => null);
            return new SimuladorResultadoViewModel(null, null, null, null, envio, dialogos, telemetria);
        }

        [Fact]
        public async Task Email_da_simulacao_vai_ao_endereco_valido_sem_espacos_e_so_entao_avisa()
        {
            string enviadoPara = null;
            var viewModel = CriarViewModel(Fake<IPostEnviarEmailSimulacaoUseCase>.Criar((metodo, args) =>
            {
                enviadoPara = (string)args[0];
                return new SimulationSendEmailResponse();
            }));

            // Lacks a domain, so validation must stop it before the use case is called.
            viewModel.EmailDestino = "investidor@";
            await viewModel.ExecuteEnviarEmailAsync();
            Assert.Null(enviadoPara);

            // The e-mail frame is opened first, so the hidden frame asserted at the end shows that
            // the success path closed it.
            viewModel.ExibirJanelaEmailCommand.Execute();
            // Surrounding spaces must be trimmed before sending.
            viewModel.EmailDestino = " investidor@exemplo.com ";
            await viewModel.ExecuteEnviarEmailAsync();

            Assert.Equal("investidor@exemplo.com", enviadoPara);
            // One warning for the invalid address, then one success message, in that order.
            Assert.Equal(new[] { "Email inválido.", "Email enviado com sucesso!" }, _avisos);
            Assert.False(viewModel.ExibeFrameEnviarEmail);
        }

        [Fact]
        public async Task Email_que_falha_ao_enviar_nao_avisa_sucesso()
        {
            var viewModel = CriarViewModel(Fake<IPostEnviarEmailSimulacaoUseCase>.Criar((metodo, args) => throw new InvalidOperationException("servidor")));

            viewModel.EmailDestino = "investidor@exemplo.com";
            // The thrown exception must not escape ExecuteEnviarEmailAsync, or the test itself
            // would fail here.
            await viewModel.ExecuteEnviarEmailAsync();

            Assert.Empty(_avisos);
            // No dialog appears at all, and the typed address is kept after the failure.
            Assert.Equal("investidor@exemplo.com", viewModel.EmailDestino);
        }
    }
}
