/*
 * Updates counters and timestamps in the local profile for usage and rating, and saves them after
 * each change.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Essentials;

using NotepadApp.Utility;
using NotepadApp.Models;

namespace NotepadApp.Services
{
	public partial class UserService
	{
		public async Task<bool> CheckDailyUsage()
		{
			// The profile is fetched, which creates one if needed, but the result is true whatever
			// it holds.
			var profile = await GetLocalProfile();

			return true;
		}

		public async Task LogRateAppAction(RateAppAction action)
		{
			var localProfile = await GetLocalProfile();
			// Prompt records the time that the 8-hour check in PromptRateApp reads. Rated sets the
			// flag that stops all later prompts.
			if(action == RateAppAction.Prompt)
			{
				localProfile.RateAppLastPrompt = DateTime.UtcNow;
				localProfile.RateAppPromptCount++;
			}
			else if(action == RateAppAction.Rated)
			{
				localProfile.RateAppDate = DateTime.UtcNow;
				localProfile.RateAppRated = true;
			}

			// The profile is saved even when the action matches neither case.
			await UpdateLocalProfile(localProfile);
		}

		public async Task AppLaunchCount()
		{
			var localProfile = await GetLocalProfile();
			// Each call adds one launch and saves it at once.
			localProfile.AppLaunchCount++;
			await UpdateLocalProfile(localProfile);
		}
	}
}
