using PelviRen.Features.Investir.Views.Cell;
using Xamarin.Forms;

namespace PelviRen.Features.Investir.Views
{
    public partial class InvestirCarrinhoPage : ContentPage
    {
        private DataTemplate TemplateTituloCarrinho
        {
            // Each read returns a new template; each item gets its own cell.
            get { return new DataTemplate(() => new InvestirCarrinhoCell()); }
        }
    }
}
