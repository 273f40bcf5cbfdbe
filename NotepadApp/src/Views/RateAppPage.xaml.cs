/*
 * Shows a popup that records how the user answers a request to rate the app. Each time it appears
 * it saves a Prompt action. Each button saves Rated or Later, closes the popup, and may then open
 * the rating flow or a feedback email. Every save is awaited before the popup is popped.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Events;

using NotepadApp.Utility;
using NotepadApp.Models;
using NotepadApp.ViewModels;

namespace NotepadApp.Views
{
    public partial class RateAppPage : PopupPage
    {
        RateAppViewModel viewModel;

        public RateAppPage()
        {
            InitializeComponent();

            viewModel = new RateAppViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so reopening the same instance records another
            // Prompt.
            await viewModel.Save(RateAppAction.Prompt);

        }


        private async void Button_Clicked(object sender, EventArgs e)
        {
            await viewModel.Save(RateAppAction.Later);

            await PopupNavigation.Instance.PopAsync();
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await viewModel.Save(RateAppAction.Rated);

            await PopupNavigation.Instance.PopAsync();

            // The rating flow starts only after the popup has closed.
            DependencyService.Get<IDeviceUtility>().RateApp();
        }

        private async void Button_Clicked_2(object sender, EventArgs e)
        {
            // Sending feedback counts as Later, not Rated, so the prompt is not marked as done.
            await viewModel.Save(RateAppAction.Later);

            await PopupNavigation.Instance.PopAsync();

            string address = "feedback@mail.example";
            await EmailUtil.SendAsync(
                @"Suggestions for NotePad App",
                @"", new List<string> { address }, null);
        }

        private async void Button_Clicked_3(object sender, EventArgs e)
        {
            await viewModel.Save(RateAppAction.Later);

            await PopupNavigation.Instance.PopAsync();
        }

    }
}
