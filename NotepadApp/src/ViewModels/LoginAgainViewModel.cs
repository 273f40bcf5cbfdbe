/*
 * Lets a user sign in again, with the email pre-filled from the default user that UserSvc returns.
 * LoginCommand runs LoginExecute, which marks the view model busy, sends the entered email and
 * password to LoginAsync, and broadcasts the returned user through MessagingCenter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using NotepadApp.Models;
using NotepadApp.ViewModels;
using static NotepadApp.Services.NotepadWebApi;
using System.Threading.Tasks;

namespace NotepadApp.ViewModels

{
    public class LoginAgainViewModel : BaseViewModel
    {
        private string loginEmail = null;
        private string loginPassword = null;
        private string loginError = null;
        private ICommand loginCommand = null;

        public string LoginEmail
        {
            get { return loginEmail; }
            set { SetProperty(ref loginEmail, value, nameof(LoginEmail)); }
        }

        public string LoginPassword
        {
            get { return loginPassword; }
            set { SetProperty(ref loginPassword, value, nameof(LoginPassword)); }
        }

        public string LoginError
        {
            get { return loginError; }
            set { SetProperty(ref loginError, value, nameof(LoginError)); }
        }

        public LoginAgainViewModel()
        {
            var user = UserSvc.GetDefaultUser();
            LoginEmail = user.Email;
            LoginCommand = new Command(async () => await LoginExecute());
        }

        public ICommand LoginCommand
        {
            get { return loginCommand; }
            private set { loginCommand = value; }
        }

        private async Task LoginExecute()
        {
            User user = null;
            try
            {
                IsBusy = true;
                // Clearing the error before the attempt removes any message left from an earlier
                // failure.
                LoginError = "";
                user = await this.UserSvc.LoginAsync(new User 
                { 
                    Email = this.LoginEmail, 
                    Password = this.LoginPassword 
                });

                // A null result neither broadcasts nor sets LoginError, so the form just stays as
                // it was.
                if (user != null)
                {
                    // Subscribers must register with sender type LoginAgainViewModel and this
                    // exact message string to receive the user.
                    MessagingCenter.Send<LoginAgainViewModel, User>(this, "AccountSwitchSucessful", user);
                }
            }
            catch (NoInternetException)
            {
                // The more specific NoInternetException is caught first; every other failure is
                // reported as a credentials problem.
                LoginError = "No internet, try again";
            }
            catch (Exception)
            {
                LoginError = "Please check your email and password, and try again";
            }
            finally
            {
                // IsBusy is reset here so it clears after success and after every failure.
                IsBusy = false;
            }
        }
    }
}
