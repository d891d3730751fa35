/*
 * Loads stored messages from SQLite into MessageViewModel objects and builds one MessagesControl
 * per message, each with a tap command. Load fills Messages and HasItems, and AddMessages then
 * walks that same list, so Load must finish first. On phones a tap opens a modal MessagePage for
 * the message's Id. On other devices it shows the text in CurrentContent, marks the message as the
 * single selected one and writes IsRead back to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GARDEVIK.Views.Controls;
using Xamarin.Forms;
using GARDEVIK.Models;
using GARDEVIK.Views.Phone.Controls;
using GARDEVIK.Views.Phone;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using System.Net.Http;
using ZXing.Mobile;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Extensions;
using SQLite;

namespace GARDEVIK.ViewModels
{
	public class MessagesViewModel : AbstractViewModel
	{
		private List<MessageViewModel> messages;

		public List<MessageViewModel> Messages
		{
			get { return messages; }
			set
			{
				if (messages == value)
					return;
				messages = value;
				OnPropertyChanged("Messages");
			}
		}

		/// <summary>
		/// Starts true and only changes once Load has counted the loaded messages.
		/// </summary>
		private bool hasItems = true;

		public bool HasItems
		{
			get
			{
				return hasItems;
			}
			set
			{
				if (Object.Equals(hasItems, value))
					return;
				hasItems = value;
				this.OnPropertyChanged("HasItems");
			}
		}

		#region Fields

		string currentContent;

		public string CurrentContent
		{
			get { return currentContent; }
			set
			{
				// Because the comparison ignores case, a new value that differs only in letter
				// case is dropped and raises no notification.
				if (String.Equals(currentContent, value, StringComparison.OrdinalIgnoreCase))
					return;
				currentContent = value;
				OnPropertyChanged("CurrentContent");
			}
		}

		string currentImage;

		public string CurrentImage
		{
			get { return currentImage; }
			set
			{
				if (String.Equals(currentImage, value, StringComparison.OrdinalIgnoreCase))
					return;
				currentImage = value;
				OnPropertyChanged("CurrentImage");
			}
		}

		public ScrollView GrdGalleryBox;

		string photoName;
		public string PhotoName {
			get {
				return photoName;
			}
			set {
				if (string.Equals (photoName, value, StringComparison.OrdinalIgnoreCase))
					return;
				photoName = value;
				// PhotoSource is computed from PhotoName, so its change is announced too and
				// bindings to it refresh.
				OnPropertyChanged ("PhotoSource");
				OnPropertyChanged ("PhotoName");
			}
		}

		bool isSelected;

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				if (Object.Equals(isSelected, value))
					return;
				isSelected = value;
				this.OnPropertyChanged("IsSelected");
			}
		}

		#endregion

		#region ViewModel specific

		/// <summary>
		/// Gets the header title
		/// </summary>
		/// <value>The header title.</value>
		public string HeaderTitle
		{
			get { return "« " + TranslationsHelper.GetString("MessagesHeaderTitle"); }
		}

		public ImageSource PhotoSource {
			get {
				if (string.IsNullOrEmpty (PhotoName))
					return null;
				return LocalImageExtension.GetSource (PhotoName, false);
			}
		}

		public async Task Load (string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME, true);

			var messagesModel = new List<MessageViewModel> ();
			// Sorting by descending Id puts higher ids first; each row then awaits two translation
			// lookups, one after another.
			var messagesDB = await connection.Table<Models.Database.Message> ().OrderByDescending (m => m.Id).ToListAsync ();
			foreach (var messageDB in messagesDB) {
				var message = new MessageViewModel ();
				message.Id = messageDB.Id;
				message.Subject = await LanguageHelpers.GetTranslationAsync (connection, messageDB.SubjectTranslationId, languageCode);
				message.Text = await LanguageHelpers.GetTranslationAsync (connection, messageDB.ContentTranslationId, languageCode);
				// Date and hour both come from the same SentDate, using format strings taken from
				// the translations.
				message.SentDateFormatted = messageDB.SentDate.ToString (TranslationsHelper.GetString ("DateFormat"));
				message.SentHourFormatted = messageDB.SentDate.ToString (TranslationsHelper.GetString ("HourFormat"));
				message.IsRead = messageDB.IsRead;
				messagesModel.Add (message);
			}
			this.Messages = messagesModel;
			// An empty table gives HasItems false.
			HasItems = this.Messages.Count > 0;
		}

		#endregion

		public CustomizableImage AddImage (string imageName)
		{
			var image = new CustomizableImage ();
			image.ClassId = imageName;
			image.Aspect = Aspect.AspectFill;
			image.WidthRequest = (Application.Current as App).Width;
			return image;
		}

		public void AddMessages(StackLayout layout, INavigation navigation, StackLayout gallery = null, ScrollView galleryContainer = null)
		{
			// Clearing first keeps repeated calls from stacking duplicate controls.
			layout.Children.Clear();
			foreach (var message in Messages) {
				var control = new MessagesControl ();
				// Each command captures this iteration's message and control, so a tap acts on its
				// own row.
				message.CmdMain = new Command (async () => {
					IsSelected = true;
					Page page = null;
					if (Device.Idiom == TargetIdiom.Phone) {
						// The helper gate is disabled before the push, so a second tap during
						// navigation does not open another page.
						if (NavigationHelpers.IsEnabled ()) {
							NavigationHelpers.Disable ();
							page = new MessagePage{ MessageId = message.Id };
							await navigation.PushModalAsync (page, false);
						}
					} else {
						CurrentContent = message.Text;
						// The binding context is set to this same message below, so both flag
						// assignments normally reach one object.
						var viewModel = (MessageViewModel)control.BindingContext;
						viewModel.IsRead = true;
						message.IsRead = true;
						// Clearing every flag before setting this one leaves exactly one message
						// selected.
						foreach (var msg in Messages) {
							msg.IsSelected = false;
						}
						viewModel.IsSelected = true;
						message.IsSelected = true;
						var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME, true);
						// The read flag is saved by reloading the row by Id and updating it.
						var dbMessage = await connection.Table<Models.Database.Message> ().Where (m => m.Id == message.Id).FirstOrDefaultAsync ();
						dbMessage.IsRead = true;
						await connection.UpdateAsync (dbMessage);
					}
				});
				control.BindingContext = message;
				layout.Children.Add (control);
			}
		}
	}
}
