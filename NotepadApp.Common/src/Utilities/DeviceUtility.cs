/*
 * Provides an Android asset path and opens the app's store listing. RateApp first tries the store
 * app's market URI and falls back to the web store page only if starting that activity throws; if
 * both fail, the failure is logged to the console and never reaches the caller.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using NotepadApp.Common.Enums;
using NotepadApp.Common.Utilities;

namespace NotepadApp.Common.Utilities;

public class DeviceUtility : IDeviceUtility
{
    public string GetResourceFolderPath()
    {
        // Points at the APK's bundled assets folder in URI form.
        return "file:///android_asset";
    }

    public void RateApp()
    {
        string packageName = "com.zalrenia.android";

        var playStoreUri = "market://details?id=" + packageName;
        try
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(playStoreUri));
            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.MultipleTask);
            intent.AddFlags(ActivityFlags.NewDocument);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.NewTask);
            // The NewTask flag must be set because the activity is started from the application
            // context rather than from an activity.
            Android.App.Application.Context.StartActivity(intent);
            // Returning here keeps a successful store launch from also opening the web page.
            return;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Unable to launch app store: " + ex.Message);
        }

        var webStoreUri = "https://play.google.com/store/apps/details?id=" + packageName;
        try
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(webStoreUri));
            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.MultipleTask);
            intent.AddFlags(ActivityFlags.NewDocument);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Unable to launch app store: " + ex.Message);
        }
    }
}
