/*
 * Builds the catalog: each CatalogItem row becomes a CatalogItemViewModel with its name,
 * minimum-price line and description translated for the requested language, and its image name
 * passed through PlaceholderHelpers.OrPlaceholder. Load must complete before either AddItems
 * overload, because both read Items. Each overload fills an empty StackLayout with one
 * SlidesControlNoCmd per item, queued on the main thread. Each item gets a "more" command that
 * shows its name and description in an OK dialog on Page. CatalogItemViewModel holds the per-item
 * texts with change notification.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SQLite;
using GARDEVIK.Models.Database;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Views.Tablet.Controls;
using Xamarin.Forms;
using GARDEVIK.Views;

namespace GARDEVIK.ViewModels
{
	public class CatalogViewModel : AbstractViewModel
	{
		List<CatalogItemViewModel> items;
		public List<CatalogItemViewModel> Items {
			get { return items; }
			set {
				if (items == value) {
					return;
				}

				items = value;
				OnPropertyChanged ("Items");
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
				return "« " + TranslationsHelper.GetString ("CatalogHeaderTitle");
			}
		}

		public async Task Load(string languageCode)
		{
			var connection = new SQLiteAsyncConnection (Configuration.DATABASE_NAME);
			var itemsModel = new List<CatalogItemViewModel>();
			var itemsDB = await connection.Table<CatalogItem> ().ToListAsync ();

			foreach (var itemDB in itemsDB) {
				// The format string is fetched for each item and the translated minimum price is
				// substituted into it, so a format such as "From {0}" with "100" gives "From 100".
				var priceFormat = TranslationsHelper.GetString ("CatalogMinimumPriceFormat");
				var priceTranslation = await LanguageHelpers.GetTranslationAsync (connection, itemDB.MinimumPriceTranslationId, languageCode);
				var price = string.Format(priceFormat, priceTranslation);

				var itemModel = new CatalogItemViewModel {
					Name = await LanguageHelpers.GetTranslationAsync (connection, itemDB.NameTranslationId, languageCode),
					Subtitle = price,
					Description = await LanguageHelpers.GetTranslationAsync (connection, itemDB.DescriptionTranslationId, languageCode),
					PhotoUrl = PlaceholderHelpers.OrPlaceholder (itemDB.ImageName)
				};

				itemsModel.Add (itemModel);
			}

			Items = itemsModel;
			// Set after Items is assigned, so an empty table turns HasItems false.
			HasItems = Items.Count > 0;
		}

		public void AddItems(StackLayout offers)
		{
			// Only populates an empty layout, so repeated calls do not duplicate the slides.
			if (offers.Children.Count == 0) {
				foreach (var item in Items) {
					// Each item is queued separately; the foreach variable is captured per
					// iteration, so each queued action works on its own item.
					Device.BeginInvokeOnMainThread (() => {
						item.Page = Page;
						// Page is copied to the item first so the dialog has a page to show on.
						item.CmdActionMore = new Command (async () => {
							await DialogHelpers.ShowWithOK(item.Name, item.Description, Page);
						});

						var itemView = new SlidesControlNoCmd () {
							BindingContext = item,
							WidthRequest = GetSlideItemSize()
						};
						offers.Children.Add (itemView);
					});
				}
			}
		}

		public void AddItems(StackLayout layoutSlides, INavigation navigation)
		{
			if (layoutSlides.Children.Count == 0) {
				// The width is computed once before the loop here, while the other overload calls
				// GetSlideItemSize inside each queued action.
				var itemWidth = GetSlideItemSize();

				foreach (var item in Items) {
					Device.BeginInvokeOnMainThread (() => {
						// Clears the main action text before binding; the other overload leaves it
						// as it was.
						item.TxtActionMain = string.Empty;
						item.Page = Page;
						item.CmdActionMore = new Command (async () => {
							await DialogHelpers.ShowWithOK(item.Name, item.Description, Page);
						});

						var itemView = new SlidesControlNoCmd () {
							BindingContext = item,
							WidthRequest = itemWidth
						};
						layoutSlides.Children.Add (itemView);
					});
				}
			}
		}
	}

	/// <summary>
	/// Text for one catalog slide, built by CatalogViewModel.Load.
	/// </summary>
	public class CatalogItemViewModel : AbstractSlidesViewModel
	{
		string name;
		public string Name {
			get { return name; }
			set {
				// The comparison ignores case, so changing only the letter case, for example
				// "lamp" to "Lamp", keeps the old value and raises no notification.
				if (string.Equals (name, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				name = value;
				OnPropertyChanged ("Name");
			}
		}

		string subtitle;
		public string Subtitle {
			get { return subtitle; }
			set {
				if (string.Equals (subtitle, value, StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				subtitle = value;
				OnPropertyChanged ("Subtitle");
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
	}
}
