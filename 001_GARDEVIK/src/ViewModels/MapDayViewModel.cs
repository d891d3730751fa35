/*
 * Builds the trail list for one day of the first stored tour and fills a StackLayout with one
 * control per trail. Load opens the database, reads the first Tour row and its BasicTrail rows
 * whose day matches DayNumber, translates each name, formats each length, and then sets Items and
 * HasItems. AddItems depends on Items already being set by Load: a timer appends one
 * MapDaysControl per tick and gives each item a tap command that opens that trail's page modally.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using GARDEVIK.Models.Database;
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    public class MapDayViewModel : AbstractViewModel
    {
        #region Fields
        /// <summary>
        /// Starts as true, so a view bound to HasItems treats the day as having items until Load
        /// sets the real value.
        /// </summary>
        private bool hasItems = true;
        private List<MapDayItemViewModel> items;
        /// <summary>
        /// Set this before calling Load, because Load uses it to pick which day's trails to read.
        /// </summary>
        private int dayNumber;
        #endregion

        #region Properties
        public List<MapDayItemViewModel> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                if (this.items == value)
                {
                    return;
                }

                this.items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public bool HasItems
        {
            get
            {
                return this.hasItems;
            }
            set
            {
                if (object.Equals(this.hasItems, value))
                {
                    return;
                }

                this.hasItems = value;
                OnPropertyChanged(nameof(HasItems));
            }
        }

        public int DayNumber
        {
            get
            {
                return this.dayNumber;
            }
            set
            {
                if (object.Equals(this.dayNumber, value))
                {
                    return;
                }

                this.dayNumber = value;
                OnPropertyChanged(nameof(DayNumber));
            }
        }

        public string HeaderTitle
        {
            get
            {
                return "« " + Models.TranslationsHelper.GetString("MapsHeaderTitle");
            }
        }
        #endregion

        #region Methods
        public async Task Load(string languageCode)
        {
            var connection = new SQLiteAsyncConnection(Models.Configuration.DATABASE_NAME);

            //Get Tour Id for retrive information about trails
            var tourDB = await connection.Table<Tour>().FirstOrDefaultAsync();

            //Get information about trails
            var dbTrails = await connection.Table<BasicTrail>().Where(i => i.TourId == tourDB.Id && i.DayNumber == this.DayNumber).ToListAsync();

            List<MapDayItemViewModel> list = new List<MapDayItemViewModel>();

            //Convert database object to view model
            foreach (var dbTrail in dbTrails)
            {
                var item = new MapDayItemViewModel();
                item.TrailId = dbTrail.Id;

                // Names are awaited one trail at a time, so the items keep the order in which the
                // query returned the trails.
                item.Name = await Models.LanguageHelpers.GetTranslationAsync(connection, dbTrail.NameTranslationId, languageCode);
                item.Description = string.Format(Models.TranslationsHelper.GetString("MapTrailLength"), this.FormatLength(dbTrail.Length, languageCode));

                list.Add(item);
            }

            this.Items = list;
            this.HasItems = this.Items.Count > 0;
        }

        /// <summary>
        /// For example, 850 is inserted into the meters format as 850, while 2500 is inserted into
        /// the kilometers format as 2.5. For "PL" that becomes 2,5, because every dot in the
        /// finished text is replaced, including any dot in the format string.
        /// </summary>
        private string FormatLength(int meters, string languageCode)
        {
            string text = string.Empty;

            if (meters < 1000)
            {
                text = string.Format(Models.TranslationsHelper.GetString("CommonMetersFormat"), meters);
            }
            else
            {
                text = string.Format(Models.TranslationsHelper.GetString("CommonKilometersFormat"), meters / 1000f);
            }

            if (languageCode == "PL")
            {
                text = text.Replace(".", ",");
            }

            return text;
        }


        public void AddItems(StackLayout layout, INavigation navigation)
        {
            // Controls are added only when the layout starts empty, so calling this again after
            // controls exist starts no second timer.
            if (layout.Children.Count < 1)
            {
                // Each 10 ms tick adds one control. The current child count is the index of the
                // next item. Returning false stops the timer once every item has its control.
                Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                {
                    if (layout.Children.Count == this.Items.Count)
                    {
                        return false;
                    }

                    var item = this.Items[layout.Children.Count];

                    // The page is created when the item's control is added, not on tap, and the
                    // command below keeps a reference to it.
                    IMapTrailPage page = MapTrailPageFactory.Create();
                    page.TrailId = item.TrailId;

                    item.CmdTapped = new Command(async () =>
                    {
                        // Navigation is disabled before the push, so taps that come in while the
                        // page is opening push no second page.
                        if (Models.NavigationHelpers.IsEnabled())
                        {
                            Models.NavigationHelpers.Disable();
                            await navigation.PushModalAsync((Page)page, false);
                        }
                    });

                    var view = new Views.Phone.Controls.MapDaysControl()
                    {
                        BindingContext = item,
                    };

                    layout.Children.Add(view);

                    return true;
                });
            }

        }
        #endregion
    }
}
