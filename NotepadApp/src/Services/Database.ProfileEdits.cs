using System.Threading.Tasks;
using SQLite;
using NotepadApp.Models;
namespace NotepadApp.Services {
    public partial class Database {
        public async Task<LocalProfile> CreateLocalProfile(LocalProfile p) {
            int result = await this.conn.InsertAsync((object)p);
            if (result > 0)
                return p;
            return null;
        }
        public async Task<LocalProfile> UpdateLocalProfile(LocalProfile p) {
            int result = await this.conn.UpdateAsync((object)p);
            if (result > 0)
                return p;
            return null;
        }
        public async Task<int> DeleteLocalPorfile(LocalProfile p) {
            return await this.conn.DeleteAsync((object)p);
        }
    }
}
