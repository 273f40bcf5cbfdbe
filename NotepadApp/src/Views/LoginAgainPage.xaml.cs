/*
 * Shows a re-login screen backed by LoginAgainViewModel, which closes itself when that view model
 * reports a successful account switch. The change-account button asks for confirmation, then
 * broadcasts "Logout" and opens a new LoginPage.
 */
using System;
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginAgainPage : ContentPage
    {
        public LoginAgainPage()
        {
            InitializeComponent();
            BindingContext = new LoginAgainViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps a hidden page from
            // popping the stack and avoids duplicate handlers when the page reappears.
            MessagingCenter.Subscribe<LoginAgainViewModel, User>(this, "AccountSwitchSucessful", (sender, arg) =>
            {
                Navigation.PopAsync();
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<LoginAgainViewModel, User>(this, "AccountSwitchSucessful");
        }
        private async void ChangeAccountButton_Click(object sender, EventArgs e)
        {
            // Only a "Yes" answer logs out; "No" changes nothing.
            if (await DisplayAlert("Alert", "Are you sure you want to change user account?", "Yes", "No"))
            {
                MessagingCenter.Send(this, "Logout");
                await Navigation.GoToAsync(new LoginPage());
            }
        }
    }
}
