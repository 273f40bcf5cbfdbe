/*
 * Rate-app prompt outcomes, with Prompt as the zero default.
 */
namespace NotepadApp.Models
{
    public enum RateAppAction
    {
        Prompt = 0,
        Rated = 1,
        Later = 2
    }
}
