/*
 * Loads every note with its translated title and a comma-separated list of its translated section
 * names, then builds the notes list one control per timer tick. Load must complete before
 * AddItems, because AddItems reads Notes. Each note's tap opens a page from NotePageFactory
 * modally, but only while NavigationHelpers reports navigation enabled, and it disables navigation
 * before pushing.
 */
using System;
using System.Collections.Generic;
using SQLite;
using GARDEVIK.Models.Database;
using System.Threading.Tasks;
using GARDEVIK.Models;
using Xamarin.Forms;
using System.Linq;
using GARDEVIK.Views.Tablet.Controls;
using GARDEVIK.Views.Interfaces;

namespace GARDEVIK.ViewModels
{
	public class NotesViewModel : AbstractViewModel
	{
		List<NoteViewModel> notes;
		public List<NoteViewModel> Notes {
			get { return notes; }
			set {
				if (notes == value) {
					return;
				}

				notes = value;
				OnPropertyChanged ("Notes");
			}
		}

		bool hasItems = true;
		public bool HasItems {
			get { return hasItems; }
			set {
				if (Equals (hasItems, value)) {
					return;
				}

				hasItems = value;
				OnPropertyChanged ("HasItems");
			}
		}

		public string HeaderTitle {
			get {
				return "« " + TranslationsHelper.GetString ("NotesHeaderTitle");
			}
		}

		public async Task Load(string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME);
			var notesModel = new List<NoteViewModel>();
			var notesDB = await connection.Table<Note> ().ToListAsync ();
			// All sections are loaded once and then filtered in memory for each note, rather than
			// queried once per note.
			var sectionsDB = await connection.Table<NoteSection> ().ToListAsync ();

			foreach (var noteDB in notesDB) {
				var sectionTitles = new List<string> ();
				var sections = sectionsDB.Where (s => s.NoteId == noteDB.Id).ToList ();
				foreach (var section in sections) {
					var sectionTitleTranslation = await LanguageHelpers.GetTranslationAsync (connection, section.NameTranslationId, languageCode);
					sectionTitles.Add (sectionTitleTranslation);
				}
				// Sections named "Roof" and "Walls" give "Roof, Walls"; a note with no sections
				// gets an empty string.
				var sectionTitlesReady = string.Join (", ", sectionTitles);

				var noteModel = new NoteViewModel {
					Id = noteDB.Id,
					Title = await LanguageHelpers.GetTranslationAsync (connection, noteDB.NameTranslationId, languageCode),
					Content = sectionTitlesReady,
					IconUrl = noteDB.Icon + ".png"
				};

				notesModel.Add (noteModel);
			}

			Notes = notesModel;
			// Set after Notes is assigned, so an empty table turns HasItems false.
			HasItems = Notes.Count > 0;
		}

		public void AddItems(StackLayout layout, INavigation navigation)
		{
			if (layout.Children.Count < 1) {
				// The count of children already added indexes the next note; the timer stops once
				// every note has a control.
				Device.StartTimer (TimeSpan.FromMilliseconds (10), () => {
					if (layout.Children.Count == Notes.Count) {
						return false;
					}

					var note = Notes [layout.Children.Count];

					// The page is created and given its NoteId when the control is built, before
					// any tap.
					var page = NotePageFactory.Create ();
					page.NoteId = note.Id;

					note.CmdNoteTapped = new Command (async () => {
						// Navigation is disabled before the push, so a second tap while it is
						// disabled does nothing.
						if (NavigationHelpers.IsEnabled()) {
							NavigationHelpers.Disable();
							// The page is pushed modally without animation.
							await navigation.PushModalAsync ((Page) page, false);
						}
					});

					var noteView = new NotesControl () {
						BindingContext = note
					};
					layout.Children.Add (noteView);
					return true; // True = Repeat again, False = Stop the timer
				});
			}
		}
	}
}
