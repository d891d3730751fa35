/*
 * Hides the status bar, wires a guarded back command, loads data for the app's language and fills
 * the page's items each time it appears.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Phone
{
  public partial class ProgramDaysPage : ContentPage
  {
    ProgramDaysViewModel _model;

    public ProgramDaysPage()
    {
      InitializeComponent ();

      _model = new ProgramDaysViewModel { Page = this };
      BindingContext = _model;
    }

    protected override async void OnAppearing ()
    {
      await DependencyService.Get< IStatusBarSupportable >().HideAsync();
      string languageCode = ((App)Xamarin.Forms.Application.Current).LanguageCode;

      // Checking then disabling navigation before awaiting Back keeps repeated taps from starting
      // a second back navigation.
      _model.CmdBack = new Command ( async () =>
      {
        if(NavigationHelpers.IsEnabled())
        {
          NavigationHelpers.Disable();
          await _model.Back ();
        }
      });

      // AddItems runs only after Load completes for the current language.
      await _model.Load ( languageCode );
      _model.AddItems ( Items, Navigation );
    
      // Navigation is re-enabled only after the items are added.
      NavigationHelpers.EnableDelay();
    }
  }
}
