/*
 * Binds the about screen to its view model and reveals a hidden button after six logo taps within
 * one second; the button awaits the view model's profile reset.
 */
using NotepadApp.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Last six tap times, newest first; the MinValue seeds keep fewer than six taps from
        /// qualifying.
        /// </summary>
        IList<DateTime> ClickedTimes;
        AboutViewModel viewModel;

        public AboutPage()
        {
            InitializeComponent();

            var ViewTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            ViewTap.Tapped += MyGesturehandler;

            MainLogo.GestureRecognizers.Add(ViewTap);

            BindingContext = viewModel = new AboutViewModel();

            ClickedTimes = new List<DateTime>
            {
                DateTime.MinValue,DateTime.MinValue,DateTime.MinValue,DateTime.MinValue,DateTime.MinValue,DateTime.MinValue
            };
        }
        private void MyGesturehandler(object sender, EventArgs e)
        {
            // Removing first keeps exactly six entries.
            ClickedTimes.RemoveAt(5);

            ClickedTimes.Insert(0, DateTime.UtcNow);

            var TimeDifference = ClickedTimes[0].Subtract(ClickedTimes[5]);
            // Example: taps at 0, 150, 300, 450, 600 and 750 ms span 750 ms, so the button shows;
            // nothing here hides it again.
            if (TimeDifference.TotalMilliseconds < 1000)
            {
                UserSaveBtn.IsVisible = true;
            }
        }

        private async void UserSaveBtn_Clicked(object sender, EventArgs e)
        {
            await viewModel.ResetProfile();
        }

    }
}
