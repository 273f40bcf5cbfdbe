/*
 * Code-behind for a page that shares a note's text or a link to it, and opens a code page for that
 * note. The constructor binds the page to the view model that every handler later reads for the
 * note and the user. Sharing content sends the note's text to the system share sheet. Sharing a
 * link requires a non-local user and a note Number, and the code-page tap also depends on that
 * Number.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NotepadApp.ViewModels;
using NotepadApp.Models;
using NotepadApp.Utility;

namespace NotepadApp.Views
{
    /// <summary>
    /// 记事本分享/查看页面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteSharingPage : ContentPage
    {
        /// <summary>
        /// Also set as BindingContext, so the handlers read the same Note and User that the XAML
        /// binds to.
        /// </summary>
        private readonly NoteSharingViewModel _viewModel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewModel">记事本分享/查看页面视图模型</param>
        public NoteSharingPage(NoteSharingViewModel viewModel)
        {
            // Must run first so that ShowMiniProgramCodeSpan exists before the tap recognizer is
            // attached below.
            InitializeComponent();

            // 设置页面视图模型
            BindingContext = _viewModel = viewModel;

            //添加监听器显示小程序码
            var showMiniProgramCodeRecognizer = new TapGestureRecognizer();
            // A span has no click event of its own, so a tap recognizer supplies one.
            showMiniProgramCodeRecognizer.Tapped += ShowMiniProgramCodeRecognizer_Tapped;
            ShowMiniProgramCodeSpan.GestureRecognizers.Add(showMiniProgramCodeRecognizer);
        }

        /// <summary>
        /// 分享内容按钮单击事件
        /// </summary>
        /// <param name="sender">触发事件的控件</param>
        /// <param name="e">事件</param>
        private async void ShareContentButton_Clicked(object sender, EventArgs e)
        {
            // RichText notes hold HTML, so HtmlToText converts them to plain text before sharing;
            // other note types are shared exactly as stored.
            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
            {
                Title = _viewModel.Note.Title,
                Subject = _viewModel.Note.Title,
                Text = _viewModel.Note.Type == NoteType.RichText ? _viewModel.Note.Content.HtmlToText() : _viewModel.Note.Content
            });
        }

        /// <summary>
        /// 分享链接按钮单击事件
        /// </summary>
        /// <param name="sender">触发事件的控件</param>
        /// <param name="e">事件</param>
        private async void ShareLinkButton_Clicked(object sender, EventArgs e)
        {
            //未登录
            if(_viewModel.User.IsLocalUser)
            {
                // DisplayAlert returns true only for the accept button, so the login page opens
                // only when that choice is made.
                if (await DisplayAlert("提示", "需要登录账号使用更生动more 小程序查看笔记", "登录账号", "取消"))
                {
                    await Navigation.GoToAsync(new LoginPage());
                }
                // Returns whether or not a login happened, so nothing is shared on this tap and
                // the user must tap again.
                return;
            }
            
            //为空
            if (string.IsNullOrEmpty(_viewModel.Note.Number))
            {
                // Without a Number no link can be built, so an alert is shown instead of the share
                // sheet.
                await DisplayAlert("复制失败", "暂无更生动分享链接", "确认");
                return;
            }

            //有分享链接
            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
            {
                Title = _viewModel.Note.Title,
                Subject = _viewModel.Note.Title,
                Uri = $"https://share.notepad.example/{_viewModel.Note.Number}"
            });
        }

        /// <summary>
        /// 小程序码文字单击事件，打开小程序码页面
        /// </summary>
        /// <param name="sender">触发事件的控件</param>
        /// <param name="e">事件</param>
        private void ShowMiniProgramCodeRecognizer_Tapped(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_viewModel.Note.Number))
            {
                return;
            }

            // The note's Number is appended to a fixed base address to form the page that is
            // opened.
            Xamarin.Essentials.Launcher.OpenAsync("https://code.notepad.example/" + _viewModel.Note.Number);
        }
    }
}
