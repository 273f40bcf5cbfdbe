/*
 * Shows a CommunityToolkit toast at font size 14. Any exception while showing it is written to the
 * console instead of reaching the caller.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;

namespace NotepadApp.Helpers;

public class ToastMessageShow
{
    public ToastMessageShow()
	{
	}

    /// <summary>
    /// Because the method is async void, callers cannot await it, and it returns before the toast
    /// has finished showing.
    /// </summary>
    public async void ShowToast(string message, ToastDuration toastDuration = ToastDuration.Short)
    {
        try
        {
            var cancellationTokenSource = new CancellationTokenSource();
            double fontSize = 14;

            var toast = Toast.Make(message, toastDuration, fontSize);
            await toast.Show(cancellationTokenSource.Token);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message + ex.StackTrace);

        }
    }
}
