/*
 * Stores the injected services and the two child screen states in read-only fields, all set once
 * during construction, and adds no other behavior.
 */
using NotepadApp.Interfaces;
using NotepadApp.Services.Interfaces;

namespace NotepadApp.ViewModels;

public class MainViewModel : BaseViewModel
{
    private readonly INavigationService _navigationService;
    private readonly INoteService _noteService;
    private readonly IUserService _userService;

    private readonly MenuViewModel _menuViewModel;
    private readonly NotesViewModel _notesViewModel;

    /// <summary>
    /// Getter-only, so a bound view can read the child state but never replace it; it always
    /// returns the instance given to the constructor.
    /// </summary>
    public MenuViewModel MenuViewModel => _menuViewModel;
    public NotesViewModel NotesViewModel => _notesViewModel;

    /// <summary>
    /// The child states arrive already built, so this constructor neither creates nor configures
    /// them.
    /// </summary>
    public MainViewModel(
        INavigationService navigationService,
        INoteService noteService,
        IUserService userService,
        MenuViewModel menuViewModel,
        NotesViewModel notesViewModel)
        : base(navigationService, noteService, userService)
    {
        _navigationService = navigationService;
        _userService = userService;
        _noteService = noteService;

        _menuViewModel = menuViewModel;
        _notesViewModel = notesViewModel;
    }
}
