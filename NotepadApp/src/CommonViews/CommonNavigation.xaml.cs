using System;
using System.Windows.Input;

#if IOS
using Microsoft.Maui.Platform;
#endif

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using NotepadApp.Common.Constants;

namespace NotepadApp.CommonViews;
public partial class CommonNavigation : ContentView
{
    #region Binding Properties

    public static readonly BindableProperty IsFirstImageButtonProperty =
    BindableProperty.Create(nameof(IsFirstImageButton), typeof(bool), typeof(CommonNavigation), false);

    public static readonly BindableProperty IsFourthImageButtonProperty =
    BindableProperty.Create(nameof(IsFourthImageButton), typeof(bool), typeof(CommonNavigation), false);

    public static readonly BindableProperty FourthImageCommandProperty =
    BindableProperty.Create(nameof(FourthImageCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty FourthImageSourceProperty =
    BindableProperty.Create(nameof(FourthImageSource), typeof(string), typeof(CommonNavigation), null);

    public static readonly BindableProperty ThirdButtonTextProperty =
    BindableProperty.Create(nameof(ThirdButtonText), typeof(string), typeof(CommonNavigation), null);
    public static readonly BindableProperty IsThirdButtonProperty =

    BindableProperty.Create(nameof(IsThirdButton), typeof(bool), typeof(CommonNavigation), false);

    public static readonly BindableProperty IsSecondButtonProperty =
    BindableProperty.Create(nameof(IsSecondButton), typeof(bool), typeof(CommonNavigation), false);
    public static readonly BindableProperty ThirdButtonCommandProperty =

    BindableProperty.Create(nameof(ThirdButtonCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty SecondButtonTextProperty =
    BindableProperty.Create(nameof(SecondButtonText), typeof(string), typeof(CommonNavigation), null);

    public static readonly BindableProperty IsSecondImageButtonProperty =
    BindableProperty.Create(nameof(IsSecondImageButton), typeof(bool), typeof(CommonNavigation), false);

    public static readonly BindableProperty TitleTextAlignmentProperty =
    BindableProperty.Create(nameof(TitleTextAlignment), typeof(TextAlignment), typeof(CommonNavigation), TextAlignment.Start);

    public static readonly BindableProperty GoBackCommandProperty =
    BindableProperty.Create(nameof(GoBackCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty FlyoutCommandProperty =
    BindableProperty.Create(nameof(FlyoutCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty FirstImageCommandProperty =
        BindableProperty.Create(nameof(FirstImageCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty SecondImageCommandProperty =
    BindableProperty.Create(nameof(SecondImageCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty ThirdImageCommandProperty =
    BindableProperty.Create(nameof(ThirdImageCommand), typeof(ICommand), typeof(CommonNavigation), null);

    public static readonly BindableProperty IsFlyoutIconProperty =
    BindableProperty.Create(nameof(IsFlyoutIcon), typeof(bool), typeof(CommonNavigation), false);
    public static readonly BindableProperty IsGoBackProperty =
        BindableProperty.Create(nameof(IsGoBack), typeof(bool), typeof(CommonNavigation), false);

    public static readonly BindableProperty TitleProperty =
    BindableProperty.Create(nameof(Title), typeof(string), typeof(CommonNavigation), default(string));

    public static readonly BindableProperty FlyoutIconProperty =
    BindableProperty.Create(nameof(FlyoutIcon), typeof(string), typeof(CommonNavigation), default(string));

    public static readonly BindableProperty FirstImageSourceProperty =
        BindableProperty.Create(nameof(FirstImageSource), typeof(string), typeof(CommonNavigation), default(string));

    public static readonly BindableProperty SecondImageSourceProperty =
    BindableProperty.Create(nameof(SecondImageSource), typeof(string), typeof(CommonNavigation), default(string));

    public static readonly BindableProperty ThirdImageSourceProperty =
    BindableProperty.Create(nameof(ThirdImageSource), typeof(string), typeof(CommonNavigation), default(string));

    public static readonly BindableProperty GoBackIconProperty =
    BindableProperty.Create(nameof(GoBackIcon), typeof(string), typeof(CommonNavigation), default(string));

    public ICommand FirstImageCommand
    {
        get { return (ICommand)GetValue(FirstImageCommandProperty); }
        set { SetValue(FirstImageCommandProperty, value); }
    }
    public ICommand SecondImageCommand
    {
        get { return (ICommand)GetValue(SecondImageCommandProperty); }
        set { SetValue(SecondImageCommandProperty, value); }
    }
    public ICommand FourthImageCommand
    {
        get { return (ICommand)GetValue(FourthImageCommandProperty); }
        set { SetValue(FourthImageCommandProperty, value); }
    }
    public ICommand ThirdImageCommand
    {
        get { return (ICommand)GetValue(ThirdImageCommandProperty); }
        set { SetValue(ThirdImageCommandProperty, value); }
    }
    public ICommand GoBackCommand
    {
        get { return (ICommand)GetValue(GoBackCommandProperty); }
        set { SetValue(GoBackCommandProperty, value); }
    }
    public ICommand FlyoutCommand
    {
        get { return (ICommand)GetValue(FlyoutCommandProperty); }
        set { SetValue(FlyoutCommandProperty, value); }
    }

    public event EventHandler<EventArgs> ThirdRightButtonClicked;
    public event EventHandler<EventArgs> FourthRightButtonClicked;

    public bool IsFirstImageButton
    {
        get { return (bool)GetValue(IsFirstImageButtonProperty); }
        set { SetValue(IsFirstImageButtonProperty, value); }
    }
    public bool IsFourthImageButton
    {
        get { return (bool)GetValue(IsFourthImageButtonProperty); }
        set { SetValue(IsFourthImageButtonProperty, value); }
    }
    public string FourthImageSource
    {
        get { return (string)GetValue(FourthImageSourceProperty); }
        set { SetValue(FourthImageSourceProperty, value); }
    }
    public string ThirdButtonText
    {
        get { return (string)GetValue(ThirdButtonTextProperty); }
        set { SetValue(ThirdButtonTextProperty, value); }
    }
    public bool IsThirdButton
    {
        get { return (bool)GetValue(IsThirdButtonProperty); }
        set { SetValue(IsThirdButtonProperty, value); }
    }
    public bool IsSecondButton
    {
        get { return (bool)GetValue(IsSecondButtonProperty); }
        set { SetValue(IsSecondButtonProperty, value); }
    }
    public ICommand ThirdButtonCommand
    {
        get { return (ICommand)GetValue(ThirdButtonCommandProperty); }
        set { SetValue(ThirdButtonCommandProperty, value); }
    }
    public string SecondButtonText
    {
        get { return (string)GetValue(SecondButtonTextProperty); }
        set { SetValue(SecondButtonTextProperty, value); }
    }
    public bool IsSecondImageButton
    {
        get { return (bool)GetValue(IsSecondImageButtonProperty); }
        set { SetValue(IsSecondImageButtonProperty, value); }
    }
    public bool IsGoBack
    {
        get { return (bool)GetValue(IsGoBackProperty); }
        set { SetValue(IsGoBackProperty, value); }
    }
    public bool IsFlyoutIcon
    {
        get { return (bool)GetValue(IsFlyoutIconProperty); }
        set { SetValue(IsFlyoutIconProperty, value); }
    }

    public string Title
    {
        get { return (string)GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }
    public string GoBackIcon
    {
        get { return (string)GetValue(GoBackIconProperty); }
        set { SetValue(GoBackIconProperty, value); }
    }
    public string FlyoutIcon
    {
        get { return (string)GetValue(FlyoutIconProperty); }
        set { SetValue(FlyoutIconProperty, value); }
    }
    public string FirstImageSource
    {
        get { return (string)GetValue(FirstImageSourceProperty); }
        set { SetValue(FirstImageSourceProperty, value); }
    }
    public string SecondImageSource
    {
        get { return (string)GetValue(SecondImageSourceProperty); }
        set { SetValue(SecondImageSourceProperty, value); }
    }
    public string ThirdImageSource
    {
        get { return (string)GetValue(ThirdImageSourceProperty); }
        set { SetValue(ThirdImageSourceProperty, value); }
    }
    public TextAlignment TitleTextAlignment
    {
        get { return (TextAlignment)GetValue(TitleTextAlignmentProperty); }
        set { SetValue(TitleTextAlignmentProperty, value); }
    }
    #endregion

    public CommonNavigation()
    {
        InitializeComponent();
        CommonNavigationMainStack.BindingContext = this;
    }

    private void Button_Clicked(object sender, EventArgs e)
        => ThirdRightButtonClicked?.Invoke(sender, e);

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        => FourthRightButtonClicked?.Invoke(sender, e);
}
