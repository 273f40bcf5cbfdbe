/*
 * One main-menu entry: its MenuItemType id, title, message and CanPersist flag.
 */
namespace NotepadApp.Models
{
    public class MainMenuItem
    {
        public MenuItemType Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public bool CanPersist { get; set; }
    }
}
