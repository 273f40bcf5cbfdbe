/*
 * Carries a single text message, for example in an API response.
 */
namespace NotepadApp.Common.Models;

public class ApiMessage
{
    public string Message { get; set; }
}
