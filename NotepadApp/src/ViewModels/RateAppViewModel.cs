/*
 * Passes a rate-app action from the view to the user service for logging.
 */
using System.Threading.Tasks;
using NotepadApp.Models;

namespace NotepadApp.ViewModels
{
    public class RateAppViewModel : BaseViewModel
    {
        public RateAppViewModel()
        {
        }

        /// <summary>
        /// Awaiting lets callers see when logging finishes and catch any exception it throws.
        /// </summary>
        internal async Task Save(RateAppAction action)
        {
            await UserSvc.LogRateAppAction(action);
        }
    }
}
