/*
 * Creates pages through the dependency-injection container and drives navigation on a single
 * NavigationPage, which navigating to Main installs as the application's main page. GetPage and
 * GetPopupPage map page keys to view types, and each created page type is recorded against its key
 * so that GoBackTill can later identify pages on the stack. Popups go through the RGPopup stack on
 * the main thread, alerts go through the current main page, and the flyout is toggled through the
 * FlyoutPage kept from Main. Main must be navigated to before any push, modal or pop call, since
 * those use the NavigationPage it stores.
 */
using System.Diagnostics;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Extensions.DependencyInjection;
using NotepadApp.Common.AppConstants;
using NotepadApp.Enums;
using NotepadApp.Helpers;
using NotepadApp.Interfaces;
using RGPopup.Maui.Pages;
using RGPopup.Maui.Services;

namespace NotepadApp.Services
{
    public class NavigationService : INavigationService
    {
        private readonly ISettingService _settingService;
        private readonly IServiceProvider _serviceProvider;
        private FlyoutPage _flyoutPage;
        /// <summary>
        /// Maps each page type created so far to the key it was created for; GetPage and
        /// GetPopupPage fill it and GoBackTill reads it.
        /// </summary>
        private readonly Dictionary<Type, PageKey> _pages;
        private readonly IPersistenceService _persistenceService;

        /// <summary>
        /// Being static, this NavigationPage is shared by every instance of the service, and it
        /// stays null until Main has been navigated to.
        /// </summary>
        private static NavigationPage _navigation;

        public NavigationService(IServiceProvider serviceProvider, ISettingService settingService, IPersistenceService persistenceService)
        {
            _persistenceService = persistenceService;
            _serviceProvider = serviceProvider;
            _settingService = settingService;
            _pages = [];
        }

        public async Task NavigateToFirstScreenAsync()
        {
            await this.NavigateToAsync(PageKey.Main);
        }

        public async Task PushPopupAsync(PageKey pageKey, object[] parameters = null, bool isAnimated = true)
        {
            try
            {
                // The popup is built and pushed inside a main-thread callback, so the returned
                // task completes before the popup appears, and errors in the callback only reach
                // the console.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var popupPage = this.GetPopupPage(pageKey, parameters);

                        await PopupNavigation.Instance.PushAsync(popupPage);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        public async Task PopPopupAsync(bool isAnimate = true)
        {
            // Pops only when a popup is open, so calls made while the popup stack is empty do
            // nothing.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();


            }
        }

        public async Task NavigateToAsync(PageKey pageKey, object[] parameters = null)
        {
            try
            {
                Page page = this.GetPage(pageKey, parameters);

                // Main replaces the whole navigation: a new NavigationPage with a blue bar wraps
                // the page and becomes the application's main page, which drops the previous
                // stack.
                if (pageKey == PageKey.Main)
                {
                    _navigation = new NavigationPage(page)
                    {
                        BarBackgroundColor = Color.FromArgb("#1976D2"),
                        BarTextColor = Colors.White,
                    };
                    // Kept so that OpenFlyout and CloseFlyout can toggle the menu.
                    _flyoutPage = page as FlyoutPage;
                    Application.Current.MainPage = _navigation;
                }
                else
                {
                    // Every other key is pushed on the stored NavigationPage; any exception while
                    // creating or pushing the page ends the call without navigating.
                    await _navigation.PushAsync(page);
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task NavigateToModalAsync(PageKey pageKey, object[] parameters = null)
        {
            Page page = this.GetPage(pageKey, parameters);
            // Modal pages go on the modal stack, not the navigation stack, and exceptions here
            // reach the caller.
            await _navigation.Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Pops pages one at a time until the top page's type is recorded under pageKey or only the
        /// root remains, then returns how many pages it popped. For a stack Main, Notes,
        /// NoteDetail, NoteEdit with pageKey Notes, it pops twice and returns 2. Every page on the
        /// stack must have been created through this service, or the dictionary lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public async Task<int> GoBackTill(PageKey pageKey, bool shouldAnimate = false)
        {
            bool isReachedToDestinationPage = false;
            int pagesRemoved = 0;

            do
            {
                // The top of the stack is read afresh on each pass, because each pop shortens the
                // stack.
                var currentPageObject = _navigation.Navigation.NavigationStack[_navigation.Navigation.NavigationStack.Count - 1];

                // The Count > 1 check keeps the root, so a key that is not on the stack stops the
                // loop at the root instead of looping forever.
                if (_pages[currentPageObject.GetType()] != pageKey && _navigation.Navigation.NavigationStack.Count > 1)
                {
                    await _navigation.PopAsync(shouldAnimate);
                    pagesRemoved++;
                }
                else
                {
                    isReachedToDestinationPage = true;
                }
            } while (!isReachedToDestinationPage);

            return pagesRemoved;
        }

        public async Task PopToRootAsync(bool shouldAnimate = false)
        {
            await _navigation.PopToRootAsync(shouldAnimate);
        }

        public async Task PopAsync()
        {
            await _navigation.PopAsync(true);
        }

        public async Task PopModalAsync()
        {
            await _navigation.Navigation.PopModalAsync();
        }

        public async Task ShowAlertAsync(string title, string message, string cancelButton)
        {
            // Shown on the application's main page, which is the NavigationPage once Main has been
            // navigated to.
            await Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
        }

        // Show alert
        public async Task<bool> ShowAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            // Returns true when the accept button is chosen and false when cancel is chosen.
            return await Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }

        public void OpenFlyout()
        {
            // Does nothing until Main has been navigated to.
            if (this._flyoutPage is null)
            {
                return;
            }

            this._flyoutPage.IsPresented = true;
        }

        public void CloseFlyout()
        {
            // Does nothing until Main has been navigated to.
            if (this._flyoutPage is null)
            {
                return;
            }

            this._flyoutPage.IsPresented = false;
        }

        // Get page instance
        private PopupPage GetPopupPage(PageKey pageKey, object[] parameters = null)
        {
            PopupPage page = null;

            try
            {
                // Only three keys map to popup views; any other key throws ArgumentException,
                // which reaches the catch inside PushPopupAsync's callback.
                switch (pageKey)
                {
                    case PageKey.NotePopupMenu:
                        page = (PopupPage)this.GetPageObject(typeof(Views.NotesPopupMenu), parameters);
                        break;
                    case PageKey.Rate:
                        page = (PopupPage)this.GetPageObject(typeof(Views.RateAppPage), parameters);
                        break;
                    case PageKey.Recaptcha:
                        page = (PopupPage)this.GetPageObject(typeof(Views.RecaptchaPage), parameters);
                        break;

                    default:
                        throw new ArgumentException($"No such popup page: {pageKey}. Did you forget to call NavigationService.Configure?", "pageKey");

                }

                // Check if the page is already added to the dictionary
                if (!_pages.ContainsKey(page.GetType()))
                {
                    // Only the first key recorded for a page type is kept, so later creations of
                    // the same type under another key leave it unchanged.
                    this._pages.Add(page.GetType(), pageKey);
                }


                return page;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        // Get page instance
        private Page GetPage(PageKey pageKey, object[] parameters = null)
        {

            Page page;

            // Main must resolve to a FlyoutPage and every other key to a ContentPage, or the cast
            // throws InvalidCastException.
            switch (pageKey)
            {
                case PageKey.Main:
                    page = (FlyoutPage)this.GetPageObject(typeof(Views.MainPage), parameters);
                    break;
                case PageKey.Login:
                    page = (ContentPage)this.GetPageObject(typeof(Views.LoginPage), parameters);
                    break;
                case PageKey.About:
                    page = (ContentPage)this.GetPageObject(typeof(Views.AboutPage), parameters);
                    break;
                case PageKey.LoginAgain:
                    page = (ContentPage)this.GetPageObject(typeof(Views.LoginAgainPage), parameters);
                    break;
                case PageKey.Help:
                    page = (ContentPage)this.GetPageObject(typeof(Views.HelpPage), parameters);
                    break;
                case PageKey.Settings:
                    page = (ContentPage)this.GetPageObject(typeof(Views.SettingsPage), parameters);
                    break;
                case PageKey.NoteDetail:
                    page = (ContentPage)this.GetPageObject(typeof(Views.NoteDetailPage), parameters);
                    break;
                case PageKey.Menu:
                    page = (ContentPage)this.GetPageObject(typeof(Views.MenuPage), parameters);
                    break;
                case PageKey.NoteEdit:
                    page = (ContentPage)this.GetPageObject(typeof(Views.NoteEditPage), parameters);
                    break;
                case PageKey.NotePermission:
                    page = (ContentPage)this.GetPageObject(typeof(Views.NotePermissionPage), parameters);
                    break;
                case PageKey.NoteSharing:
                    page = (ContentPage)this.GetPageObject(typeof(Views.NoteSharingPage), parameters);
                    break;
                case PageKey.Notes:
                    page = (ContentPage)this.GetPageObject(typeof(Views.NotesPage), parameters);
                    break;
                default:
                    throw new ArgumentException($"No such page: {pageKey}. Did you forget to call NavigationService.Configure?", "pageKey");
            }

            // Check if the page is already added to the dictionary
            if (!_pages.ContainsKey(page.GetType()))
            {
                this._pages.Add(page.GetType(), pageKey);
            }


            return page;
        }

        private object GetPageObject(Type type, object[] parameters)
        {
            // Without parameters, the page comes straight from the container, which returns null
            // for an unregistered type. With parameters, ActivatorUtilities builds a new instance,
            // filling constructor arguments from the given objects first and from the container
            // for the rest.
            if (parameters == null || parameters.Count() == 0)
            {
                return _serviceProvider.GetService(type);
            }
            else
            {
                return ActivatorUtilities.CreateInstance(_serviceProvider, type, parameters);
            }
        }
    }
}
