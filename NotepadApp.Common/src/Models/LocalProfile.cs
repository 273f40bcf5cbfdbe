/*
 * Holds per-device launch and rate-prompt counters. Uuid is the primary key but is not
 * auto-assigned, so callers must set a distinct value before inserting.
 */
using SQLite;

namespace NotepadApp.Common.Models;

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
