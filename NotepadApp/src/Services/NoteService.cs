/*
 * Gives NoteService its collaborators. These are the local SQLite store, the notepad web API and
 * the user service, and each is resolved through the Xamarin.Forms DependencyService.
 */
using System;
using System.Threading.Tasks;
using NotepadApp.Models;
using Xamarin.Forms;
using Newtonsoft.Json;
using HtmlAgilityPack;
using NotepadApp.Utility;
using NotepadApp.Common.Interfaces;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.Services
{
    public partial class NoteService : INoteService
	{
		/// <summary>
		/// This is a static field, so its value is shared by every NoteService instance.
		/// </summary>
		static bool initialized = false;

		/// <summary>
		/// Each access to these properties asks DependencyService again. No instance is held in a
		/// field.
		/// </summary>
		ISQLiteDBService database => DependencyService.Get<ISQLiteDBService>();
		INotepadApiService webAPI => DependencyService.Get<INotepadApiService>();
		IUserService userService => DependencyService.Get<IUserService>();
    }
}
