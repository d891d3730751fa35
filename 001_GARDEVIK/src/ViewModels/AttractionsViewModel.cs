/*
 * Loads the attraction list from the local SQLite database, translated into a requested language,
 * and turns it into slide controls in a StackLayout. Load must finish before either AddItems
 * overload runs, because Items starts null. Each AddItems call fills only an empty layout and
 * queues every control onto the main thread. Each control gets a command that opens a dialog on
 * the view model's Page with the attraction's name and description.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Models.Database;
using Xamarin.Forms;
using GARDEVIK.Views.Tablet.Controls;

namespace GARDEVIK.ViewModels
{
    public class AttractionsViewModel : AbstractViewModel
    {
        public AttractionsViewModel()
        {
        }

        private List<AttractionViewModel> items;
        public List<AttractionViewModel> Items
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

        /// <summary>
        /// This starts true, so the view shows its has-items state until Load finds an empty table.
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
                return "« " + TranslationsHelper.GetString("AttractionsHeaderTitle");
            }
        }

        /// <summary>
        /// Every Attraction row is read, and three translation lookups for price, name and
        /// description are awaited one after another for each row.
        /// </summary>
        public async Task Load(string languageCode)
        {
            var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
            List<AttractionViewModel> itemsModel = new List<AttractionViewModel>();

            var itemsDB = await connection.Table<Attraction>().ToListAsync();
            foreach (var itemDB in itemsDB)
            {
                // The day text and the formatted price are joined as "day / price". For DayNumber
                // 2 the day part is the DayFormat string filled with 2, and the price part is the
                // translated price placed into AttractionsPriceFormat.
                var day = string.Format(TranslationsHelper.GetString("DayFormat"), itemDB.DayNumber);

                var priceFormat = TranslationsHelper.GetString("AttractionsPriceFormat");
                string price = await LanguageHelpers.GetTranslationAsync(connection, itemDB.PriceTranslationId, languageCode);
                price = string.Format(priceFormat, price);

                var subtitle = string.Format("{0} / {1}", day, price);

                var item = new AttractionViewModel
                {
                    Name = await LanguageHelpers.GetTranslationAsync(connection, itemDB.NameTranslationId, languageCode),
                    Subtitle = subtitle,
                    Description = await LanguageHelpers.GetTranslationAsync(connection, itemDB.DescriptionTranslationId, languageCode),
					PhotoUrl = PlaceholderHelpers.OrPlaceholder(itemDB.ImageName)
                };
                itemsModel.Add(item);
            }

            Items = itemsModel;
            // An empty table yields an empty list and HasItems false, not a null Items.
            HasItems = Items.Count > 0;
        }

        public void AddItems(StackLayout layout)
        {
            if (layout.Children.Count == 0)
            {
                foreach (var item in Items)
                {
                    // Each foreach iteration has its own item variable, so every queued lambda and
                    // command binds to its own attraction.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        item.Page = Page;
                        item.CmdActionMore = new Command(async () => 
                        {
                            await DialogHelpers.ShowWithOK(item.Name, item.Description, Page);
                        });


                        var control = new SlidesControlNoCmd();
                        control.BindingContext = item;
                        // Width is recomputed for every control here, while the other overload
                        // computes it once before the loop.
                        control.WidthRequest = GetSlideItemSize();
                        layout.Children.Add(control);
                    });
                }
            }
        }

        public void AddItems(StackLayout layoutSlides, INavigation navigation)
        {

            if (layoutSlides.Children.Count == 0)
            {
                double itemWidth = GetSlideItemSize();

                foreach(var item in Items)
                {
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            // The main action text is emptied only for slides built through this
                            // overload.
                            item.TxtActionMain = string.Empty;
                            item.Page = Page;
                            item.CmdActionMore = new Command(async () => 
                            {
                                await DialogHelpers.ShowWithOK(item.Name, item.Description, Page);
                            });

                            var control = new SlidesControlNoCmd();
                            control.BindingContext = item;
                            control.WidthRequest = itemWidth;
                            layoutSlides.Children.Add(control);
                        });
                }
            }
        }
    }
}
