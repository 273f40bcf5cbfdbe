/*
 * Stores values as JSON strings in the platform SecureStorage under caller-chosen keys; a null
 * value removes the key instead of storing it.
 */
using System.Text.Json;
using NotepadApp.Interfaces;

namespace NotepadApp.Services
{
    public class PersistenceService:IPersistenceService
    {
        public void SetValue<T>(string key, T value)
        {
            if (value != null)
            {
                var serializedValue = JsonSerializer.Serialize(value);
                // SetAsync is not awaited, so the write may still be pending when SetValue
                // returns.
                SecureStorage.SetAsync(key, serializedValue);
            }
            else
            {
                SecureStorage.Remove(key);
            }
        }

        public async Task<T> GetValueAsync<T>(string key)
        {
            var serializedValue = await SecureStorage.GetAsync(key);
            // A missing or empty entry gives default(T), for example null for reference types or 0
            // for int.
            if (string.IsNullOrEmpty(serializedValue))
            {
                return default(T);
            }
            else
            {
                return JsonSerializer.Deserialize<T>(serializedValue);
            }
        }

        public void ClearAll()
        {
            // Removes every SecureStorage entry the app has, not only the keys written here.
            SecureStorage.RemoveAll();
        }
    }
}
