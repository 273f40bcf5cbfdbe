/*
 * Read-only settings: the running environment and the base URL for API calls.
 */
namespace NotepadApp.Common.Interfaces;
using Enums;
public interface IConfig
{
    Environments Environment { get; }
    string ApiBaseUrl { get; }
}
