namespace NotepadApp.Interfaces
{
    /// <summary>
    /// Marks a type that can travel through IMessagingService.
    /// </summary>
    public interface IMessage
    {
    }
}
