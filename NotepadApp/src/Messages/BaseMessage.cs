/*
 * Message types: an empty IMessage base, and NotepadMessage, which carries a message string and a
 * payload string.
 */
using NotepadApp.Interfaces;

namespace NotepadApp.Messages;

public class BaseMessage : IMessage
{

}

public class NotepadMessage : BaseMessage
{
    public string Message { get; set; }
    public string Payload { get; set; }
}
