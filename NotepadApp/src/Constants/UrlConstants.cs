/*
 * Holds the development and production API base URLs as compile-time constants.
 */
namespace NotepadApp.Constants;

public class UrlConstants
{
    public const string DevelopmentApiUrl = "https://192.168.1.78:7788/";
    public const string ProductionApiUrl = "https://notes.example/";
}
