/*
 * Forwards note and user operations to _firebaseHelper only while App.IsUserLoggedIn is true; when
 * it is not, each method skips the helper and returns 0 or null. Both delete methods build their
 * Firebase path from the "Users" node.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NotepadApp.Models;
using Xamarin.Essentials;

namespace NotepadApp.Services
{
  public partial class Database
  {
    /// <summary>
    /// Deletes all notes
    /// </summary>
    public async Task<int> DeleteAllNotesAsync()
    {
      if (App.IsUserLoggedIn == true)
      {
        // The path is Users, then the value stored under the "MyFirebaseRefreshToken" preference
        // (empty string if unset), then Notes.
        return await
          _firebaseHelper.DeleteAllNotes(_firebaseHelper.FireBaseClient.Child("Users")
            .Child(Preferences.Get("MyFirebaseRefreshToken", string.Empty)).Child("Notes"));
      }

      // When logged out nothing is sent and 0 comes back.
      return 0;
    }

    /// <summary>
    /// Gets a list of users
    /// </summary>
    public async Task<List<User>> GetUsersAsync()
    {
      if (App.IsUserLoggedIn == true)
      {
        return await _firebaseHelper.GetAllUsers();
      }

      // Logged out yields null rather than an empty list, so callers must null-check.
      return null;
    }

    /// <summary>
    /// Adds a user
    /// </summary>
    public async Task<User> AddUserAsync(User user)
    {
      if (App.IsUserLoggedIn == true)
      {
        // Unlike UpdateUserAsync, the helper receives the user's fields one by one, and its
        // returned User is passed through.
        return await _firebaseHelper.AddUser(user.Email, user.PhotoUrl, user.Password, user.ColorSchemeId,
          user.FontSizeId, user.SpellCheckEnabled, user.GrammarCheckEnabled, user.AutoSaveEnabled,
          user.AutoCompleteEnabled, user.HyperlinkLookupEnabled, user.AutoCapitalizationEnabled, user.FavoritesList, user.RecentFilesList);
      }

      return null;
    }

    /// <summary>
    /// Updates a user
    /// </summary>
    public async Task<User> UpdateUserAsync(User user)
    {
      if (App.IsUserLoggedIn == true)
      {
        return await _firebaseHelper.UpdateUser(user);
      }

      return null;
    }

    /// <summary>
    /// Deletes all users
    /// </summary>
    public async Task<int> DeleteAllUsersAsync()
    {
      if (App.IsUserLoggedIn == true)
      {
        // Targets the whole Users node, which also holds each user's Notes path.
        return await _firebaseHelper.DeleteAllUsers(_firebaseHelper.FireBaseClient.Child("Users"));
      }

      return 0;
    }
  }
}
