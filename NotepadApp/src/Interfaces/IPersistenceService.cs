/*
 * Declares a key-value store whose writes are synchronous and whose reads are asynchronous, plus
 * ClearAll.
 */
using System.Threading.Tasks;

namespace NotepadApp.Interfaces
{
    public interface IPersistenceService
    {
        void SetValue<T>(string key, T value);

        Task<T> GetValueAsync<T>(string key);

        public void ClearAll();
    }
}
