/*
 * Backs an about page: it sets the page title, exposes one command that opens the app's HTTPS site
 * and another that composes a support email. Both commands are built once in the constructor and
 * returned through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Utility;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        readonly ICommand _openWebCommand;
        readonly ICommand _emailSupportCommand;

        public AboutViewModel()
        {
            PageTitle = App.AppName;
            _openWebCommand = new Command(async () => await Xamarin.Essentials.Launcher.OpenAsync(App.AppUrlHttps));
            _emailSupportCommand = new Command(OnSupport);
        }

        async Task SendSupportEmail()
        {
            // Sends an empty body to the single support address, passing null as the last
            // argument.
            await EmailUtil.SendAsync(App.SupportEmailSubject, "", new List<string> { App.SupportEmailAddress }, null);
        }

        public ICommand OpenWebCommand => _openWebCommand;
        public ICommand EmailSupportCommand => _emailSupportCommand;

        internal async Task ResetProfile()
        {
            await UserSvc.ResetLocalProfile();
        }

        /// <summary>
        /// Declared async void so that it matches the Action that Command expects, which means the
        /// caller cannot await the email send.
        /// </summary>
        async void OnSupport()
        {
            await SendSupportEmail();
        }
    }
}
