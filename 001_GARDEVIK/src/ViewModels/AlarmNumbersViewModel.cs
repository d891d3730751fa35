/*
 * Reads every AlarmNumber row from the SQLite database, translates each name into the requested
 * language and exposes the result as a bindable list of row view models. Load must finish before
 * AddItems, because AddItems indexes into Numbers. AddItems then builds one AlarmNumbersControl
 * per entry on a repeating 10 ms device timer, and each entry's tap places a phone call.
 */
using System;
using System.Collections.Generic;
using GARDEVIK.Views.Phone.Controls;
using SQLite;
using GARDEVIK.Models.Database;
using System.Threading.Tasks;
using GARDEVIK.Models;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
	public class AlarmNumbersViewModel: AbstractViewModel
	{
		List<AlarmNumberViewModel> numbers;
		public List<AlarmNumberViewModel> Numbers {
			get { return numbers; }
			set {
				if (numbers == value) {
					return;
				}

				numbers = value;
				OnPropertyChanged ("Numbers");
			}
		}

		/// <summary>
		/// Starts true, so bindings see items until Load has run and counted the rows.
		/// </summary>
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
				return "« " + TranslationsHelper.GetString ("AlarmNumbersHeaderTitle");
			}
		}

		public async Task Load(string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME);
			var numbersModel = new List<AlarmNumberViewModel>();
			// Names are translated one await at a time, so Numbers keeps the order in which the
			// rows came back.
			var numbersDB = await connection.Table<AlarmNumber> ().ToListAsync ();

			foreach (var numberDB in numbersDB) {
				// IconUrl appends ".png" to the stored icon name, so an icon stored as "police"
				// becomes "police.png".
				var numberModel = new AlarmNumberViewModel {
					Name = await LanguageHelpers.GetTranslationAsync (connection, numberDB.NameTranslationId, languageCode),
					Phone = numberDB.Phone,
					IconUrl = numberDB.Icon + ".png"
				};

				numbersModel.Add (numberModel);
			}

			Numbers = numbersModel;
			// Set after Numbers is assigned, so an empty table turns HasItems false.
			HasItems = Numbers.Count > 0;
		}

		public void AddItems(StackLayout layout, INavigation navigation)
		{
			// Only fills an empty layout, so calling this again after items exist adds nothing.
			if (layout.Children.Count < 1) {
				// The number of children already added is the index of the next entry: with 3
				// numbers, ticks add indices 0, 1 and 2, and the fourth tick returns false.
				Device.StartTimer (TimeSpan.FromMilliseconds (10), () => {
					if (layout.Children.Count == Numbers.Count) {
						return false;
					}

					var number = Numbers [layout.Children.Count];

					var numberView = new AlarmNumbersControl () {
						BindingContext = number
					};
					// The command captures this entry, so a tap calls its own phone with its own
					// name.
					number.CmdTapped = new Command (() => {
						CallHelpers.Call(number.Phone, number.Name);
					});

					layout.Children.Add (numberView);
					return true; // True = Repeat again, False = Stop the timer
				});
			}
		}
	}
}
