/*
 * Note reads and a full clear over _connection.
 */
using NotepadApp.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
    public partial class Database
    {
        #region Note

        /// <summary>
        /// 获取指定编号的笔记
        /// </summary>
        /// <returns></returns>
        public async Task<Note> GetNoteByNumber(string number)
        {
            // Returns null when no note has that Number.
            return await _connection.Table<Note>().FirstOrDefaultAsync(n => n.Number == number);
        }

        /// <summary>
        /// 获取所有笔记
        /// </summary>
        /// <returns></returns>
        public async Task<List<Note>> GetAll()
        {
            return await _connection.Table<Note>().ToListAsync();
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <returns></returns>
        public async Task<int> Clear()
        {
            // Deletes every Note row and returns how many were removed. Other tables, including
            // recycled notes, are untouched.
            return await _connection.DeleteAllAsync<Note>();
        }
        #endregion
    }
}
