/*
 * A bindable dashboard tile that exposes what the tile shows (image, title, notification count)
 * and what tapping it does. A non-null Key takes precedence: image, title and command are then
 * picked from built-in key tables, and only when Key is null do IconUrl, Name and Action apply.
 * Per-user-type sizes and orders are read from JSON through the snake_case names on their
 * properties. Size, ImgSource and Title are computed on every read, and some branches open a local
 * SQLite connection and wait on a count of Tour rows, so their result follows database state at
 * read time. Setters raise notifications for the computed properties that depend on them so
 * bindings refresh.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Input;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces;
using GARDEVIK.Views.Phone;
using GARDEVIK.Views.Tablet;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// Every setter compares against the current value and returns early, so PropertyChanged fires
    /// only when a value actually changes.
    /// </summary>
    public class TileViewModel : ITileableViewModel, INotifyPropertyChanged
    {
        #region Private

        private ImageSource _source;
        private string _key;
        private string _name;
        private string _iconUrl;
        private int _count;
        private string _guid;
        private Page _page;
        private Action _action;
        private bool _isFullWidth;
        /// <summary>
        /// Newtonsoft leaves these initial values in place when the JSON omits a field, so an
        /// unspecified tile is small on both layouts, and its order is 0.
        /// </summary>
        private TileSize _phoneSizeGuests = TileSize.PhoneSmall;
        private TileSize _phoneSizeAnonymous = TileSize.PhoneSmall;
        private TileSize _tabletSizeGuests = TileSize.TabletSmall;
        private TileSize _tabletSizeAnonymous = TileSize.TabletSmall;
        private int _phoneOrderGuests;
        private int _phoneOrderAnonymous;
        private int _tabletOrderGuests;
        private int _tabletOrderAnonymous;

        #endregion

        private ImageSource Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (_source == value)
                {
                    return;
                }
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        public TileViewModel()
        {
        }

        /// <summary>
        /// Picks one of four size properties by device idiom and by whether any Tour row exists.
        /// For example, a tablet with one saved tour gets TabletSizeGuests, and a phone with zero
        /// tours gets PhoneSizeAnonymous.
        /// </summary>
        public TileSize Size
        {
            get
            {
                // A new connection is opened on each read, and .Result waits synchronously for the
                // count. A tour added or removed later is picked up only when Size is read again,
                // because only the four size setters raise "Size".
                var hasTour = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true).Table<Tour>().CountAsync().Result > 0;

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    return hasTour ? this.PhoneSizeGuests : this.PhoneSizeAnonymous;
                }

                return hasTour ? this.TabletSizeGuests : this.TabletSizeAnonymous;
            }
        }

        //a string that uniquely identifies the fixed tiles. Use in Database to identify the tile.
        //This value will be determined uniquely for the Tiles loaded from the Database.
        public string Key
        {
            get
            {
                return _key;
            }
            // Command, ImgSource and Title all branch on Key first, so each of them is re-raised
            // here.
            set
            {
                if (string.Equals(_key, value, StringComparison.Ordinal))
                {
                    return;
                }
                _key = value;
                OnPropertyChanged("Command");
                OnPropertyChanged("ImgSource");
                OnPropertyChanged("Title");
                OnPropertyChanged(nameof(this.Key));
            }
        }

        //a user defined name for the Tile
        public string Name
        {
            get
            {
                return _name;
            }
            // Title falls back to Name only when Key is null, but it is raised regardless.
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name = value;
                OnPropertyChanged("Title");
                OnPropertyChanged(nameof(this.Name));
            }
        }

        // a non-embedded icon url to display on the tile. Ignored if Key is set.
        public string IconUrl
        {
            get
            {
                return _iconUrl;
            }
            // Only ImgSource depends on IconUrl, and only when Key is null.
            set
            {
                if (string.Equals(_iconUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _iconUrl = value;
                OnPropertyChanged("ImgSource");
                OnPropertyChanged(nameof(this.IconUrl));
            }
        }

        // indicates the number of notifications
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                if (object.Equals(_count, value))
                {
                    return;
                }
                _count = value;
                OnPropertyChanged(nameof(this.Count));
            }
        }

        // a guid string value that distinguishes between different Key = ‘catalog’ tiles.
        public string GUID
        {
            get
            {
                return _guid;
            }
            set
            {
                if (string.Equals(_guid, value, StringComparison.Ordinal))
                {
                    return;
                }
                // No dependent notification is needed, because Command reads GUID inside its
                // lambda at tap time, not when the command is built.
                _guid = value;
                OnPropertyChanged(nameof(this.GUID));
            }
        }

        /// <summary>
        /// The navigation origin that Command passes to NavigationHelpers.PushAsync. Like GUID, it
        /// is read when the command runs.
        /// </summary>
        public Page Page
        {
            get
            {
                return _page;
            }
            set
            {
                if (_page == value)
                {
                    return;
                }
                _page = value;
                OnPropertyChanged(nameof(this.Page));
            }
        }

        /// <summary>
        /// Consulted by Command only when Key is null. Its setter re-raises "Command" so a bound
        /// control picks up the new delegate.
        /// </summary>
        public Action Action
        {
            get
            {
                return _action;
            }
            set
            {
                if (_action == value)
                {
                    return;
                }
                _action = value;
                OnPropertyChanged("Command");
                OnPropertyChanged(nameof(this.Action));
            }
        }

        /// <summary>
        /// A plain layout flag, independent of Size and of the size properties.
        /// </summary>
        public bool IsFullWidth
        {
            get
            {
                return _isFullWidth;
            }
            set
            {
                if (object.Equals(_isFullWidth, value))
                {
                    return;
                }
                _isFullWidth = value;
                OnPropertyChanged(nameof(this.IsFullWidth));
            }
        }

        // determines tile size for guest users on phone layout
        [JsonProperty("phone_size_guests")]
        public TileSize PhoneSizeGuests
        {
            get
            {
                return _phoneSizeGuests;
            }
            set
            {
                if (object.Equals(_phoneSizeGuests, value))
                {
                    return;
                }
                _phoneSizeGuests = value;
                // Raised because Size returns one of the four size properties. The other three
                // size setters do the same.
                OnPropertyChanged("Size");
                OnPropertyChanged(nameof(this.PhoneSizeGuests));
            }
        }

        // determines tile size for anonymous users on phone layout
        [JsonProperty("phone_size_anonymous")]
        public TileSize PhoneSizeAnonymous
        {
            get
            {
                return _phoneSizeAnonymous;
            }
            set
            {
                if (object.Equals(_phoneSizeAnonymous, value))
                {
                    return;
                }
                _phoneSizeAnonymous = value;
                OnPropertyChanged("Size");
                OnPropertyChanged(nameof(this.PhoneSizeAnonymous));
            }
        }

        // determines tile size for guest users on tablet layout
        [JsonProperty("tablet_size_guests")]
        public TileSize TabletSizeGuests
        {
            get
            {
                return _tabletSizeGuests;
            }
            set
            {
                if (object.Equals(_tabletSizeGuests, value))
                {
                    return;
                }
                _tabletSizeGuests = value;
                OnPropertyChanged("Size");
                OnPropertyChanged(nameof(this.TabletSizeGuests));
            }
        }

        // determines tile size for anonymous users on tablet layout
        [JsonProperty("tablet_size_anonymous")]
        public TileSize TabletSizeAnonymous
        {
            get
            {
                return _tabletSizeAnonymous;
            }
            set
            {
                if (object.Equals(_tabletSizeAnonymous, value))
                {
                    return;
                }
                _tabletSizeAnonymous = value;
                OnPropertyChanged("Size");
                OnPropertyChanged(nameof(this.TabletSizeAnonymous));
            }
        }

        //determines tile position for guest users on phone layout
        [JsonProperty("phone_order_guests")]
        public int PhoneOrderGuests
        {
            get
            {
                return _phoneOrderGuests;
            }
            set
            {
                if (object.Equals(_phoneOrderGuests, value))
                {
                    return;
                }
                _phoneOrderGuests = value;
                // The order properties raise no derived notification; nothing in this class reads
                // them.
                OnPropertyChanged(nameof(this.PhoneOrderGuests));
            }
        }

        // determines tile position for anonymous users on phone layout
        [JsonProperty("phone_order_anonymous")]
        public int PhoneOrderAnonymous
        {
            get
            {
                return _phoneOrderAnonymous;
            }
            set
            {
                if (object.Equals(_phoneOrderAnonymous, value))
                {
                    return;
                }
                _phoneOrderAnonymous = value;
                OnPropertyChanged(nameof(this.PhoneOrderAnonymous));
            }
        }

        // determines tile position for guest users on tablet layout
        [JsonProperty("tablet_order_guests")]
        public int TabletOrderGuests
        {
            get
            {
                return _tabletOrderGuests;
            }
            set
            {
                if (object.Equals(_tabletOrderGuests, value))
                {
                    return;
                }
                _tabletOrderGuests = value;
                OnPropertyChanged(nameof(this.TabletOrderGuests));
            }
        }

        // determines tile position for anonymous users on tablet layout
        [JsonProperty("tablet_order_anonymous")]
        public int TabletOrderAnonymous
        {
            get
            {
                return _tabletOrderAnonymous;
            }
            set
            {
                if (object.Equals(_tabletOrderAnonymous, value))
                {
                    return;
                }
                _tabletOrderAnonymous = value;
                OnPropertyChanged(nameof(this.TabletOrderAnonymous));
            }
        }

        /// <summary>
        /// A new Command is built on each read. A non-null Key wins over Action, and a tile with
        /// neither gets a no-op command, so a binding never receives null.
        /// </summary>
        public ICommand Command
        {
            get
            {
                if (this.Key != null)
                {
                    return new Command(async () =>
                    {
                        // GUID is passed along with Key so that several "catalog" tiles can open
                        // different pages.
                        Page page = NavigationHelpers.CreatePage(this.Key, this.GUID);

                        // A ScanCodePage result is replaced with a newly constructed instance of
                        // the same device-specific type, so the instance returned by CreatePage is
                        // never the one pushed.
                        if (page is GARDEVIK.Views.Phone.ScanCodePage)
                        {
                            page = new GARDEVIK.Views.Phone.ScanCodePage();
                        }
                        else if (page is GARDEVIK.Views.Tablet.ScanCodePage)
                        {
                            page = new GARDEVIK.Views.Tablet.ScanCodePage();
                        }

                        // The page is created before this check, so on a disabled navigation it is
                        // simply dropped and nothing is pushed.
                        if (!NavigationHelpers.IsEnabled())
                        {
                            return;
                        }

                        // Disabling before the await means a second tap during the push returns at
                        // the check above instead of pushing again. This command never re-enables
                        // navigation itself.
                        NavigationHelpers.Disable();
                        // Detaches the page from any parent it already has before it is pushed
                        // from this.Page.
                        page.Parent = null;
                        await NavigationHelpers.PushAsync(this.Page, page);
                    });
                }

                // Reached only when Key is null, so a keyed tile's Action is never invoked.
                if (this.Action != null)
                {
                    return new Command(() =>
                    {
                        this.Action.Invoke();
                    });
                }

                return new Command(() =>
                {
                });
            }
        }

        /// <summary>
        /// Resolution order matches Title: the Key table first, then IconUrl, then null when
        /// neither is set.
        /// </summary>
        public ImageSource ImgSource
        {
            get
            {
                var path = string.Empty;
                var isNewTourButton = false;

                if (Key != null)
                {
                    switch (Key)
                    {
                        // On a phone the icon is always baggage. On a tablet it is baggage only
                        // when a tour exists, and otherwise it is the logo with isNewTourButton
                        // set. That makes this the only path that passes true to GetSource.
                        case "use-as-guest":
                            var hasTour = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true).Table<Tour>().CountAsync().Result > 0;
                            if (Device.Idiom == TargetIdiom.Phone || hasTour)
                            {
                                path = "baggage.png";
                            }
                            else
                            {
                                path = "Assets/LogoTile.png";
                                isNewTourButton = true;
                            }
                            break;
                        // Several keys share images: catalog and maps use book-opened, and notes
                        // and attractions use book-closed.
                        case "catalog":
                            path = "book-opened.png";
                            break;
                        case "program":
                            path = "calendar.png";
                            break;
                        case "maps":
                            path = "book-opened.png";
                            break;
                        case "notes":
                            path = "book-closed.png";
                            break;
                        case "attractions":
                            path = "book-closed.png";
                            break;
                        case "alarm-numbers":
                            path = "alert.png";
                            break;
                        case "messages":
                            path = "envelope.png";
                            break;
                        case "contact":
                            path = "mobile-phone.png";
                            break;
                        case "settings":
                            path = "tool.png";
                            break;
                        case "about":
                            path = "list.png";
                            break;
                        // Unknown keys get the same alert image as "alarm-numbers" instead of
                        // falling through to IconUrl.
                        default:
                            path = "alert.png";
                            break;
                    }

                    return LocalImageExtension.GetSource(path, isNewTourButton);
                }

                // isNewTourButton is still false here, since it is only set inside the Key branch.
                if (this.IconUrl != null)
                {
                    return LocalImageExtension.GetSource(this.IconUrl, isNewTourButton);
                }

                return null;
            }
        }

        /// <summary>
        /// Keyed tiles get a translated title and custom tiles get Name. With neither set, the
        /// title is an empty string rather than null.
        /// </summary>
        public string Title
        {
            get
            {
                var languageKey = string.Empty;

                if (Key != null)
                {
                    switch (Key)
                    {
                        case "use-as-guest":
                            // This is the same tour check as in ImgSource. On a tablet without
                            // tours, the logo image pairs with DashboardLogInTitle, and once a
                            // tour exists, the baggage image pairs with DashboardNewTourTitle.
                            var hasTour = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true).Table<Tour>().CountAsync().Result > 0;
                            languageKey = hasTour ? "DashboardNewTourTitle" : "DashboardLogInTitle";
                            break;
                        case "catalog":
                            languageKey = "DashboardCatalogTitle";
                            break;
                        case "program":
                            languageKey = "DashboardProgramTitle";
                            break;
                        case "maps":
                            languageKey = "DashboardMapsTitle";
                            break;
                        case "notes":
                            languageKey = "DashboardNotesTitle";
                            break;
                        case "attractions":
                            languageKey = "DashboardAttractionsTitle";
                            break;
                        case "alarm-numbers":
                            languageKey = "DashboardAlarmNumbersTitle";
                            break;
                        case "messages":
                            languageKey = "DashboardMessagesTitle";
                            break;
                        case "contact":
                            languageKey = "DashboardContactTitle";
                            break;
                        case "settings":
                            languageKey = "DashboardSettingsTitle";
                            break;
                        case "about":
                            languageKey = "DashboardAboutTitle";
                            break;
                        default:
                            // A Key outside the table still takes this branch and passes an empty
                            // key to TranslationsHelper; it does not fall back to Name.
                            languageKey = string.Empty;
                            break;
                    }

                    return TranslationsHelper.GetString(languageKey);
                }

                // Used only when Key is null, because the keyed branch always returns above.
                if (this.Name != null)
                {
                    return this.Name;
                }

                return string.Empty;
            }
        }

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Applying NonSerialized to the event's backing field keeps subscribers out of serialized
        /// state.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Names passed here, such as "Title" or "Command", are plain strings in several setters,
        /// so renaming a property requires updating those literals to keep bindings refreshing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
