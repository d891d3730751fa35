/*
 * Backs a settings screen where the user picks a display language from a fixed list and saves it.
 * Load builds the language list from Configuration.SUPPORTED_LANGUAGES and selects the entry
 * matching the "LanguageCode" row of the SQLite Setting table. PopulateForm fills the picker from
 * Languages, which stays empty until Load has built it, and subscribes to the picker's changes,
 * which update CurrentLanguage. CmdSave runs Save, which writes the code back, applies it app-wide
 * and opens the next page through the navigation captured by PopulateForm.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using GARDEVIK.Views;
using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using System.Collections.Generic;
using SQLite;
using System.Linq;

namespace GARDEVIK.ViewModels
{
  public class SettingsViewModel : AbstractViewModel
  {
    public List<SettingsLanguageViewModel> Languages
    {
      get
      {
        return _languages;
      }
      set
      {
        if (_languages != value)
        {
          _languages = value;
          OnPropertyChanged("Languages");
        }
      }
    }

    public SettingsLanguageViewModel CurrentLanguage
    {
      get
      {
        return _currentLanguage;
      }
      set
      {
        if (_currentLanguage != value)
        {
          _currentLanguage = value;
          OnPropertyChanged("CurrentLanguage");
        }
      }
    }

    public System.Windows.Input.ICommand CmdSave
    {
      get
      {
        return _cmdSave;
      }
      set
      {
        if (_cmdSave != value)
        {
          _cmdSave = value;
          OnPropertyChanged("CmdSave");
        }
      }
    }

    public string HeaderTitle
    {
      get
      {
        // The header text is the translated title with a « marker in front.
        return "« " + TranslationsHelper.GetString("SettingsHeaderTitle");
      }
    }

    /// <summary>
    /// Load looks up a name here for every supported code, so each entry of
    /// Configuration.SUPPORTED_LANGUAGES needs a key here or the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    readonly Dictionary<string, string> LANGUAGE_NAMES = new Dictionary<string, string>
    {
        { "PL", "Polski" },
        { "EN", "English" }
    };

    List<SettingsLanguageViewModel> _languages = new List<SettingsLanguageViewModel>();
    SettingsLanguageViewModel _currentLanguage;
    System.Windows.Input.ICommand _cmdSave;

    CustomPicker _pckLanguage;

    INavigation _navigation;
    /// <summary>
    /// Picker index recorded by PopulateForm and restored when the picker reports an index past the
    /// end of Languages.
    /// </summary>
    int _currentLanguageIndex;

    public SettingsViewModel()
    {
      CmdSave = new Command(async () => { await Save(); });
    }

    async Task Save()
    {
      var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
      // Takes the first Setting row whose Key is "LanguageCode"; its Value holds the stored
      // language code.
      var settingLanguageDB = await connection.Table<Setting>().Where(s => s.Key == "LanguageCode").FirstOrDefaultAsync();
      settingLanguageDB.Value = CurrentLanguage.Code;
      await connection.UpdateAsync(settingLanguageDB);
      (Application.Current as App).LanguageCode = CurrentLanguage.Code;
      LanguageHelpers.Update(CurrentLanguage.Code);
      var languageCode = (Application.Current as App).LanguageCode;
      await UpdateNotificationLanguage(languageCode);
      await Task.Delay(100);
      // The Tour row count picks the next page: 3 rows opens the dashboard, 0 opens the anonymous
      // page.
      int numberOfRows = await connection.Table<Tour>().CountAsync();
      if (numberOfRows > 0)
      {
        IDashboardPage dashboardPage = DashboardPageFactory.Create();
        await _navigation.PushModalAsync((Page)dashboardPage, false);
      } else {
        IAnonymousPage anonymousPage = AnonymousPageFactory.Create();
        await _navigation.PushModalAsync((Page)anonymousPage, false);
      }
    }

    public async void Load()
    {
      var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
      List<SettingsLanguageViewModel> languages = new List<SettingsLanguageViewModel>();
      foreach (string code in Configuration.SUPPORTED_LANGUAGES)
      {
        var language = new SettingsLanguageViewModel { Code = code, Name = LANGUAGE_NAMES[code] }; 
        languages.Add(language);
      }

      Languages = languages;
      var settingLanguageDB = await connection.Table<Setting>().Where(s => s.Key == "LanguageCode").FirstOrDefaultAsync();

      // Find yields null when the stored code matches no entry; PopulateForm then selects by the
      // App's LanguageCode.
      CurrentLanguage = Languages.Find(l => l.Code == settingLanguageDB.Value);
    }

    public async Task UpdateNotificationLanguage(string languageCode)
    {
    }

    public void PopulateForm(CustomPicker pckLanguage, INavigation navigation)
    {
      _pckLanguage = pckLanguage;
      _navigation = navigation;
      // Names are added only while the picker is empty, so calling PopulateForm again does not
      // repeat them.
      if (pckLanguage.Items.Count < 1)
      {
        foreach (SettingsLanguageViewModel language in Languages)
        {
          pckLanguage.Items.Add(language.Name);
          pckLanguage.ItemsList.Add(language.Name);
        }
      }

      if (CurrentLanguage == null)
      {
        // IndexOf(null) returns -1 when no language matches, leaving the picker without a
        // selection.
        pckLanguage.SelectedIndex = Languages.IndexOf(Languages.FirstOrDefault(x => x.Code == (Application.Current as App).LanguageCode));
      } else {
        pckLanguage.SelectedIndex = Languages.IndexOf(CurrentLanguage);
      }

      _currentLanguageIndex = pckLanguage.SelectedIndex;

      // Subscribing after SelectedIndex is set keeps the initial selection from running the
      // handler.
      pckLanguage.SelectedIndexChanged += PckLanguage_SelectedIndexChanged;
    }

    void PckLanguage_SelectedIndexChanged(object sender, EventArgs e)
    {
      CustomPicker pckLanguage = (CustomPicker)sender;
      // With 2 languages, index 2 is out of range and the saved index is put back instead.
      if (pckLanguage.SelectedIndex >= Languages.Count)
      {
        pckLanguage.SelectedIndex = _currentLanguageIndex;
      } else {
        CurrentLanguage = Languages[pckLanguage.SelectedIndex];
      }
    }
  }
}
