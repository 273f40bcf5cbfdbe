/*
 * Starts at 1, so a default zero status matches neither member.
 */
namespace NotepadApp.Common.Enums;

public enum NoteStatus
{
    Active = 1,
    Deleted = 2,
}
