/*
 * Declares navigation over pages named by PageKey: pushing and popping pages, modals and popups,
 * going back to a given page or the root, showing alerts, and opening or closing the flyout.
 */
using System.Threading.Tasks;
using NotepadApp.Enums;

namespace NotepadApp.Interfaces
{
    public interface INavigationService
    {
        Task PushPopupAsync(PageKey pageKey, object[] parameters = default, bool isAnimated = true);

        Task PopPopupAsync(bool isAnimate = true);

        Task NavigateToFirstScreenAsync();

        /// <summary>
        /// When omitted, parameters is null, not an empty array.
        /// </summary>
        Task NavigateToAsync(PageKey pageKey, object[] parameters = default);

        Task<int> GoBackTill(PageKey pageKey, bool shouldAnimate = false);

        Task PopToRootAsync(bool shouldAnimate = false);

        Task PopAsync();

        Task NavigateToModalAsync(PageKey pageKey, object[] parameters = default);

        Task PopModalAsync();

        Task ShowAlertAsync(string title, string message, string cancelButton);

        /// <summary>
        /// Unlike the one-button overload, this one returns a bool.
        /// </summary>
        Task<bool> ShowAlertAsync(string title, string message, string acceptButton, string cancelButton);

        void OpenFlyout();

        void CloseFlyout();
    }
}
