/*
 * Loads one note and its sections from the local SQLite database in a chosen language, exposes
 * them as bindable properties, and turns the sections into slide controls inside a StackLayout.
 * The expected order is: set NoteId and Page, await Load so that Title, Items and HasItems are
 * filled, then call one of the AddItems overloads. HeaderTitle and ImgSource are computed and have
 * no setters, so the Title and IconUrl setters raise their notifications as well. All other
 * setters skip notification when the value is unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using GARDEVIK.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using GARDEVIK.Views;
using Xamarin.Forms;
using GARDEVIK.Views.Tablet.Controls;
using System.Windows.Input;
using GARDEVIK.Models.Extensions;

namespace GARDEVIK.ViewModels
{
    public class NoteViewModel : AbstractViewModel
    {
        private int id;
        private string title;
        private string content;
        private string iconUrl;
        private ICommand cmdNoteTapped;
        /// <summary>
        /// Starts true, so a view bound to HasItems treats the note as having sections until Load
        /// has counted them.
        /// </summary>
        private bool hasItems = true;
        /// <summary>
        /// Key of the note row that Load queries. It is kept apart from Id, and Load reads only
        /// this one.
        /// </summary>
        private int noteId;
        private List<NoteSectionViewModel> items;

        public int Id
        {
            get
            {
                return id;
            }

            set
            {
                if (Object.Equals(id, value))
                    return;
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                if (String.Equals(title, value, StringComparison.Ordinal))
                    return;
                title = value;
                // HeaderTitle is built from Title, so it must be announced here for its bindings
                // to refresh.
                OnPropertyChanged("HeaderTitle");
                OnPropertyChanged("Title");
            }
        }

        public string Content
        {
            get
            {
                return content;
            }

            set
            {
                if (String.Equals(content, value, StringComparison.Ordinal))
                    return;
                content = value;
                OnPropertyChanged("Content");
            }
        }

        public string IconUrl
        {
            get
            {
                return iconUrl;
            }

            set
            {
                if (String.Equals(iconUrl, value, StringComparison.Ordinal))
                    return;
                iconUrl = value;
                // ImgSource is derived from IconUrl and has no setter of its own to raise this.
                OnPropertyChanged("ImgSource");
                OnPropertyChanged("IconUrl");
            }
        }

        public ICommand CmdNoteTapped
        {
            get
            {
                return cmdNoteTapped;
            }

            set
            {
                if (cmdNoteTapped == value)
                    return;

                cmdNoteTapped = value;
                OnPropertyChanged("CmdNoteTapped");
            }
        }

        public ImageSource ImgSource
        {
            get
            {
                return IconUrl.GetSource(false);
            }
        }

        public int NoteId
        {
            get
            {
                return noteId;
            }

            set
            {
                if (Object.Equals(noteId, value))
                    return;
                noteId = value;
                OnPropertyChanged("NoteId");
            }
        }

        public List<NoteSectionViewModel> Items
        {
            get
            {
                return items;
            }

            set
            {
                // Compared by reference: changing the contents of the same list instance raises no
                // notification, so a new list must be assigned.
                if (items == value)
                    return;

                items = value;
                OnPropertyChanged("Items");
            }
        }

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
                OnPropertyChanged("HasItems");
            }
        }

        public string HeaderTitle
        {
            get
            {
                // For a Title of "Harbour" this yields "« Harbour". A null Title yields just "« "
                // because string concatenation treats null as empty.
                return "« " + Title;
            }
        }

        public async Task Load(string languageCode)
        {
            var connection = new SQLite.SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);
            var note = await connection.Table<GARDEVIK.Models.Database.Note>().Where(n => n.Id == NoteId).FirstOrDefaultAsync();
            // Assumes a Note row with NoteId exists, and resolves its NameTranslationId to text in
            // languageCode.
            Title = await LanguageHelpers.GetTranslationAsync(connection, note.NameTranslationId, languageCode);

            var itemsModel = new List<NoteSectionViewModel>();
            var itemsDB = await connection.Table<GARDEVIK.Models.Database.NoteSection>().Where(s => s.NoteId == NoteId).ToListAsync();
            // Sections are translated one at a time, awaiting each lookup, and kept in the order
            // the query returns them.
            foreach (var itemDB in itemsDB)
            {
                var item = new NoteSectionViewModel()
                {
                    Name = await LanguageHelpers.GetTranslationAsync(connection, itemDB.NameTranslationId, languageCode),
                    Description = await LanguageHelpers.GetTranslationAsync(connection, itemDB.TextTranslationId, languageCode),
                    PhotoUrl = itemDB.ImageName.OrPlaceholder()
                };
                itemsModel.Add(item);
            }
            // The finished list is assigned in one step, so bindings see the complete set once
            // rather than a growing list.
            Items = itemsModel;

            // Computed after Items is replaced. An empty query result sets HasItems to false.
            HasItems = Items.Count > 0;
        }

        public void AddItems(StackLayout layout)
        {
            // Adding only to an empty layout keeps repeated calls from duplicating slides. Load
            // must have run first, since Items is enumerated here.
            if (layout.Children.Count == 0)
            {
                // Each section is queued separately onto the main thread, where layout children
                // are changed. The foreach variable is fresh on each iteration, so every queued
                // action binds its own item.
                foreach (var item in Items)
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            item.Page = this.Page;
                            // The more-action opens an OK dialog on this view model's Page showing
                            // the section's name and description.
                            item.CmdActionMore = new Command(async () =>
                                {
                                    await DialogHelpers.ShowWithOK(item.Name, item.Description, this.Page);
                                });
                            layout.Children.Add(new SlidesControlNoCmd()
                                {
                                    BindingContext = item,
                                    WidthRequest = GetSlideItemSize()
                                });
                        }
                    );
            }
        }

        public void AddItems(StackLayout layoutSlides, INavigation navigation)
        {
            if (layoutSlides.Children.Count == 0)
            {
                // Width is computed once before queuing, unlike the other overload, which calls
                // GetSlideItemSize inside each queued action.
                var itemWidth = GetSlideItemSize();
                foreach (var item in Items)
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            // Main-action text is set to empty here, which the other overload
                            // leaves untouched.
                            item.TxtActionMain = string.Empty;
                            item.Page = this.Page;
                            item.CmdActionMore = new Command(async () =>
                                {
                                    await DialogHelpers.ShowWithOK(item.Name, item.Description, this.Page);
                                });
                            layoutSlides.Children.Add(new SlidesControlNoCmd()
                                {
                                    BindingContext = item,
                                    WidthRequest = itemWidth
                                });
                        }
                    );
            }
        }
    }
}
