/*
 * Keeps the accessibility labels of a Xamarin.Forms page in step with its two view tabs, Operações
 * and Agendamento. On first appearance the filter button, both tab buttons and both lists receive
 * automation values, with Operações named as selected. Each tab click then moves the ",
 * Selecionado" suffix to the clicked button.
 */
using System;
using PelviRen.Extensions;
using Xamarin.Forms;

namespace PelviRen.Features.Consulta.Views
{
    public partial class ConsultaPage : ContentPage
    {
        /// <summary>
        /// Guards the one-time labeling, so returning to the page after choosing Agendamento does
        /// not announce Operações as selected again.
        /// </summary>
        private bool automationInitialized;

        public ConsultaPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Labels are set on the first appearance and mark Operações as the selected tab; later appearances keep the current labels.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!automationInitialized)
            {
                automationInitialized = true;
                this.InitAutomation();
            }
        }

        private void InitAutomation()
        {
            this.SetAutomationProperty(btnFiltrarMesAno,
             enabledValue: true,
             nameValue: "Filtrar Posição",
             helpTextValue: "Botão");

            this.SetAutomationProperty(btnTipoOperacoes,
             enabledValue: true,
             nameValue: "Filtrar Por Operação, Selecionado",
             helpTextValue: "");

            this.SetAutomationProperty(btnTipoAgendamento,
             enabledValue: true,
             nameValue: "Filtrar Por Agendamento",
             helpTextValue: "");

            // Unlike the buttons, both lists get empty strings for their name and help text.
            this.SetAutomationProperty(lvOperacoes,
             enabledValue: true,
             nameValue: "",
             helpTextValue: "");

            this.SetAutomationProperty(lvAgendamentos,
             enabledValue: true,
             nameValue: "",
             helpTextValue: "");
        }

        /// <summary>
        /// Rewrites both tab names together so that exactly one says "Selecionado". Changing only
        /// the clicked button would leave both tabs announced as selected.
        /// </summary>
        private void btnTipoAgendamento_Clicked(object sender, EventArgs e)
        {
            this.SetAutomationProperty(btnTipoOperacoes,
            enabledValue: true,
            nameValue: "Filtrar Por Operação",
            helpTextValue: "");

            this.SetAutomationProperty(btnTipoAgendamento,
            enabledValue: true,
            nameValue: "Filtrar Por Agendamento, Selecionado",
            helpTextValue: "");
        }

        /// <summary>
        /// Mirrors the Agendamento handler and restores the same names that are set on first
        /// appearance.
        /// </summary>
        private void btnTipoOperacoes_Clicked(object sender, EventArgs e)
        {
            this.SetAutomationProperty(btnTipoOperacoes,
               enabledValue: true,
               nameValue: "Filtrar Por Operação, Selecionado",
               helpTextValue: "");

            this.SetAutomationProperty(btnTipoAgendamento,
            enabledValue: true,
            nameValue: "Filtrar Por Agendamento",
            helpTextValue: "");
        }
    }
}
