/*
 * Shows a four-item popup menu beside a tapped image button and broadcasts the chosen action for
 * that button's note through MessagingCenter. The constructor reads the button's screen position
 * from a platform service, attaches one shared tap handler to every item, then offsets the menu
 * frame from that position.
 */
using NotepadApp.Models;
using NotepadApp.Utility;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace NotepadApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesPopupMenu : PopupPage
    {
        public NotesPopupMenu(ImageButton button)
        {
            InitializeComponent();
            var _point = DependencyService.Get<IDeviceUtility>().GetCoordinates(button);
            // The as cast yields null when the binding context is not a Note, so a tap then only
            // highlights and closes.
            Note note = button.BindingContext as Note;
            var _tapGestureRecognizer = new TapGestureRecognizer();
            // The sender identifies which item was tapped, and subscribers must use these exact
            // message strings.
            _tapGestureRecognizer.Tapped += (s, e) =>
            {
                View view = (View)s;
                view.BackgroundColor = Color.LightGray;
                if (note != null)
                {
                    if (s == this.DeleteItem)
                    {
                        MessagingCenter.Send(this, "NotesPopupMenu: DeleteItem", note);
                    }
                    else if (s == this.ShareItem)
                    {
                        MessagingCenter.Send(this, "NotesPopupMenu: ShareItem", note);
                    }
                    else if (s == this.BookmarkItem)
                    {
                        MessagingCenter.Send(this, "NotesPopupMenu: BookmarkItem", note);
                    }
                    else if (s == this.ColorsItem)
                    {
                        MessagingCenter.Send(this, "NotesPopupMenu: NotesColorsChanged", note);
                    }
                }
                // Any tap closes the popup, whether or not a message was sent.
                PopupNavigation.Instance.PopAsync();
            };

            DeleteItem.GestureRecognizers.Add(_tapGestureRecognizer);
            ShareItem.GestureRecognizers.Add(_tapGestureRecognizer);
            BookmarkItem.GestureRecognizers.Add(_tapGestureRecognizer);
            ColorsItem.GestureRecognizers.Add(_tapGestureRecognizer);

            // The menu is placed 200 units left of the button's X.
            MenuFrame.TranslationX = _point.X - 200;

            // With the button at Y=300, the menu sits at 260 on iOS and 276 elsewhere.
            if (Device.RuntimePlatform == Device.iOS)
            {
                MenuFrame.TranslationY = _point.Y - 40;
            }
            else
            {
                MenuFrame.TranslationY = _point.Y - 24;
            }
         
        }
    }
}
