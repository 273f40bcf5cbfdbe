/*
 * User account tiers, starting at 1 so zero is no valid tier.
 */
namespace NotepadApp.Models
{
    public enum UserType
    {
        Guest = 1,
        Registered = 2,
        Premium = 3,
        Plus = 4
    }
}
