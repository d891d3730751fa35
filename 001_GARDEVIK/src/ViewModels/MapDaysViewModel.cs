/*
 * Reads the first tour from the SQLite database and builds one list entry for each tour day that
 * has at least one trail. Each entry's description is that day's trail names, translated into the
 * given language and joined by commas. Load must finish before AddItems, which reads Items.
 * AddItems then adds one MapDaysControl per entry to a StackLayout on a 10 ms timer, and binds
 * each entry's tap to open that day's map page modally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using GARDEVIK.Models.Database;
using GARDEVIK.Models;
using SQLite;
using Xamarin.Forms.Maps;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Views.Phone.Controls;

namespace GARDEVIK.ViewModels
{
	public class MapDaysViewModel : AbstractViewModel
	{
		private List<MapDaysItemViewModel> items;
		public List<MapDaysItemViewModel> Items
		{
			get { return items; }
			set
			{
				if (items == value)
					return;
				items = value;
				OnPropertyChanged ("Items");
			}
		}

		/// <summary>
		/// Starts true, so the view does not show its empty state before Load runs; Load then sets
		/// it from the item count.
		/// </summary>
		private bool hasItems = true;
		public bool HasItems
		{
			get { return hasItems; }
			set
			{
				if (object.Equals (hasItems, value))
					return;
				hasItems = value;
				OnPropertyChanged ("HasItems");
			}
		}

		public string HeaderTitle
		{
			get { return "« " + TranslationsHelper.GetString ("MapsHeaderTitle"); }
		}

		public async Task Load (string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME, true);

			// With no tour row an empty tour stands in, so the list stays empty.
			var tourDB = await connection.Table<Tour> ().FirstOrDefaultAsync () ?? new Tour ();
			var list = new List<MapDaysItemViewModel> ();

			var trailsDB = await connection.Table<BasicTrail>().Where(i => i.TourId == tourDB.Id).ToListAsync();
			// Days run from 1 to DaysCount inclusive, so DaysCount 3 gives days 1, 2 and 3; a day
			// with no trails is skipped below.
			for (int i = 1; i <= tourDB.DaysCount; i++) {
				var item = new MapDaysItemViewModel {
					DayNumber = i,
					Name = string.Format (TranslationsHelper.GetString ("DayFormat"), i)
				};

				var names = new List<string>();
				// Names are awaited one at a time, so they keep the order of the trail query.
				foreach (var t in trailsDB.Where (p => p.DayNumber == i)) {
					var name = await LanguageHelpers.GetTranslationAsync (connection, t.NameTranslationId, languageCode);
					names.Add(name);
				}
				item.Description = string.Join (", ", names);

				if (names.Count > 0)
					list.Add (item);
			}
			Items = list;
			HasItems = Items.Count > 0;
		}

		public void AddItems (StackLayout layout, INavigation navigation)
		{
			// Dodaj elementy do listy w widoku
			if (layout.Children.Count < 1) {
				// One control is added per tick; returning false stops the timer once every item
				// has a control. A timer only starts when the layout is empty.
				Device.StartTimer (TimeSpan.FromMilliseconds (10), () => {
					if (layout.Children.Count == Items.Count)
						return false;

					// The count of controls already added is the index of the next item, so items
					// appear in list order.
					var item = Items[layout.Children.Count];

					var itemPage = MapDayPageFactory.Create();
					itemPage.DayNumber = item.DayNumber;

					item.CmdTapped = new Command (async () => {
						// Disable runs before the push, so a second tap finds navigation disabled
						// and pushes no second page.
						if (NavigationHelpers.IsEnabled ()) {
							NavigationHelpers.Disable();
							await navigation.PushModalAsync ((Page)itemPage, false);
						}
					});

					var control = new MapDaysControl { BindingContext = item };
					layout.Children.Add (control);
					return true;
				});
			}
		}
	}
}
