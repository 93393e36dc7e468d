using PelviRen.Features.Simulador.Views.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelviRen.Features.Simulador.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientadorPasso1PerguntasPage : ContentPage
    {
        /// <summary>
        /// The advisor's questions on one screen; the view model asks for the return picker's focus
        /// once the coupon answer was chosen for the user.
        /// </summary>
        public OrientadorPasso1PerguntasPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<OrientadorPasso1PerguntasViewModel>(this, "FocusPickerRemuneracao", sender => pckRemuneracao.Focus());
        }
    }
}
