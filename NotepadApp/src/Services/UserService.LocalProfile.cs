/*
 * Reads, creates, saves and deletes the single local profile row. Other UserService methods use
 * this row for rate-app and launch counters.
 */
using NotepadApp.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task<LocalProfile> GetLocalProfile()
        {
            try
            {
                // The first stored profile is used. If there is none, one is created with a new
                // random Uuid and saved.
                var profs = await _database.GetLocalProfilesAsync();
                var prof = profs.FirstOrDefault();
                if (prof == null)
                {
                    prof = new LocalProfile
                    {
                        Uuid = Guid.NewGuid()
                    };

                    await _database.AddLocalProfileAsync(prof);
                }

                return prof;
            }
            catch
            {
                return null;
            }
        }

        public async Task UpdateLocalProfile(LocalProfile prof)
        {
            try
            {
                // Errors from the save are swallowed, so a caller cannot tell whether the change
                // was stored.
                await _database.UpdateLocalProfileAsync(prof);
            }
            catch { }
        }

        public async Task ResetLocalProfile()
        {
            // After this, the next GetLocalProfile call finds no row and creates a profile with a
            // new Uuid and default values.
            await _database.DeleteLocalProfilesAsync();
        }
    }
}
