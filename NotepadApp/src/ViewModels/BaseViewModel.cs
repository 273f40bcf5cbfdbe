/*
 * Base class for the view models: it raises PropertyChanged through SetProperty only when a value
 * really changes. It supplies the note and user services from the constructor arguments, or from
 * the Xamarin.Forms DependencyService when those are null. Derived view models keep their bindable
 * state in backing fields through SetProperty and reach the services through NoteSvc and UserSvc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NotepadApp.Interfaces;
using NotepadApp.Services.Interfaces;
using Xamarin.Forms;

namespace NotepadApp.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        readonly INoteService noteService;
        readonly IUserService userService;

        /// <summary>
        /// With no service passed in, DependencyService is asked again on every read. The
        /// parameterless constructor always takes this path.
        /// </summary>
        public INoteService NoteSvc => noteService ?? DependencyService.Get<INoteService>();
        public IUserService UserSvc => userService ?? DependencyService.Get<IUserService>();

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string pageTitle = string.Empty;
        public string PageTitle
        {
            get { return pageTitle; }
            set { SetProperty(ref pageTitle, value); }
        }

        public BaseViewModel()
        {
        }

        public BaseViewModel(INavigationService navigationService, INoteService noteService, IUserService userService)
        {
            this.noteService = noteService;
            this.userService = userService;
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // The type's default comparer decides equality, so setting IsBusy to false when it is
            // already false returns false and raises no event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
