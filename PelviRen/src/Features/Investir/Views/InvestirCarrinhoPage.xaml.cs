/*
 * Code-behind for a page that lists items through a bindable layout with a fresh cell per item. A
 * calendar icon opens a date picker, and the chosen date fills a text entry. Screen-reader text is
 * set on the list, two pickers and a two-option radio pair, whose spoken labels track which option
 * is checked.
 */
using System;
using Prism.Navigation;
using PelviRen.CustomRenderers;
using PelviRen.Extensions;
using PelviRen.Features.Investir.Views.Cell;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Investir.Views
{
    public partial class InvestirCarrinhoPage : ContentPage
    {

        public InvestirCarrinhoPage()
        {
            InitializeComponent();
            // The template can only be attached after InitializeComponent, because the XAML
            // creates rptTitulosCarrinho.
            BindableLayout.SetItemTemplate(rptTitulosCarrinho, TemplateTituloCarrinho);

            EntDataAgendamento.Text = string.Empty;

            InitAutomation();
        }

        private DataTemplate TemplateTituloCarrinho
        {
            // Each read builds a new DataTemplate; its factory creates one InvestirCarrinhoCell
            // per bound item.
            get { return new DataTemplate(() => new InvestirCarrinhoCell()); }
        }

        private void IconCalendar_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its date dialog; the result comes back through the
            // DateSelected handler.
            dpkDataAgendamentoMensal.Focus();

        }

        private void dpkDataAgendamentoMensal_DateSelected(object sender, DateChangedEventArgs e)
        {

            // An unset minimum date is skipped, so the entry stays empty rather than showing it.
            if (dpkDataAgendamentoMensal.Date != DateTime.MinValue)
            {
                EntDataAgendamento.Text = dpkDataAgendamentoMensal.Date.ToString("dd/MM/yyyy");
            }
        }


        private void InitAutomation()
        {

            UIElementExtension.SetAutomationProperty(this, rptTitulosCarrinho, true, "", "");
            UIElementExtension.SetAutomationProperty(this, pickerIntituicoes, true, "Arraste para Cima/Baixo para selecionar a opção desejada, Depois selecione OK para confirmar", "");
            UIElementExtension.SetAutomationProperty(this, pckDataInvestimento, true, "Arraste para Cima/Baixo para selecionar a opção desejada, Depois selecione OK para confirmar", "");
        }


        private void rdbAgora_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

            // Only rdbAgora's state is read; when it is unchecked, the "Selecionado" label moves
            // to rdbAgendar.
            if (((RadioButton)sender).IsChecked)
            {
                UIElementExtension.SetAutomationProperty(this, rdbAgora, true, "Agora, Botão de opção, Um de dois, Selecionado", "");
                UIElementExtension.SetAutomationProperty(this, rdbAgendar, true, "Agendar, Botão de opção, Dois de dois", "");
            }
            else
            {
                UIElementExtension.SetAutomationProperty(this, rdbAgora, true, "Agora, Botão de opção, Um de dois", "");
                UIElementExtension.SetAutomationProperty(this, rdbAgendar, true, "Agendar, Botão de opção, Dois de dois, Selecionado", "");
            }
        }
    }
}
