/*
 * Saves, changes and removes LocalProfile rows.
 */
using System.Threading.Tasks;
using SQLite;
using NotepadApp.Models;
namespace NotepadApp.Services {
    public partial class Database {
        public async Task<LocalProfile> CreateLocalProfile(LocalProfile p) {
            int result = await this.conn.InsertAsync(p);
            // Returns the profile itself when a row was written, and null otherwise.
            if (result > 0)
                return p;
            return null;
        }
        public async Task<LocalProfile> UpdateLocalProfile(LocalProfile p) {
            int result = await this.conn.UpdateAsync(p);
            if (result > 0)
                return p;
            return null;
        }
        public async Task<int> DeleteLocalProfile(LocalProfile p) {
            // Returns the count of rows removed, so 0 means nothing matched.
            return await this.conn.DeleteAsync(p);
        }
    }
}
