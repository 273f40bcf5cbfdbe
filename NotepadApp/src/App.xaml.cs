/*
 * Builds the Xamarin.Forms application. It registers one shared instance for each service,
 * prepares the SQLite file, then shows the main page. Registration has to come before the
 * DependencyService.Get call that initializes the database. On start, the app records a launch
 * through the user service.
 */
using System;
using System.IO;
using NotepadApp.Common.Implementations;
using NotepadApp.Common.Interfaces;
using NotepadApp.Constants;
using NotepadApp.Services;
using NotepadApp.Services.Interfaces;
using NotepadApp.Utility;
using NotepadApp.Views;
using Xamarin.Forms;

namespace NotepadApp
{
    public partial class App : Application
    {
        /// <summary>
        /// The Create option makes the folder if it is missing, so the database file can be created
        /// inside it.
        /// </summary>
        public static string SQLiteDbPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "notepad.db3");

        /// <summary>
        /// The notes web service; the environment variable NOTEPAD_API_URL points the app at another server.
        /// </summary>
        public static string NotepadWebApiUrl => (Environment.GetEnvironmentVariable("NOTEPAD_API_URL") ?? UrlConstants.ProductionApiUrl).TrimEnd('/');

        public const string AppName = "NotePad";
        public const string AppUrlHttps = "https://notes.example/";
        public const string SupportEmailSubject = "NotePad Support";
        public const string SupportEmailAddress = "support@mail.example";

        /// <summary>
        /// The order of calls matters here: a DependencyService.Get for an interface not yet
        /// registered would find nothing.
        /// </summary>
        public App()
        {
            InitializeComponent();

            DependencyService.RegisterSingleton<ISQLiteDBService>(new SQLiteDBService());
            DependencyService.RegisterSingleton<INotepadApiService>(new NotepadWebApi());
            DependencyService.RegisterSingleton<IUserService>(new UserService());
            DependencyService.RegisterSingleton<INoteService>(new NoteService());
            DependencyService.RegisterSingleton<IDeviceUtility>(new DeviceUtility());

            DependencyService.Get<ISQLiteDBService>().InitializeDatabase(SQLiteDbPath);

            MainPage = new MainPage();
        }

        /// <summary>
        /// OnStart returns at the first await, so startup does not wait for the launch count to
        /// finish.
        /// </summary>
        protected override async void OnStart()
        {
            await DependencyService.Get<IUserService>().AppLaunchCount();
        }
    }
}
