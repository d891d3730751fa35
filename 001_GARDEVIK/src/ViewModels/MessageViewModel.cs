/*
 * Holds one message for display: its translated subject and text, formatted send date and hour,
 * read state, optional photo and selection flags, each raising property change notifications. Load
 * fetches the message row by id, fills these properties in the requested language, then marks the
 * message read both here and in the database. The AddImage overloads put a single
 * CustomizableImage for PhotoName into an empty gallery, or hide the gallery when there is no
 * photo. Several setters also notify derived properties (HeaderTitle, TextSentDateFormatted,
 * PhotoSource) so that bindings on those refresh.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Views.Controls;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
	public class MessageViewModel : AbstractViewModel
	{
		int id;
		public int Id {
			get { return id; }
			set {
				if (Equals (id, value)) {
					return;
				}

				id = value;
				OnPropertyChanged ("Id");
			}
		}

		string subject;
		public string Subject {
			get { return subject; }
			set {
				// The comparison ignores case, so a subject that differs only in letter case is
				// not stored.
				if (string.Equals (subject, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				subject = value;
				// HeaderTitle is built from Subject, so it is notified as well.
				OnPropertyChanged ("HeaderTitle");
				OnPropertyChanged ("Subject");
			}
		}

		string text;
		public string Text {
			get { return text; }
			set {
				if (string.Equals (text, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				text = value;
				OnPropertyChanged ("Text");
			}
		}

		string sentDateFormatted;
		public string SentDateFormatted {
			get { return sentDateFormatted; }
			set {
				if (string.Equals (sentDateFormatted, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				sentDateFormatted = value;
				// TextSentDateFormatted combines date and hour, so both this setter and the hour
				// setter notify it.
				OnPropertyChanged ("TextSentDateFormatted");
				OnPropertyChanged ("SentDateFormatted");
			}
		}

		string sentHourFormatted;
		public string SentHourFormatted {
			get { return sentHourFormatted; }
			set {
				if (string.Equals (sentHourFormatted, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				sentHourFormatted = value;
				OnPropertyChanged ("TextSentDateFormatted");
				OnPropertyChanged ("SentHourFormatted");
			}
		}

		public string TextSentDateFormatted {
			get {
				// Joins the date, the translated "CommonAtText" word and the hour with single
				// spaces; an unset part renders as an empty string, which leaves a doubled or edge
				// space.
				return string.Format("{0} {1} {2}", SentDateFormatted, TranslationsHelper.GetString("CommonAtText"), SentHourFormatted);
			}
		}

		bool isRead;
		public bool IsRead {
			get { return isRead; }
			set {
				if (Equals (isRead, value)) {
					return;
				}

				isRead = value;
				OnPropertyChanged ("IsRead");
			}
		}

		string photoName;
		public string PhotoName {
			get { return photoName; }
			set {
				if (string.Equals (photoName, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				photoName = value;
				OnPropertyChanged ("PhotoSource");
				OnPropertyChanged ("PhotoName");
			}
		}

		public ImageSource PhotoSource {
			get {
				// Null or empty names give a null source, so the image binds to nothing.
				if (string.IsNullOrEmpty (PhotoName)) {
					return null;
				}

				return Models.Extensions.LocalImageExtension.GetSource (PhotoName, false);
			}
		}

		public string HeaderTitle {
			get {
				return "« " + Subject;
			}
		}

		string description;
		public string Description {
			get { return description; }
			set {
				if (string.Equals (description, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				description = value;
				OnPropertyChanged ("Description");
			}
		}

		Command cmdMain;
		public Command CmdMain {
			get { return cmdMain; }
			set {
				if (cmdMain == value) {
					return;
				}

				cmdMain = value;
				OnPropertyChanged ("CmdMain");
			}
		}

		bool loaded;
		public bool Loaded {
			get { return loaded; }
			set {
				if (Equals (loaded, value)) {
					return;
				}

				loaded = value;
				OnPropertyChanged ("Loaded");
			}
		}

		bool isSelected;
		public bool IsSelected {
			get { return isSelected; }
			set {
				if (Equals (isSelected, value)) {
					return;
				}

				isSelected = value;
				OnPropertyChanged ("IsSelected");
			}
		}

		public async Task Load(int messageID, string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Models.Configuration.DATABASE_NAME);
			// Filters on the id and takes the first matching row.
			var messageDB = await connection.Table<Message> ().Where (m => m.Id == messageID).OrderByDescending (m => m.Id).FirstOrDefaultAsync ();
			Subject = await LanguageHelpers.GetTranslationAsync (connection, messageDB.SubjectTranslationId, languageCode);
			Text = await LanguageHelpers.GetTranslationAsync (connection, messageDB.ContentTranslationId, languageCode);
			// DateFormat and HourFormat are translated format strings, so the date and hour follow
			// the patterns of the current translation.
			SentDateFormatted = messageDB.SentDate.ToString(TranslationsHelper.GetString ("DateFormat"));
			SentHourFormatted = messageDB.SentDate.ToString(TranslationsHelper.GetString ("HourFormat"));

			// The view model is marked read and loaded first; the row is then persisted with
			// IsRead set through UpdateAsync, which matches the row by its primary key.
			IsRead = true;
			Loaded = true;

			messageDB.IsRead = true;
			await connection.UpdateAsync (messageDB);
		}

		/// <summary>
		/// Declared async void, so callers continue before the image is added on Android phones,
		/// where the method waits.
		/// </summary>
		public async void AddImage(StackLayout gallery, ScrollView galleryContainer)
		{
			if (gallery.Children.Count < 1) {
				if (!string.IsNullOrEmpty (PhotoName)) {
					// ClassId carries the photo name to the image control.
					var imageControl = new CustomizableImage () {
						ClassId = PhotoName,
						Aspect = Aspect.Fill,
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};

					// On Android phones it waits 50 ms, then sets the height from the container
					// width and the image's aspect ratio: a 360-wide container and an 800×600
					// image give 360 × 600 / 800 = 270.
					if (Device.OS == TargetPlatform.Android && Device.Idiom == TargetIdiom.Phone) {
						await Task.Delay (50);

						var width = (int) galleryContainer.Width;
						var imageSize = DependencyService.Get<Models.Interfaces.DependencyInterfaces.IImageSizeable>().GetSize (PhotoName);
						// Skipped when the reported size is zero, which avoids dividing by a zero
						// width.
						if (!imageSize.IsZero) {
							imageControl.HeightRequest = width * imageSize.Height / imageSize.Width;
						}
					}

					gallery.Children.Add (imageControl);
					// The top margin of 20 is applied only when an image is shown.
					galleryContainer.Margin = new Thickness (0, 20, 0, 0);
				} else {
					// With no photo the gallery is hidden rather than left empty.
					gallery.IsVisible = false;
				}
			}
		}

		/// <summary>
		/// A shorter variant with no platform-specific sizing or margin, used when the gallery
		/// needs only the image control.
		/// </summary>
		public void AddImage (StackLayout gallery)
		{
			if (gallery.Children.Count < 1) {
				if (!string.IsNullOrEmpty (PhotoName)) {
					var imageControl = new CustomizableImage () {
						ClassId = PhotoName
					};
					gallery.Children.Add (imageControl);
				} else {
					gallery.IsVisible = false;
				}
			}
		}
	}
}
