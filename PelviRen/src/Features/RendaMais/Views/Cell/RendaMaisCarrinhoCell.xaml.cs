/*
 * Xamarin.Forms cart item layout that sets accessibility labels on its increase, decrease and
 * remove buttons and exposes a command that recalculates a title's cart quantity and amount from
 * the value typed for it.
 */
using System;
using Newtonsoft.Json.Linq;
using PelviRen.Commando;
using PelviRen.Extensions;
using PelviRen.Features.RendaMais.Views.ViewModel;
using PelviRen.Models;
using PelviRen.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.RendaMais.Views.Cell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RendaMaisCarrinhoCell : StackLayout
    {
        /// <summary>
        /// The expression body builds a new command each time the property is read, so bindings
        /// that read it repeatedly get distinct instances.
        /// </summary>
        public TDCommand<Titulo> AtualizaQuantidadeCommand => new TDCommand<Titulo>((titulo) => AtualizarTitulo(titulo));

        public RendaMaisCarrinhoCell()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named buttons exist only once the XAML is
            // loaded.
            InitAutomation();
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnAumentarQuantidade, true, "Aumentar quantidade, Botão");
            this.SetAutomationProperty(btnDiminuirQuantidade, true, "Diminuir quantidade, Botão");
            this.SetAutomationProperty(btnRemover, true, "Remover Item, Botão");
        }

        private void AtualizarTitulo(Titulo titulo)
        {
            Console.WriteLine("teste");
            if (titulo == null)
            {
                return;
            }
            var valor = UtilFormatacao.StringDecimalToDouble(titulo.ValorOperacaoInformadoCarrinho);
            // Values below the title's minimum investment reset both the amount and the quantity
            // to zero instead of keeping a partial order.
            if (valor < titulo.ValorMinimoInvestir)
            {
                titulo.ValorOperacaoInformadoCarrinho = 0.ToString("N2");
                titulo.QtdDoTituloAInvestir = 0;
            }
            else
            {
                var quantidadeDoTituloAInvestir = valor / titulo.ValorTitulo;
                // Quantity is kept to two decimals; for example, 1000 divided by a price of 300
                // gives 3.3333, which rounds to 3.33.
                quantidadeDoTituloAInvestir = Math.Round(quantidadeDoTituloAInvestir, 2, MidpointRounding.AwayFromZero);
                // The amount is recomputed from the rounded quantity, so the cart shows 3.33 × 300
                // = 999.00 rather than the 1000 typed.
                var valorInvestir = titulo.ValorTitulo * quantidadeDoTituloAInvestir;
                titulo.ValorOperacaoInformadoCarrinho = valorInvestir.ToString("N2");
                titulo.QtdDoTituloAInvestir = quantidadeDoTituloAInvestir;
            }
        }
    }
}
