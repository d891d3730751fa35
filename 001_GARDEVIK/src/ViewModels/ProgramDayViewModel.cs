/*
 * Loads the program items for one day of the first tour, with names translated into the given
 * language. AddItems then adds one ProgramDayControl per item to a StackLayout. DayNumber must be
 * set before Load, and Load must finish before AddItems. Changing DayNumber also raises a change
 * for HeaderTitle.
 */
using System;
using System.Collections.Generic;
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
	public class ProgramDayViewModel : AbstractViewModel
	{
		private List<ProgramDayItemViewModel> items;
		public List<ProgramDayItemViewModel> Items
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
		/// Starts true, so no empty state shows before Load; Load sets it from the item count.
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

		private int dayNumber;
		public int DayNumber
		{
			get { return dayNumber; }
			set
			{
				if (object.Equals (dayNumber, value))
					return;
				dayNumber = value;
				// HeaderTitle is built from DayNumber, so it is notified too; setting 2 formats
				// DayFormat with 2.
				OnPropertyChanged ("HeaderTitle");
				OnPropertyChanged ("DayNumber");
			}
		}

		public string HeaderTitle
		{
			get { return "« " + string.Format (TranslationsHelper.GetString ("DayFormat"), DayNumber); }
		}

		public async Task Load (string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME, true);

			var tourDB = await connection.Table<Tour> ().FirstOrDefaultAsync () ?? new Tour ();
			// Only items of the first tour and of the current DayNumber are read, so DayNumber
			// must be set before Load. With no tour row none are read.
			var programDB = await connection.Table<ProgramItem>().Where(i => i.TourId == tourDB.Id && i.DayNumber == this.DayNumber).ToListAsync();

			var list = new List<ProgramDayItemViewModel> ();

			// Translations are awaited in query order, and each item gets only a Name.
			foreach (var p in programDB) {
				var item = new ProgramDayItemViewModel ();
				item.Name = await LanguageHelpers.GetTranslationAsync (connection, p.NameTranslationId, languageCode);
				list.Add (item);
			}
			Items = list;
			// False when the day has no program rows, or when the database has no tour.
			HasItems = Items.Count > 0;
		}

		public void AddItems (StackLayout layout, INavigation navigation)
		{
			// Dodaj elementy do listy w widoku
			if (layout.Children.Count < 1) {
				// Adds one control per 10 ms tick and stops once the counts match. It only starts
				// when the layout is empty.
				Device.StartTimer (TimeSpan.FromMilliseconds (10), () => {
					if (layout.Children.Count == Items.Count)
						return false;

					// The number of controls already added is the index of the next item.
					var item = Items[layout.Children.Count];

					var control = new ProgramDayControl { BindingContext = item };
					layout.Children.Add (control);
					return true;
				});
			}
		}
	}
}
