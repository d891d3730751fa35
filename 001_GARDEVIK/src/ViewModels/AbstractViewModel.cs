using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using GARDEVIK.Models;
using GARDEVIK.Models.API;
using GARDEVIK.Models.Database;
using SQLite;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// Base of the page and list item view models: change notification, the page the model serves,
    /// going back from it, sizes that follow the screen, and the message download shown on the
    /// home pages.
    /// </summary>
    public abstract class AbstractViewModel : INotifyPropertyChanged
    {
        private Page page;
        private ICommand cmdBack;

        /// <summary>
        /// The page this model serves; dialogs open on it and Back closes it.
        /// </summary>
        public Page Page { get { return this.page; } set { if (this.page == value) { return; } this.page = value; OnPropertyChanged("Page"); } }

        /// <summary>
        /// Bound by the page header; pages set it after the binding context, so it notifies.
        /// </summary>
        public ICommand CmdBack { get { return this.cmdBack; } set { if (this.cmdBack == value) { return; } this.cmdBack = value; OnPropertyChanged("CmdBack"); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Closes the page; every page but the first is pushed modally.
        /// </summary>
        public async Task Back()
        {
            await NavigationHelpers.PopAsync(this.Page, false);
        }

        /// <summary>
        /// Phone tiles follow the width: 20 is kept free on each side and between the four columns.
        /// </summary>
        public void OnSizeChangedPhone(double height, double width, Grid grid)
        {
            App app = Application.Current as App;
            app.Width = width - 40;
            app.Height = height;
            app.RowHeight = (app.Width - 60) / 4;
            grid.ColumnSpacing = 20;
        }

        /// <summary>
        /// Tablet tiles follow the height: 20 is kept free above, below and between the four rows.
        /// </summary>
        public void OnSizeChangedTablet(double height, double width, Grid grid)
        {
            App app = Application.Current as App;
            app.Width = width;
            app.Height = height - 40;
            app.RowHeight = (app.Height - 60) / 4;
            grid.ColumnSpacing = 20;
        }

        /// <summary>
        /// Width of one slide in a horizontal strip: the whole page on a phone, half of it on a
        /// tablet.
        /// </summary>
        protected double GetSlideItemSize()
        {
            double width = this.Page != null && this.Page.Width > 0 ? this.Page.Width : (Application.Current as App).Width;
            return Device.Idiom == TargetIdiom.Phone ? width : width / 2;
        }

        /// <summary>
        /// Gives every slide of items the width that fits the page's current size.
        /// </summary>
        public void UpdateSlideItemsSize(Page page, StackLayout items)
        {
            this.Page = page;
            double itemWidth = GetSlideItemSize();
            foreach (View item in items.Children)
            {
                item.WidthRequest = itemWidth;
            }
        }

        /// <summary>
        /// Asks the server for the stored tour's messages, stores those not stored yet and returns
        /// how many stored messages are unread. Without a tour nothing is asked and the count is 0.
        /// </summary>
        protected async Task<int> DownloadAndGetMessages()
        {
            SQLiteAsyncConnection connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
            Tour tour = await connection.Table<Tour>().FirstOrDefaultAsync();
            if (tour == null)
            {
                return 0;
            }

            MessagesDTO messagesAPI = await APIHelpers.Get<MessagesDTO>(string.Format("messages?code={0}&tid={1}&did={2}", tour.AccessCode, 2, DeviceCode.Get()));
            if (messagesAPI != null && messagesAPI.Messages != null)
            {
                foreach (MessageDTO messageAPI in messagesAPI.Messages)
                {
                    if (await IsMessageStored(connection, messageAPI))
                    {
                        continue;
                    }

                    Message messageDB = new Message
                    {
                        SubjectTranslationId = await LanguageHelpers.SaveTranslation(messageAPI.Subject, connection),
                        ContentTranslationId = await LanguageHelpers.SaveTranslation(messageAPI.Text, connection),
                        SentDate = messageAPI.SentAt
                    };
                    await connection.InsertAsync(messageDB);
                }
            }

            return await connection.Table<Message>().Where(m => !m.IsRead).CountAsync();
        }

        /// <summary>
        /// Messages carry no id: one counts as stored when a message sent at the same time has the
        /// same subject in every language.
        /// </summary>
        private static async Task<bool> IsMessageStored(SQLiteAsyncConnection connection, MessageDTO messageAPI)
        {
            DateTime sentAt = messageAPI.SentAt;
            TranslationDTO subject = messageAPI.Subject ?? new TranslationDTO();
            foreach (Message messageDB in await connection.Table<Message>().Where(m => m.SentDate == sentAt).ToListAsync())
            {
                Translation subjectDB = await connection.FindAsync<Translation>(messageDB.SubjectTranslationId);
                if (subjectDB != null && subjectDB.DE == subject.DE && subjectDB.EN == subject.EN && subjectDB.PL == subject.PL
                    && subjectDB.RU == subject.RU && subjectDB.UA == subject.UA)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
