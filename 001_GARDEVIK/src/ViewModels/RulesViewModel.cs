/*
 * Backs the rules acceptance screen. Two toggle commands flip the rules flag and the marketing
 * flag. The proceed command runs only when both flags are set: it saves them to Setting rows in
 * the SQLite database, then pushes a dashboard page if any Tour rows exist or an anonymous page if
 * none do. Otherwise it shows a localized dialog asking for both. Page must be assigned before
 * proceeding, because both the navigation and the dialog use it.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// Application Settings Rules View Model
    /// </summary>
    public class RulesViewModel : INotifyPropertyChanged
    {
        private bool areRulesShown = true;
        private bool areRulesAccepted;
        private bool isMarketingAccepted;
        private ICommand cmdRulesToggle;
        private ICommand cmdMarketingToggle;
        private ICommand cmdProceed;
        private Page page;

        /// <summary>
        /// The equality guard skips the notification when the value is unchanged, so re-setting the
        /// same flag does not refresh bindings.
        /// </summary>
        public bool AreRulesShown { get { return this.areRulesShown; } set { if (Equals(this.areRulesShown, value)) { return; } this.areRulesShown = value; OnPropertyChanged("AreRulesShown"); } }
        public bool AreRulesAccepted { get { return this.areRulesAccepted; } set { if (Equals(this.areRulesAccepted, value)) { return; } this.areRulesAccepted = value; OnPropertyChanged("AreRulesAccepted"); } }
        public bool IsMarketingAccepted { get { return this.isMarketingAccepted; } set { if (Equals(this.isMarketingAccepted, value)) { return; } this.isMarketingAccepted = value; OnPropertyChanged("IsMarketingAccepted"); } }
        public ICommand CmdRulesToggle { get { return this.cmdRulesToggle; } set { if (this.cmdRulesToggle == value) { return; } this.cmdRulesToggle = value; OnPropertyChanged("CmdRulesToggle"); } }
        public ICommand CmdMarketingToggle { get { return this.cmdMarketingToggle; } set { if (this.cmdMarketingToggle == value) { return; } this.cmdMarketingToggle = value; OnPropertyChanged("CmdMarketingToggle"); } }
        public ICommand CmdProceed { get { return this.cmdProceed; } set { if (this.cmdProceed == value) { return; } this.cmdProceed = value; OnPropertyChanged("CmdProceed"); } }
        public Page Page { get { return this.page; } set { if (this.page == value) { return; } this.page = value; OnPropertyChanged("Page"); } }

        /// <summary>
        /// Both texts are worked out again on each get and raise no change notification, so a
        /// binding shows the language in effect when it last read them.
        /// </summary>
        public string HeaderTitle { get { return TranslationsHelper.GetString("RulesHeaderTitle"); } }
        /// <summary>
        /// Casts Application.Current to App, so this getter only works inside that application
        /// type.
        /// </summary>
        public string RulesMarketingAcceptedText { get { return Configuration.GetRules((Application.Current as App).LanguageCode); } }

        public RulesViewModel()
        {
            // Each tap inverts the flag through its setter, which raises AreRulesAccepted so the
            // bound control updates.
            this.CmdRulesToggle = new Command(() => { this.AreRulesAccepted = !this.AreRulesAccepted; });
            this.CmdMarketingToggle = new Command(() => { this.IsMarketingAccepted = !this.IsMarketingAccepted; });
            this.CmdProceed = new Command(async () =>
            {
                if (this.AreRulesAccepted && this.IsMarketingAccepted)
                {
                    // Each Setting row is read, changed and written back with UpdateAsync, so the
                    // rows keyed AreRulesAccepted and IsMarketingAccepted must already exist.
                    SQLiteAsyncConnection connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
                    Setting settingRulesAccepted = await connection.Table<Setting>().Where(s => s.Key == "AreRulesAccepted").FirstOrDefaultAsync();
                    settingRulesAccepted.Value = "1";
                    await connection.UpdateAsync(settingRulesAccepted);
                    Setting settingMarketingAccepted = await connection.Table<Setting>().Where(s => s.Key == "IsMarketingAccepted").FirstOrDefaultAsync();
                    settingMarketingAccepted.Value = this.IsMarketingAccepted ? "1" : "0";
                    await connection.UpdateAsync(settingMarketingAccepted);
                    // Clears both flags after saving, so the view model starts with neither
                    // accepted if this page is shown again.
                    this.IsMarketingAccepted = false;
                    this.AreRulesAccepted = false;

                    // The Tour row count chooses the next page: a count of 0 leads to the
                    // anonymous page and a count of 3 leads to the dashboard.
                    int count = await connection.Table<Tour>().CountAsync();
                    if (count > 0)
                    {
                        IDashboardPage dashboardPage = DashboardPageFactory.Create();
                        await NavigationHelpers.PushAsync(this.Page, (Page)dashboardPage);
                    }
                    else
                    {
                        IAnonymousPage anonymousPage = AnonymousPageFactory.Create();
                        await NavigationHelpers.PushAsync(this.Page, (Page)anonymousPage);
                    }
                }
                else
                {
                    await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("RulesAcceptAndMarketingTitle"), TranslationsHelper.GetString("RulesAcceptAndMarketingText"), this.Page);
                }
            });
        }

        /// <summary>
        /// Marks the compiler-generated delegate field as not serialized, so subscribers are not
        /// carried along if the object is serialized.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber leaving between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
