// Stands in for Prism (Prism.Forms): Prism.Services.IPageDialogService, shown through the current
// page's DisplayAlert/DisplayActionSheet (current page: top of the modal stack, else MainPage, down
// through the detail and navigation pages).
using System.Threading.Tasks;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.Services
{
    /// <summary>
    /// Each alert or action sheet is shown on the page that PageUtilities.GetCurrentPage returns at
    /// call time, and with no page the call throws InvalidOperationException.
    /// </summary>
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        static Page CurrentPage => PageUtilities.GetCurrentPage()
                                   ?? throw new System.InvalidOperationException("There is no page to show the dialog on.");

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => CurrentPage.DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => CurrentPage.DisplayAlert(title, message, acceptButton, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
            => CurrentPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
    }
}
