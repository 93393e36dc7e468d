/*
 * Sets up the logged-in home page so that each row of its list is drawn as an InicioLogadoCell.
 */
using PelviRen.Features.Inicio.Views.Cell;
using Xamarin.Forms;

namespace PelviRen.Features.Inicio.Views
{
    public partial class InicioLogadoPage
    {
        public InicioLogadoPage()
        {
            InitializeComponent();
            // This runs after InitializeComponent, because lstInvestimentos is only created from
            // the XAML there.
            lstInvestimentos.ItemTemplate = CriarTemplateInvestimento();
        }

        private DataTemplate CriarTemplateInvestimento()
        {
            return new DataTemplate(() => new InicioLogadoCell());
        }
    }
}
