/*
 * Moves note view models between the active, archived and deleted observable collections that this
 * view model exposes. Each handler first closes the top modal page if one is open. It then reads a
 * warning setting from SettingsPageModel, which may record that the warning was shown. Finally it
 * flips a flag on the passed note and moves the matching entry from one list to another. Notes go
 * from active to archived and back, and only from archived to deleted.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NotepadApp.Models;
using NotepadApp.Services;
using NotepadApp.Data;
using NotepadApp.Views;
using NotepadApp.Settings;
using NotepadApp.Localized;
using NotepadApp.Utility;
using NotepadApp.Utils;

namespace NotepadApp.ViewModels
{
    public partial class NotesViewModel : BaseViewModel
    {
        /// <summary>
        /// Notes that are not archived; ArchiveNote takes entries out of it and RestoreNote puts
        /// them back.
        /// </summary>
        public ObservableCollection<NoteDetailViewModel> NotesList { get; set; }
        /// <summary>
        /// Archived notes; this is the source list for both RestoreNote and DeleteNote.
        /// </summary>
        public ObservableCollection<NoteDetailViewModel> ArchivedNotesList { get; set; }
        /// <summary>
        /// Here it is filled only by DeleteNote.
        /// </summary>
        public ObservableCollection<NoteDetailViewModel> DeletedNotesList { get; set; }

        /// <summary>
        /// Sets IsArchived and moves the note from NotesList to ArchivedNotesList. As an async void
        /// method it hands control back to its caller at the first await, so when a modal is open
        /// the lists change only after the pop completes.
        /// </summary>
        async private void ArchiveNote(NoteEditPage noteEditPage, NoteDetailViewModel note)
        {
            // The move below runs only when this ends up 0.
            int selectedIndex = -1; //no result
            if (App.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await App.Current.MainPage.Navigation.PopModalAsync();
            }

            // Every branch of this switch sets selectedIndex to 0, so the setting only decides
            // whether ArchiveWarningShown is set to 1, never whether the note is archived.
            switch (SettingsPageModel.AppTemporarySettings[AppSetting.NoteArchiveWarning].ToInt())
            {
                case (int)AppOptionSetting.Once:
                    //show warning only once at the app lifetime
                    switch (SettingsPageModel.ArchiveWarningShown.ToInt())
                    {
                        case (int)AppOptionSetting.No: //warning was never shown
                            SettingsPageModel.ArchiveWarningShown = 1; //archive warning was shown
                            selectedIndex = 0;
                            break;
                        default:
                            selectedIndex = 0;
                            break;
                    }
                    break;
                case (int)AppOptionSetting.Always: //warning for every note archiving
                    selectedIndex = 0;
                    break;
                default:
                    selectedIndex = 0; //no warning for archiving
                    break;
            }

            if (selectedIndex == 0)
            {
                note.IsArchived = true;

                // The entry is found by Id, not by reference, so the instance moved is the one
                // held in NotesList, while the flag above was set on the argument; FirstOrDefault
                // gives null when no Id matches.
                var archivedNote = NotesList
                    ?.Where(item => item.Id == note.Id)
                    ?.Select(item => item)
                    ?.FirstOrDefault();

                NotesList.Remove(archivedNote);

                ArchivedNotesList.Add(archivedNote);
            }
        }

        /// <summary>
        /// Mirror of ArchiveNote: clears IsArchived and moves the entry from ArchivedNotesList back
        /// to NotesList, recording RecoveryWarningShown under the Once setting.
        /// </summary>
        async private void RestoreNote(NoteEditPage noteEditPage, NoteDetailViewModel note)
        {
            int selectedIndex = -1; //no result
            if (App.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await App.Current.MainPage.Navigation.PopModalAsync();
            }

            switch (SettingsPageModel.AppTemporarySettings[AppSetting.NoteRecoverWarning].ToInt())
            {
                case (int)AppOptionSetting.Once:
                    //show warning only once at the app lifetime
                    switch (SettingsPageModel.RecoveryWarningShown.ToInt())
                    {
                        case (int)AppOptionSetting.No: //warning was never shown
                            SettingsPageModel.RecoveryWarningShown = 1; //recovery warning was shown
                            selectedIndex = 0;
                            break;
                        default:
                            selectedIndex = 0;
                            break;
                    }
                    break;
                case (int)AppOptionSetting.Always: //warning for every note recovery
                    selectedIndex = 0;
                    break;
                default:
                    selectedIndex = 0; //no warning for recovery
                    break;
            }

            if (selectedIndex == 0)
            {
                note.IsArchived = false;

                // The lookup searches only the archived list, so a note that is not there yields
                // null.
                var restoredNote = ArchivedNotesList
                    ?.Where(item => item.Id == note.Id)
                    ?.Select(item => item)
                    ?.FirstOrDefault();

                ArchivedNotesList.Remove(restoredNote);

                NotesList.Add(restoredNote);
            }
        }

        /// <summary>
        /// Sets IsDeleted and moves the entry from ArchivedNotesList to DeletedNotesList; the
        /// search covers only the archived list, so only archived notes are moved.
        /// </summary>
        async private void DeleteNote(NoteDetailPage noteDetailPage, NoteDetailViewModel note)
        {
            int selectedIndex = -1; //no result
            if (App.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                await App.Current.MainPage.Navigation.PopModalAsync();
            }
            
            // Same pattern as the other handlers: the Once case records DeleteWarningShown, and
            // every branch sets selectedIndex to 0.
            switch (SettingsPageModel.AppTemporarySettings[AppSetting.NoteDeleteWarning].ToInt())
            {
                case (int)AppOptionSetting.Once:
                    switch (SettingsPageModel.DeleteWarningShown.ToInt())
                    {
                        case (int)AppOptionSetting.No:
                            SettingsPageModel.DeleteWarningShown = 1;
                            selectedIndex = 0;
                            break;
                        default:
                            selectedIndex = 0;
                            break;
                    }
                    break;
                case (int)AppOptionSetting.Always:
                    selectedIndex = 0;
                    break;
                default:
                    selectedIndex = 0;
                    break;
            }

            if (selectedIndex == 0)
            {
                // IsArchived is left untouched, so a deleted note keeps its archived flag.
                note.IsDeleted = true;

                var deletedNote = ArchivedNotesList
                    ?.Where(item => item.Id == note.Id)
                    ?.Select(item => item)
                    ?.FirstOrDefault();

                ArchivedNotesList.Remove(deletedNote);

                DeletedNotesList.Add(deletedNote);
            }
        }
    }
}
