/*
 * Declares device services for shared Xamarin.Forms code: view coordinates as
 * System.Drawing.PointF, a resource folder path, toast messages, rating and updating.
 */
using Xamarin.Forms;
using System.Drawing;

namespace NotepadApp.Utility
{
    public interface IDeviceUtility
    {
        PointF GetCoordinates(VisualElement view);

        string GetResourceFolderPath();

        void LongToast(string message);

        void ShortToast(string message);

        void RateApp();

        void UpdateApp();
    }
}
