/*
 * User table access through a connection obtained from the ISQLiteDb service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NotepadApp.Interfaces;
using NotepadApp.Models;
using SQLite;
using Xamarin.Forms;

namespace NotepadApp.Services
{
    public partial class Database
    {

        SQLiteAsyncConnection db;
        public Database()
        {
            db = DependencyService.Get<ISQLiteDb>().GetConnection();
        }

        public async Task<List<User>> GetUsers()
        {
            return await db.Table<User>().ToListAsync();
        }
        public async Task<User> LoginUser(User user)
        {
            // Returns the same object when a row was inserted, and null when none was.
            return await db.InsertAsync(user) > 0 ? user : null;
        }
        public async Task<User> UpdateUser(User user)
        {
            return await db.UpdateAsync(user) > 0 ? user : null;
        }

        public async Task<int> Save(User user)
        {
            // An Id of 0 means the user was never stored, so the user is inserted; any other Id
            // updates the existing row.
            return user.Id != 0 ? await db.UpdateAsync(user) : await db.InsertAsync(user);
        }
    }
}
