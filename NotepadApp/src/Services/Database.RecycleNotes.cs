/*
 * Reads and writes RecycleNote rows, each located by Id through RecycleNoteTable. Add and Update
 * both check first whether a row with that Id exists. Their results then come from a fresh read,
 * so callers get the stored row, not the object they passed in. RecycleNoteId holds the row count
 * from the last insert or update.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class Database
    {
        public async Task<RecycleNote> AddRecycleNoteAsync(RecycleNote recycleNote)
        {
            RecycleNote addRecycleNote;
#pragma warning disable CS8603 // 可能的 null 參考傳回。
            addRecycleNote = await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == recycleNote.Id);
#pragma warning restore CS8603 // 可能的 null 參考傳回。
            // If a row with this Id already exists, nothing is written and that existing row is
            // returned.
            if (addRecycleNote == null)
            {
                // InsertAsync returns rows added, so a value above 0 means the insert happened.
                RecycleNoteId = await Connection.InsertAsync(recycleNote);

                if (RecycleNoteId > 0)
                {
                    // Re-reads by recycleNote.Id after the insert. If nothing was inserted the
                    // result stays null.
                    addRecycleNote = await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == recycleNote.Id);
                }

            }

            return addRecycleNote;
        }

        public async Task<RecycleNote> UpdateRecycleNoteAsync(RecycleNote recycleNote)
        {
            RecycleNote upRecycleNote;
#pragma warning disable CS8603 // 可能的 null 參考傳回。
            upRecycleNote = await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == recycleNote.Id);
#pragma warning restore CS8603 // 可能的 null 參考傳回。
            // No matching row means null is returned and nothing is updated.
            if (upRecycleNote != null)
            {
                RecycleNoteId = await Connection.UpdateAsync(recycleNote);

                if (RecycleNoteId > 0)
                {
                    // When UpdateAsync changes no row, the row read before the update is returned.
                    upRecycleNote = await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == recycleNote.Id);
                }

            }

            return upRecycleNote;
        }

        public async Task<bool> DeleteRecycleNoteAsync(int id)
        {
            RecycleNote deleteRecycleNote;
            // Reading first lets a missing Id return false instead of issuing the delete.
            deleteRecycleNote = await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == id);
            if (deleteRecycleNote != null)
            {
                await Connection.DeleteAsync(deleteRecycleNote);
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<RecycleNote> GetRecycleNoteAsync(int id)
        {
            return await RecycleNoteTable.FirstOrDefaultAsync(x => x.Id == id);
        }
    }
}
