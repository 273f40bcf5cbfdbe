/*
 * Computes layout sizes from the main display in device-independent units, once, when the class is
 * first used. Static fields initialize in textual order, so Width and Height have to stay above
 * the fields that read them.
 */
namespace NotepadApp.Helpers;

public static class ScreenSizeHelper
{
    public static double Height = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
    public static double Width = DeviceDisplay.Current.MainDisplayInfo.Width / DeviceDisplay.Current.MainDisplayInfo.Density;
    public static double BigColumnWidth = Width - 40;
    /// <summary>
    /// This equals 30 percent of the screen height.
    /// </summary>
    public static double CarouselHeight = Height - (Height * 0.7);
    public static double CarouselWidth = Width;
    public static double CollectionViewHeight = Height - 100;
    public static int WidthToMinus = DeviceInfo.Idiom == DeviceIdiom.Phone ? 40 : DeviceInfo.Idiom == DeviceIdiom.Tablet ? 60 : DeviceInfo.Idiom == DeviceIdiom.Desktop ? 80 : DeviceInfo.Idiom == DeviceIdiom.TV ? 100 : 40;
    /// <summary>
    /// Picks the column count from the width: 800 gives 4, 600 gives 3 and 400 gives 2.
    /// </summary>
    public static int SpanCount = Width > 750 ? 4 : Width > 500 ? 3 : 2;
    /// <summary>
    /// On a phone 400 wide this gives (400 - 40) / 2 = 180 per column.
    /// </summary>
    public static double SmallColumnWidth = (Width - ScreenSizeHelper.WidthToMinus) / ScreenSizeHelper.SpanCount;
}
