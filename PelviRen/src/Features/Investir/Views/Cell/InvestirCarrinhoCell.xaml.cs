/*
 * Cart row layout that gives its increase, decrease and remove buttons accessibility labels and
 * exposes a command to recompute a title's quantity from the entered value. Each read of the
 * command property builds a new TDCommand that calls AtualizarTitulo.
 */
using System;
using PelviRen.Commando;
using PelviRen.Extensions;
using PelviRen.Features.Investir.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestirCarrinhoCell : StackLayout
    {
        public TDCommand<Titulo> AtualizaQuantidadeCommand => new TDCommand<Titulo>(titulo =>
        {
            AtualizarTitulo(titulo);
        });

        public InvestirCarrinhoCell()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns the button fields it labels.
            InitAutomation();
        }

        void InitAutomation()
        {
            UIElementExtension.SetAutomationProperty(this, btnAumentarQuantidade, true, "Aumentar quantidade, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnDiminuirQuantidade, true, "Diminuir quantidade, Botão", "");
            UIElementExtension.SetAutomationProperty(this, btnRemover, true, "Remover Item, Botão", "");
        }

        private void AtualizarTitulo(Titulo titulo)
        {
            Console.WriteLine("teste");
            if (titulo == null)
            {
                return;
            }

            // Below ValorMinimoInvestir, both the entered text and the quantity reset to zero.
            if (UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) < titulo.ValorMinimoInvestir)
            {
                titulo.ValorOperacaoInformadoCarrinho = 0.ToString("N2");
                titulo.QtdDoTituloAInvestir = 0;
                return;
            }

            // Quantity is rounded to two decimals and the value is rebuilt from it, so the entered
            // value snaps to a reachable amount: 1000 / 300 = 3.333… → 3.33 → 999 → "999.00".
            var quantidade = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho) / titulo.ValorTitulo;
            quantidade = Math.Round(quantidade, 2, MidpointRounding.AwayFromZero);
            double valorOperacao = titulo.ValorTitulo * quantidade;

            titulo.ValorOperacaoInformadoCarrinho = valorOperacao.ToString("N2");
            titulo.QtdDoTituloAInvestir = quantidade;
        }
    }
}
