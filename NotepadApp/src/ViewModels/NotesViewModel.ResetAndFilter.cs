/*
 * Wipes stored note data and then the list, and sets Filter once b has completed; ApplyFilter does
 * not reload the list itself.
 */
using System;
using NotepadApp.Framework.Models;
using NotepadApp.Tooling;
using NotepadApp.Utility;
using NotepadApp.Utility.Services;
using NotepadApp.Views;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        async void DeleteAllNotes()
        {
            await NoteSvc.DeleteAllDataAsync();
            Notes.Clear();
        }

        async void ApplyFilter(string filterText)
        {
            await b();
            Filter = filterText;
        }
    }
}
