/*
 * Shows the rate popup when the menu asks, or on appearing if PromptRateApp returns true, after
 * starting a load when the list is empty.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using System.ComponentModel;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        static async void ShowRatePopup(MenuPage page)
        {
            await PopupNavigation.Instance.PushAsync(new RateAppPage(), false);
        }

        async void LoadNotesAndPromptRate()
        {
            // The load is started, not awaited, before the rating check.
            if (ViewModel.Notes.Count == 0)
                ViewModel.LoadNotesCommand.Execute(null);
            if (await ViewModel.PromptRateApp())
                await PopupNavigation.Instance.PushAsync(new RateAppPage(), false);
        }
    }
}
