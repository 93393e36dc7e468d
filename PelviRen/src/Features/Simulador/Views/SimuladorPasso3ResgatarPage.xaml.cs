/*
 * Xamarin.Forms page whose content comes from its paired XAML, loaded by InitializeComponent in
 * the constructor.
 */
using Xamarin.Forms;

namespace PelviRen.Features.Simulador.Views
{
    public partial class SimuladorPasso3ResgatarPage : ContentPage
    {
        public SimuladorPasso3ResgatarPage()
        {
            InitializeComponent();
        }
    }
}
