using System.Drawing;
using Android.Widget;
using Xamarin.Forms;

namespace NotepadApp.Utility
{
    /// <summary>
    /// The Android side of IDeviceUtility: the Common DeviceUtility with the members the app adds.
    /// </summary>
    public class DeviceUtility : NotepadApp.Common.Utilities.DeviceUtility, IDeviceUtility
    {
        /// <summary>
        /// The view's position on the screen: its own offset added to each of its parents'.
        /// </summary>
        public PointF GetCoordinates(VisualElement view)
        {
            double x = 0, y = 0;
            for (Element element = view; element != null; element = element.Parent)
            {
                if (element is VisualElement visual)
                {
                    x += visual.X + visual.TranslationX;
                    y += visual.Y + visual.TranslationY;
                }
            }

            return new PointF((float)x, (float)y);
        }

        public void LongToast(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortToast(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }

        public void UpdateApp()
        {
            RateApp();
        }
    }
}
