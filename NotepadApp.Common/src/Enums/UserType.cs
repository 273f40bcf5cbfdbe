/*
 * User tiers are numbered from 1, so default(UserType), which is 0, matches no member.
 */
namespace NotepadApp.Common.Enums;

public enum UserType
{
    Guest = 1,
    Registered = 2,
    Premium = 3,
    Plus = 4
}
