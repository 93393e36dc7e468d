/*
 * Sets the spoken descriptions and hints of the page's picker, list and four filter buttons
 * through the SetAutomationProperty extension, first each time the page appears and again on each
 * filter-button click. The four filter descriptions act as one shared state: exactly one of them
 * carries the ", Selecionado" suffix at any time.
 */
using System;
using Xamarin.Forms;
using PelviRen.Extensions;

namespace PelviRen.Features.Resgatar.Views
{
    public partial class ResgatarPage : ContentPage
    {
		public ResgatarPage()
		{
			// Named XAML controls such as pickerIntituicoes are assigned here, so this must run
			// before InitAutomation touches them.
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			InitAutomation();
		}

		void InitAutomation()
		{
			this.SetAutomationProperty(pickerIntituicoes, true, "Arraste para Cima/Baixo para selecionar a opção desejada", "Depois selecione OK para confirmar");
			// The list gets empty strings for both texts.
			this.SetAutomationProperty(lvTitulosResgatar, true, "", "");
			this.SetAutomationProperty(btnTipoTituloTodos, true, "Filtrar por todos os Títulos, Selecionado", "");
			this.SetAutomationProperty(btnTipoTituloSelic, true, "Filtrar por SELIC", "");
			this.SetAutomationProperty(btnTipoTituloPrefixado, true, "Filtrar por PREFIXADO", "");
			this.SetAutomationProperty(btnTipoTituloInflacao, true, "Filtrar por Inflação", "");
		}

		/// <summary>
		/// Each click handler rewrites all four button descriptions, not just its own, so the
		/// previous selection loses its suffix. A new filter button would have to be added to every
		/// handler and to InitAutomation.
		/// </summary>
		private void btnTipoTituloTodos_Clicked(object sender, EventArgs e)
		{
			this.SetAutomationProperty(btnTipoTituloTodos, true, "Filtrar por todos os Títulos, Selecionado", "");
			this.SetAutomationProperty(btnTipoTituloSelic, true, "Filtrar por SELIC", "");
			this.SetAutomationProperty(btnTipoTituloPrefixado, true, "Filtrar por PREFIXADO", "");
			this.SetAutomationProperty(btnTipoTituloInflacao, true, "Filtrar por Inflação", "");
		}

		private void btnTipoTituloSelic_Clicked(object sender, EventArgs e)
		{
			this.SetAutomationProperty(btnTipoTituloTodos, true, "Filtrar por todos os Títulos", "");
			this.SetAutomationProperty(btnTipoTituloSelic, true, "Filtrar por SELIC, Selecionado", "");
			this.SetAutomationProperty(btnTipoTituloPrefixado, true, "Filtrar por PREFIXADO", "");
			this.SetAutomationProperty(btnTipoTituloInflacao, true, "Filtrar por Inflação", "");
		}

		private void btnTipoTituloPrefixado_Clicked(object sender, EventArgs e)
		{
			this.SetAutomationProperty(btnTipoTituloTodos, true, "Filtrar por todos os Títulos", "");
			this.SetAutomationProperty(btnTipoTituloSelic, true, "Filtrar por SELIC", "");
			this.SetAutomationProperty(btnTipoTituloPrefixado, true, "Filtrar por PREFIXADO, Selecionado", "");
			this.SetAutomationProperty(btnTipoTituloInflacao, true, "Filtrar por Inflação", "");
		}

		private void btnTipoTituloInflacao_Clicked(object sender, EventArgs e)
		{
			this.SetAutomationProperty(btnTipoTituloTodos, true, "Filtrar por todos os Títulos", "");
			this.SetAutomationProperty(btnTipoTituloSelic, true, "Filtrar por SELIC", "");
			this.SetAutomationProperty(btnTipoTituloPrefixado, true, "Filtrar por PREFIXADO", "");
			this.SetAutomationProperty(btnTipoTituloInflacao, true, "Filtrar por Inflação, Selecionado", "");
		}
	}
}
