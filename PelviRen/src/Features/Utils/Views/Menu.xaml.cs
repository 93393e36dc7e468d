/*
 * Master-detail menu page whose side menu stays closed after Prism navigation and closes when its
 * close handler runs.
 */
namespace PelviRen.Features.Utils.Views
{
    public partial class Menu : Xamarin.Forms.MasterDetailPage, Prism.Navigation.IMasterDetailPageOptions
    {
        public Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prism reads this after navigating, so returning false hides the menu and shows the new
        /// detail page.
        /// </summary>
        public bool IsPresentedAfterNavigation => false;

        /// <summary>
        /// Event-handler signature; setting IsPresented to false hides the master pane.
        /// </summary>
        private void ExecuteFechaMenuCommand(object sender, System.EventArgs e)
        {
            IsPresented = false;
        }
    }
}
