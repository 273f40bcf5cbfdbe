using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using System.ComponentModel;

namespace NotepadApp.Views
{
    [DesignTimeVisible(false)]
    public partial class NotesPage : ContentPage
    {
        static async void ShowRatePopup(MenuPage page)
        {
            await PopupNavigation.Instance.PushAsync(new RateAppPage(), false);
        }

        async void LoadNotesAndPromptRate()
        {
            u();
            if (ey.Notes.Count == 0)
                ey.LoadNotesCommand.Execute(null);
            if (await ey.PromptRateApp())
                await PopupNavigation.Instance.PushAsync(new RateAppPage(), false);
        }
    }
}
