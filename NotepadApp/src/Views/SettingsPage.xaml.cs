/*
 * Settings screen that binds to its own view model and listens for that view model's toast and
 * sign-in messages only while the page is visible. OnAppearing subscribes and then sets isChange,
 * and OnDisappearing unsubscribes and clears it. Because of this, PickerOrFinish saves only
 * between those two points, while the explicit SaveSettings handler always saves.
 */
using Xamarin.Forms;
using NotepadApp.ViewModels;
using System;
using NotepadApp.Utility;

namespace NotepadApp.Views
{
    public partial class SettingsPage : ContentPage
    {
        private readonly SettingsViewModel viewModel;
        private bool isChange;
        public SettingsPage()
        {
            // The binding context is assigned before InitializeComponent, so XAML bindings resolve
            // against the view model as soon as they are created.
            BindingContext = viewModel = new SettingsViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetResultsMessage();
            isChange = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // These unsubscriptions pair with those in SetResultsMessage, so each appearance
            // registers one set of handlers.
            MessagingCenter.Unsubscribe<SettingsViewModel, string>(this, "Toast");
            MessagingCenter.Unsubscribe<SettingsViewModel, string>(this, "LongToast");
            isChange = false;

            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "FinishAndOpenSignInPage");
        }


        void SetResultsMessage()
        {
            MessagingCenter.Subscribe<SettingsViewModel, string>(this, "Toast", (bindingContext, message) =>
            {
                DependencyService.Get<IDeviceUtility>().ShortToast(message);
            });

            MessagingCenter.Subscribe<SettingsViewModel, string>(this, "LongToast", (bindingContext, message) =>
            {
                DependencyService.Get<IDeviceUtility>().LongToast(message);
            });

            MessagingCenter.Subscribe<SettingsViewModel>(this, "FinishAndOpenSignInPage", 
                async (bindingContext) => await Navigation.GoToAsync(new LoginAgainPage()));
        }

        void PickerOrFinish(object sender, EventArgs e) 
        {
            // isChange is false until OnAppearing runs, so events raised earlier skip this save.
            if (isChange)
                viewModel.SaveSettings(false);
        }

        void SaveSettings(object sender, EventArgs e) 
        {
            viewModel.SaveSettings(true);
        }
    }
}
