/*
 * Three states an app-rating request can be in: prompt, rated, or later.
 */
namespace NotepadApp.Common.Enums;

public enum RateAppAction
{
    Prompt,
    Rated,
    Later
}
