/*
 * Tracks rate-app and intro progress in one user record, stored as JSON in the database entity
 * with parent id 0 and the UserInfo type. LogRateAppAction loads that record, turns its model into
 * UserData, updates counters, dates and flags for the given action, and saves it back. The other
 * methods are thin wrappers around LogRateAppAction. PromptRateApp creates the record if it is
 * missing, because LogRateAppAction only updates an existing record.
 */
using Newtonsoft.Json;
using NotepadApp.Models;
using NotepadApp.Utility;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NotepadApp.Services
{
    public partial class UserService
    {
        public async Task LogRateAppAction(RateAppAction action)
        {
            var now = DateTimeUtil.Now;

            var userInfo = await DatabaseManager
                .FindFirstEntityByParentIdAndType<UserInfo>(0, (int)DbEntityType.UserInfo);

            // If no record exists, the action is dropped and nothing is created, so a launch
            // logged before the first PromptRateApp call is not counted.
            if (userInfo != null)
            {
                var userData = userInfo.ToObject<UserData>();

                switch (action)
                {
                    case RateAppAction.AppLaunch:
                        userData.LaunchCount++;
                        break;
                    case RateAppAction.Prompt:
                        // Only the first prompt sets FirstPromptDate. Later prompts update only
                        // LastPromptDate and PromptCount.
                        if (userData.FirstPromptDate == null)
                        {
                            userData.FirstPromptDate = now;
                        }
                        userData.LastPromptDate = now;
                        userData.PromptCount++;
                        break;
                    case RateAppAction.AppIntroComplete:
                        userData.AppIntroCompleteDate = now;
                        userData.AppIntroComplete = true;
                        break;
                    case RateAppAction.RateApp:
                        // This toggles DeclineRateApp instead of setting it, so two RateApp calls
                        // bring the flag back to its earlier value.
                        userData.DeclineRateApp = !userData.DeclineRateApp;
                        userData.LastRateAppDate = now;
                        break;
                    // The reset clears every counter and flag but sets LastRateAppDate to now
                    // instead of clearing it.
                    case RateAppAction.ResetProfile:
                        userData.LastRateAppDate = now;
                        userData.LaunchCount = 0;
                        userData.PromptCount = 0;
                        userData.FirstPromptDate = null;
                        userData.LastPromptDate = null;
                        userData.AppIntroCompleteDate = null;
                        userData.AppIntroComplete = false;
                        userData.DeclineRateApp = false;
                        break;
                    default:
                        break;
                }

                // Edits to userData are saved only after it is serialized back into Model.
                userInfo.Model = JsonConvert.SerializeObject(userData);
                await DatabaseManager.AddEntity(userInfo);
            }
        }

        public async Task AppLaunchCount()
        {
            await LogRateAppAction(RateAppAction.AppLaunch);
        }

        public async Task<bool> PromptRateApp()
        {
            var now = DateTimeUtil.Now;
            var result = false;

            var userInfo = await DatabaseManager
                .FindFirstEntityByParentIdAndType<UserInfo>(0, (int)DbEntityType.UserInfo);

            if (userInfo == null)
            {
                userInfo = new UserInfo
                {
                    ParentId = 0
                };

                userInfo.CreatedDate = now;
                userInfo.Model = JsonConvert.SerializeObject(new UserData());
                await DatabaseManager.AddEntity(userInfo);
            }

            if (userInfo != null)
            {
                var userData = userInfo.ToObject<UserData>();

                // The record is read here and read again inside LogRateAppAction. The result is
                // true only when a prompt was logged.
                if (!userData.DeclineRateApp)
                {
                    await LogRateAppAction(RateAppAction.Prompt);
                    result = true;
                }
            }

            return result;
        }

        public async Task FinishAppIntro()
        {
            await LogRateAppAction(RateAppAction.AppIntroComplete);
        }

        public async Task ResetLocalProfile()
        {
            await LogRateAppAction(RateAppAction.ResetProfile);
        }
    }
}
