/*
 * Shows one note through a bound view model and routes its edit, permission, share and delete
 * actions to other pages. The first appearance only runs the base handler. Each later return
 * refreshes the note, then opens a new detail page built on the reloaded note, or pops back if the
 * refresh failed. Actions that open another page hide the web view first.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [DesignTimeVisible(false)]
    public partial class NoteDetailPage : ContentPage
    {
        NoteDetailViewModel _viewModel;
        /// <summary>
        /// Cleared on disappearing, so only appearances after the page has been left trigger a
        /// refresh.
        /// </summary>
        bool _isFirstAppearance = true;

        public NoteDetailPage(NoteDetailViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = _viewModel = viewModel;
        }

        protected async override void OnAppearing()
        {
            if (_isFirstAppearance)
            {
                base.OnAppearing();
                return;
            }

            var isSuccess = await _viewModel.RefreshNote();

            if (isSuccess)
                await Navigation.GoToAsync(new NoteDetailPage(new NoteDetailViewModel(_viewModel.Note)));
            else
                await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isFirstAppearance = false;
        }

        async void OnEdit(object sender, EventArgs e)
        {
            noteWebView.IsVisible = false;
            await Navigation.PushModalAsync(new NavigationPage(new NoteEditPage(new NoteDetailViewModel(_viewModel.Note))));
        }

        async void OnDelete(object sender, EventArgs e)
        {
            // DisplayAlert returns true only for "Yes", so "No" leaves the note untouched.
            var isConfirmed = await DisplayAlert("Delete Note", "Delete \"" + _viewModel.Note.Title + "\"?", "Yes", "No");

            if (isConfirmed)
            {
                // Subscribers to "DeleteNote" receive this view model, and the message goes out
                // before the page is popped.
                MessagingCenter.Send<NoteDetailPage, NoteDetailViewModel>(this, "DeleteNote", _viewModel);
                await Navigation.PopAsync();
            }
        }

        void OnEditPermission(object sender, EventArgs e)
        {
            noteWebView.IsVisible = false;
            Navigation.PushModalAsync(new NavigationPage(new NotePermissionPage(_viewModel)));
        }

        void OnShare(object sender, EventArgs e)
        {
            noteWebView.IsVisible = false;
            Navigation.PushAsync(new NoteSharingPage(new NoteSharingViewModel(_viewModel.Note)));
        }
    }
}
