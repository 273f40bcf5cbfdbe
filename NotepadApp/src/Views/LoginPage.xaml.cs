/*
 * Login page bound to a new LoginViewModel; only while shown does it listen for the sign-in
 * message, popping itself off the navigation stack when it arrives, and it stops listening on
 * disappearing.
 */
using NotepadApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Subscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN, (sender, arg) =>
            {
                Navigation.PopAsync();
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<LoginViewModel, User>(this, ConstantValues.MSG_SIGNED_IN);
        }
    }
}
