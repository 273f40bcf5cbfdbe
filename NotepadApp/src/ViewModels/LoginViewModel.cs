/*
 * Handles the sign-in screen. It holds the email, password and error text, and runs login or
 * registration through one shared routine that reports the result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static NotepadApp.Services.NotepadWebApi;

namespace NotepadApp.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// These fields back the bound properties. SetProperty stores the new value and raises a
        /// change notification.
        /// </summary>
        private string loginEmail = null;
        private string loginPassword = null;
        private string loginError = null;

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

        public ICommand LoginCommand { get; }
        public ICommand RegisterCommand { get; }

        /// <summary>
        /// Both commands use SignInExecute and differ only in which UserService method they pass
        /// in.
        /// </summary>
        public LoginViewModel()
        {
            LoginCommand = new Command(async () => await SignInExecute(UserSvc.LoginAsync));
            RegisterCommand = new Command(async () => await SignInExecute(UserSvc.RegisterAsync));
        }

        /// <summary>
        /// IsBusy is set during the call and cleared in finally, so it resets on both success and
        /// failure.
        /// </summary>
        private async Task SignInExecute(Func<User, Task<User>> signIn)
        {
            try
            {
                IsBusy = true;
                // The error text is cleared before each attempt, so an old message does not stay
                // on screen after a retry.
                LoginError = "";
                var user = await signIn(new User
                {
                    Email = LoginEmail,
                    Password = LoginPassword
                });

                // Other parts of the app learn about a sign-in only through this message. A null
                // user sends nothing and sets no error.
                if (user != null)
                {
                    MessagingCenter.Send<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN, user);
                }
            }
            catch (NoInternetException)
            {
                LoginError = "No internet, try again";
            }
            catch (BadRequestException ex)
            {
                // For a bad request, the server's message is shown as it is.
                LoginError = ex.Message;
            }
            catch (Exception)
            {
                // Every other failure shows the same hint about checking the credentials.
                LoginError = "Please check your email and password, and try again";
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
