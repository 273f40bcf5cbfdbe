/*
 * Note lifecycle states, starting at 1 so zero is not a valid state.
 */
namespace NotepadApp.Models
{
    public enum NoteStatus
    {
        Active = 1,
        Deleted = 2
    }
}
