/*
 * Two device calls: get a resource folder path and start app rating.
 */
namespace NotepadApp.Common.Utilities;

public interface IDeviceUtility
{
    string GetResourceFolderPath();
    void RateApp();
}
