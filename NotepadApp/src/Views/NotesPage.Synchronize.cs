using Xamarin.Forms;

namespace NotepadApp.Views
{
    /// <summary>
    /// 使用するメモのリストを表示するページ
    /// </summary>
    public partial class NotesPage : ContentPage
    {
        /// <summary>
        /// メニューから同期を要求された時の処理
        /// </summary>
        void OnSynchronizeRequested(MenuPage sender)
        {
            // メモの同期を実行する
            ViewModel.SynchronizeNotesCommand.Execute(null);
        }
    }
}
