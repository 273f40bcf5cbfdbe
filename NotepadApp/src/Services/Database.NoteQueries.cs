/*
 * Reads and deletes rows of the Note table through Conn: each method builds SQL text, creates a
 * command from it and runs that command asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using NotepadApp.Models;

using SQLite;

namespace NotepadApp.Services
{
    public partial class Database
    {
        /// <summary>
        /// Returns true when at least one row with this number was deleted, and false when none
        /// matched.
        /// </summary>
        public async Task<bool> DeleteNoteAsync(string number)
        {
            var sql = $"DELETE FROM {nameof(Note)} WHERE Number = ?";
            var cmd = Conn.CreateCommand(sql, number);
            return await cmd.ExecuteNonQueryAsync() > 0;
        }

        public async Task<Note> GetNoteAsync(int id)
        {
            var sql = $"SELECT * FROM {nameof(Note)} WHERE Id = {id}";
            var cmd = Conn.CreateCommand(sql);
            var list = await cmd.ExecuteQueryAsync<Note>();

            // Null when no row has this id, otherwise the first row returned.
            return list.Count > 0 ? list[0] : null;
        }

        public async Task<Note> GetNoteAsync(string number)
        {
            var sql = $"SELECT * FROM {nameof(Note)} WHERE Number = ?";
            var cmd = Conn.CreateCommand(sql, number);
            var list = await cmd.ExecuteQueryAsync<Note>();

            // If several rows share a Number, only the first one the query returns is used.
            return list.Count > 0 ? list[0] : null;
        }

        public async Task<List<Note>> GetNotesAsync()
        {
            // Newest Ids first, capped at ten rows: with Ids 1 to 15 stored, this yields 15 down
            // to 6.
            var query = $"SELECT * FROM {nameof(Note)} " +
                        $"ORDER BY {nameof(Note.Id)} DESC LIMIT 10";
            var cmd = Conn.CreateCommand(query);
            return await cmd.ExecuteQueryAsync<Note>();
        }
    }
}
