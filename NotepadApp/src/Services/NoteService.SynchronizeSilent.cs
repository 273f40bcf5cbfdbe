/*
 * Runs the normal note synchronization and throws away any exception it raises, so a caller can
 * start a sync without handling errors.
 */
using System;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class NoteService
    {
        public async Task SynchronizeNotesSilentAsync()
        {
            try
            {
                // An exception from the sync ends here and is not passed on. The caller cannot
                // tell whether the sync succeeded.
                await SynchronizeNotesAsync();
            }
            catch (Exception)
            {
            }

        }
    }
}
