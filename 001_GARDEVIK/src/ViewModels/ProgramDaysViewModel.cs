/*
 * Builds the per-day program list of the first tour from the local SQLite database and turns it
 * into tappable controls. Load creates one entry per tour day that has program items, with their
 * translated names joined into a description. AddItems then adds one ProgramDaysControl per entry
 * on a timer. Each control carries a command that opens that day's page modally through the given
 * INavigation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Models.Database;
using Xamarin.Forms;
using GARDEVIK.Views.Phone.Controls;
using System;
using GARDEVIK.Views.Interfaces;

namespace GARDEVIK.ViewModels
{
    public class ProgramDaysViewModel: AbstractViewModel
    {
        public ProgramDaysViewModel()
        {
        }

        private List<ProgramDaysItemViewModel> items;
        public List<ProgramDaysItemViewModel> Items
        {
            get
            {
                return items;
            }
            set
            {
                if (items == value)
                    return;

                items = value;
                OnPropertyChanged("Items");
            }
        }

        private bool hasItems = true;
        public bool HasItems
        {
            get
            {
                return hasItems;
            }
            set
            {
                if (Equals(hasItems, value))
                    return;

                hasItems = value;
                OnPropertyChanged("HasItems");
            }
        }

        public string HeaderTitle
        {
            get
            {
                return "« " + TranslationsHelper.GetString("ProgramHeaderTitle");
            }
        }

        public async Task Load(string languageCode)
        {
            var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
            List<ProgramDaysItemViewModel> itemsModel = new List<ProgramDaysItemViewModel>();

            // Only the first tour row is used; with an empty Tour table an empty tour stands in
            // and no days are listed.
            var tourDB = await connection.Table<Tour>().FirstOrDefaultAsync() ?? new Tour();
            // All program items of the tour are fetched in one query and grouped by day in memory
            // in the loop below.
            var itemsDB = await connection.Table<ProgramItem>().Where(i => i.TourId == tourDB.Id).ToListAsync();

            // Days run from 1 to DaysCount inclusive. For example, DaysCount 3 with items only on
            // days 1 and 3 yields two entries, numbered 1 and 3, because days with no items are
            // skipped.
            for (int i = 1; i <= tourDB.DaysCount; i++)
            {
                var item = new ProgramDaysItemViewModel();
                item.DayNumber = i;
                item.Name = string.Format(TranslationsHelper.GetString("DayFormat"), i);

                var descriptions = new List<string>();
                foreach (var x in itemsDB.Where(p => p.DayNumber == i))
                {
                    var description = await LanguageHelpers.GetTranslationAsync(connection, x.NameTranslationId, languageCode);
                    descriptions.Add(description);
                }
                // Names are joined with ", " in row order, so a day with names A and B gets the
                // description "A, B".
                item.Description = string.Join(", ", descriptions);

                if (descriptions.Count > 0)
                    itemsModel.Add(item);
            }

            Items = itemsModel;
            HasItems = Items.Count > 0;
        }

        public void AddItems(StackLayout layout, INavigation navigation)
        {
            //This code adds control with delay to not make the app freeze for a moment during animation
            if(layout.Children.Count < 1)
            {
                // Each 10 ms tick adds one control, and the layout's child count is the index of
                // the next item. Returning false ends the timer once every item is shown, so Items
                // must already be loaded.
                Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                    {
                        if (layout.Children.Count == Items.Count)
                            return false;

                        var item = Items[layout.Children.Count];

                        // A day page is created for each entry when its control is added, not when
                        // it is tapped.
                        var page = ProgramDayPageFactory.Create();
                        page.DayNumber = item.DayNumber;

                        item.CmdTapped = new Command(async () =>
                        {
                            // NavigationHelpers is checked and then disabled before the push, so a
                            // tap does nothing while it reports disabled. The modal push is not
                            // animated.
                            if (NavigationHelpers.IsEnabled())
                            {
                                NavigationHelpers.Disable();
                                await navigation.PushModalAsync((Page)page, false);
                            }
                        });

                        var control = new ProgramDaysControl
                        {
                            BindingContext = item
                        };
                        layout.Children.Add(control);

                        return true;
                    });
            }
        }
    }
}
