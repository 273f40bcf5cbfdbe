using System;

using Xamarin.Forms;
using Xamarin.Essentials;

using NotepadApp.Models;
using NotepadApp.Views;

namespace NotepadApp.Utility
{
	/// <summary>
	/// A Note WebView
	/// </summary>
	public class NoteWebView : WebView
	{
		/// <summary>
		/// The Note Web View
		/// </summary>
		public NoteWebView()
		{
			// Add Navigation Events
			this.Navigating += NoteWebViewNavigatingEvent;
		}

		/// <summary>
		/// Handle a User selecting links to navigate.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void NoteWebViewNavigatingEvent(object sender, WebNavigatingEventArgs e)
		{
			// Is this an External Link?
			if (e.Url.ToLower().StartsWith("https:") || e.Url.ToLower().StartsWith("http:"))
			{
				// Cancel the WebView
				e.Cancel = true;

				await Xamarin.Essentials.Launcher.OpenAsync(new Uri(e.Url));
			}
		}
	}
}
