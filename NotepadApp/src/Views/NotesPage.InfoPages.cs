/*
 * Each handler opens one page, About, Help or Settings, through Navigation.GoToAsync; the Help
 * toolbar item and the side menu's settings and about messages also reach them.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace NotepadApp.Views
{
    public partial class NotesPage : ContentPage
    {
        async void AboutButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.GoToAsync(new AboutPage());
        }

        async void HelpButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.GoToAsync(new HelpPage());
        }

        async void SettingsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.GoToAsync(new SettingsPage());
        }
    }
}
