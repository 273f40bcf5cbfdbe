/*
 * A modal page for editing a note's access mode and quick-edit settings, bound to the shared
 * NoteDetailViewModel. A clone of the note taken at construction lets Cancel restore the four
 * permission fields before closing. Save only publishes "NoteSaved" with the view model and
 * closes. Three toggle handlers each set Note.Access to one mode and switch the other two off,
 * using a flag so their own code-driven switch changes do not re-enter them.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using NotepadApp.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class NotePermissionPage : ContentPage
    {
        readonly NoteDetailViewModel viewModel;
        readonly Note original;
        /// <summary>
        /// True only while InitSwitch assigns IsToggled, because that assignment can raise Toggled
        /// and start another handler.
        /// </summary>
        private bool isSettingSwitch = false;
        public NotePermissionPage(NoteDetailViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;
            // The snapshot is taken before any handler writes to viewModel.Note, so it holds the
            // values Cancel restores.
            original = viewModel.Note.Clone();
        }

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            // Only these four fields are restored; any other change made to the note stays.
            viewModel.Note.Access = original.Access;
            viewModel.Note.Password = original.Password;
            viewModel.Note.QuickEdit = original.QuickEdit;
            viewModel.Note.QuickEditPassword = original.QuickEditPassword;
            Navigation.PopModalAsync();
        }

        private void Save_Clicked(object sender, EventArgs e)
        {
            // Nothing is copied here, because the handlers already wrote to viewModel.Note;
            // subscribers receive the whole view model.
            MessagingCenter.Send(this, "NoteSaved", viewModel);

            Navigation.PopModalAsync();
        }

        private void InitSwitch(Switch switchCtrl, bool isToggled)
        {
            isSettingSwitch = true;
            switchCtrl.IsToggled = isToggled;
            isSettingSwitch = false;
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            if (isSettingSwitch == true)
                return;
            if (isSettingSwitch == false)
            {
                var toggle = sender as Switch;
                // Turning this switch on selects Private and clears the others. Turning it off
                // while Access is already Private flips it back on, so one mode always stays
                // selected.
                if (e.Value == true || viewModel.Note.Access != NoteAccess.Private)
                {
                    viewModel.Note.Access = NoteAccess.Private;
                    InitSwitch(switchPublic, false);
                    InitSwitch(switchProtected, false);
                }
                else
                {
                    // InitSwitch sets the flag, so this re-enable does not run the handler again.
                    InitSwitch(toggle, true);
                }
            }
        }
        private void Switch_Toggled_1(object sender, ToggledEventArgs e)
        {
            if (isSettingSwitch == true)
                return;
            if (isSettingSwitch == false)
            {
                var toggle = sender as Switch;
                // Same rule as the Private handler, but for Public.
                if (e.Value == true || viewModel.Note.Access != NoteAccess.Public)
                {
                    viewModel.Note.Access = NoteAccess.Public;

                    InitSwitch(switchPrivate, false);
                    InitSwitch(switchProtected, false);
                }
                else
                {
                    InitSwitch(toggle, true);
                }
            }
        }
        private void Switch_Toggled_2(object sender, ToggledEventArgs e)
        {
            if (isSettingSwitch == true)
                return;
            if (isSettingSwitch == false)
            {
                var toggle = sender as Switch;
                // Same rule again, for PasswordProtected.
                if (e.Value == true || viewModel.Note.Access != NoteAccess.PasswordProtected)
                {
                    viewModel.Note.Access = NoteAccess.PasswordProtected;
                    InitSwitch(switchPrivate, false);
                    InitSwitch(switchPublic, false);
                }
                else
                {
                    InitSwitch(toggle, true);
                }
            }
        }
    }
}
