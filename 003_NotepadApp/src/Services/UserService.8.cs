using NotepadApp.Models;
using NotepadWebApi.Model;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task<LocalProfile> GetOrCreateLocalProfile()
        {
            try
            {
                var profs = await b_.GetLocalProfilesAsync();
                var prof = profs.FirstOrDefault();
                if (prof == null)
                {
                    prof = new LocalProfile
                    {
                        Uuid = Guid.NewGuid()
                    };

                    await b_.AddLocalProfileAsync(prof);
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
                await b_.UpdateLocalProfileAsync(prof);
            }
            catch { }
        }

        public async Task AddLocalAction(RateAppAction action)
        {
            action.Profile = await GetOrCreateLocalProfile();
        }
    }
}
