/*
 * Decides whether to ask the user to rate the app, and marks the app intro as finished, using the
 * local profile.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using SQLite;
using System;
using System.Threading.Tasks;

namespace NotepadApp.Services
{
  public partial class UserService
  {
    public async Task<bool> PromptRateApp()
    {
      LocalProfile localProfile = await this.GetLocalProfile();
      // No prompt is shown once the app has been rated, or within 8 hours of the last prompt. For
      // example, a prompt 3 hours ago gives false and one 9 hours ago gives true.
      if (localProfile.RateAppRated || DateTime.UtcNow.Subtract(localProfile.RateAppLastPrompt) < new TimeSpan(8, 0, 0))
        return false;
      return true;
    }

    public async Task FinishAppIntro()
    {
      // The change is saved through UpdateLocalProfile, which swallows errors.
      LocalProfile localProfile = await this.GetLocalProfile();
      localProfile.AppIntro = true;
      await this.UpdateLocalProfile(localProfile);
    }
  }
}
