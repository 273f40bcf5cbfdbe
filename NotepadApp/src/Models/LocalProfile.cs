/*
 * Device-local row keyed by a Guid the caller must assign (there is no AutoIncrement), counting
 * app launches and tracking rate-app prompts and the intro flag.
 */
using SQLite;
using System;

namespace NotepadApp.Models
{
    public class LocalProfile
    {
        [PrimaryKey]
        public Guid Uuid { get; set; }

        public int AppLaunchCount { get; set; }

        public DateTime RateAppLastPrompt { get; set; }

        public int RateAppPromptCount { get; set; }

        public bool RateAppRated { get; set; }

        public DateTime RateAppDate { get; set; }

        public bool AppIntro { get; set; }
    }
}
