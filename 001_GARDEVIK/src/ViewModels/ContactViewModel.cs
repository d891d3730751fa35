/*
 * Holds a tour operator's contact details for a contact page and turns them into tappable action
 * tiles. Load reads the first TourOperator row from the local SQLite database and fills the
 * bindable properties, resolving the name, address parts and registration text for the given
 * language code. PrepareTiles and AddItems both rebuild the tile list from the current property
 * values through ConfigureTiles. They then lay the tiles out in a Grid through TileManager, or in
 * a StackLayout as fixed-size tablet controls. Each tile's action calls one of the small wrappers
 * at the end of the class, which read the backing fields directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
	public class ContactViewModel : AbstractViewModel
	{
		string name;
		string address;
		string information;
		string phoneNumber;
		string websiteAddress;
		string emailAddress;
		string facebookProfile;
		string twitterProfile;
		string instagramProfile;
		string tripAdvisorProfile;

		float latitude;
		float longitude;

		public string Name
		{
			get { return name; }
			set 
			{
				// string.Equals is true when both sides are null, so assigning null over null
				// raises no change notification.
				if (string.Equals(name, value))
					return;

				name = value;
				this.OnPropertyChanged("Name"); 
			}
		}
		public string Address
		{
			get { return address; }
			set 
			{
				if (string.Equals(address, value))
					return;

				address = value;
				this.OnPropertyChanged("Address"); 
			}
		}
		public string Information
		{
			get { return information; }
			set 
			{
				if (string.Equals(information, value))
					return;

				information = value;
				this.OnPropertyChanged("Information"); 
			}
		}
		public string PhoneNumber
		{
			get { return phoneNumber; }
			set 
			{
				if (string.Equals(phoneNumber, value))
					return;

				phoneNumber = value;
				this.OnPropertyChanged("PhoneNumber"); 
			}
		}
		public string WebsiteAddress
		{
			get { return websiteAddress; }
			set 
			{
				if (string.Equals(websiteAddress, value))
					return;

				websiteAddress = value;
				this.OnPropertyChanged("WebsiteAddress"); 
			}
		}
		public string EmailAddress
		{
			get { return emailAddress; }
			set 
			{
				if (string.Equals(emailAddress, value))
					return;

				emailAddress = value;
				this.OnPropertyChanged("EmailAddress"); 
			}
		}
		public string FacebookProfile
		{
			get { return facebookProfile; }
			set 
			{
				if (string.Equals(facebookProfile, value))
					return;

				facebookProfile = value;
				this.OnPropertyChanged("FacebookProfile"); 
			}
		}
		public string TwitterProfile
		{
			get { return twitterProfile; }
			set 
			{
				if (string.Equals(twitterProfile, value))
					return;

				twitterProfile = value;
				this.OnPropertyChanged("TwitterProfile"); 
			}
		}
		public string InstagramProfile
		{
			get { return instagramProfile; }
			set 
			{
				if (string.Equals(instagramProfile, value))
					return;

				instagramProfile = value;
				this.OnPropertyChanged("InstagramProfile"); 
			}
		}
		public string TripAdvisorProfile
		{
			get { return tripAdvisorProfile; }
			set 
			{
				if (string.Equals(tripAdvisorProfile, value))
					return;

				tripAdvisorProfile = value;
				this.OnPropertyChanged("TripAdvisorProfile"); 
			}
		}

		public float Latitude
		{
			get { return latitude; }
			set
			{
				// Equals boxes both floats and compares them with float.Equals, so assigning NaN
				// over NaN also counts as no change.
				if (Equals(latitude, value))
					return;

				latitude = value;
				this.OnPropertyChanged("Latitude");
			}
		}
		public float Longitude
		{
			get { return longitude; }
			set
			{
				if (Equals(longitude, value))
					return;

				longitude = value;
				this.OnPropertyChanged("Longitude");
			}
		}

		/// <summary>
		/// The setter compares references, so adding to or changing the existing list raises
		/// nothing; only assigning a new list notifies bindings.
		/// </summary>
		List<TileViewModel> tiles;
		public List<TileViewModel> Tiles
		{
			get { return tiles; }
			set
			{
				if (tiles == value)
					return;

				tiles = value;
				this.OnPropertyChanged("Tiles");
			}
		}

		/// <summary>
		/// Computed on every read and never announced through OnPropertyChanged, so a language
		/// change shows only when the binding is re-read.
		/// </summary>
		public string HeaderTitle
		{
			get { return "« " + TranslationsHelper.GetString("ContactHeaderTitle"); }
		}
		public bool Initialized;

		public async Task Load(string languageCode)
		{
			var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);

			// Only the first TourOperator row is used; any further rows are ignored.
			var operatorDB = await connection.Table<TourOperator>().FirstOrDefaultAsync();

			var street = await LanguageHelpers.GetTranslationAsync(connection, operatorDB.StreetTranslationId, languageCode);
			// The postal code and the translated city share one line, for example "1234" and
			// "Town" give "1234 Town".
			var addressSecond = operatorDB.PostalCode + " " + await LanguageHelpers.GetTranslationAsync(connection, operatorDB.CityTranslationId, languageCode);
			var country = await LanguageHelpers.GetTranslationAsync(connection, operatorDB.CountryTranslationId, languageCode);
			// Builds three lines: street, then postal code and city, then country, joined with the
			// platform newline.
			var address = street + System.Environment.NewLine + addressSecond + System.Environment.NewLine + country;
			Name = await LanguageHelpers.GetTranslationAsync(connection, operatorDB.NameTranslationId, languageCode);
			Address = address;

			Information = await LanguageHelpers.GetTranslationAsync(connection, operatorDB.RegistrationTranslationId, languageCode);
			PhoneNumber = operatorDB.PhoneNumber;
			WebsiteAddress = operatorDB.WebsiteAddress;
			EmailAddress = operatorDB.EmailAddress;
		}

		/// <summary>
		/// Builds a new tile list in the fixed order call, email, website, Twitter, Facebook,
		/// Instagram, navigate. Each tile is added only when its value is set, so properties must
		/// be filled before this runs.
		/// </summary>
		void ConfigureTiles()
		{
			var tiles = new List<TileViewModel>();

			//add tiles
			var callTile = new TileViewModel
			{
				IconUrl = "mobile-phone.png",
				Name = TranslationsHelper.GetString("ContactTileCallTitle"),
				Action = () =>
				{
					Call();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(PhoneNumber))
				tiles.Add(callTile);

			var emailTile = new TileViewModel
			{
				IconUrl = "envelope.png",
				Name = TranslationsHelper.GetString("ContactTileEmailTitle"),
				Action = async () =>
				{
					await SendEmail();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(EmailAddress))
				tiles.Add(emailTile);

			var websiteTile = new TileViewModel
			{
				IconUrl = "web.png",
				Name = TranslationsHelper.GetString("ContactTileWebsiteTitle"),
				Action = () =>
				{
					OpenWebsite();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(WebsiteAddress))
				tiles.Add(websiteTile);

			var twitterTile = new TileViewModel
			{
				IconUrl = "social-twitter.png",
				Name = "Twitter",
				Action = () =>
				{
					OpenTwitter();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(TwitterProfile))
				tiles.Add(twitterTile);

			var facebookTile = new TileViewModel
			{
				IconUrl = "social-facebook.png",
				Name = "Facebook",
				Action = () =>
				{
					OpenFacebook();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(FacebookProfile))
				tiles.Add(facebookTile);

			var instagramTile = new TileViewModel
			{
				IconUrl = "social-instagram.png",
				Name = "Instagram",
				Action = () =>
				{
					OpenInstagram();
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			if (!string.IsNullOrWhiteSpace(InstagramProfile))
				tiles.Add(instagramTile);

			var navigateTile = new TileViewModel
			{
				IconUrl = "map.png",
				Name = TranslationsHelper.GetString("ContactTileNavigateTitle"),
				Action = () =>
				{
					MapHelpers.Navigate(Latitude, Longitude, Name);
				},
				PhoneSizeGuests = TileSize.PhoneBig,
				PhoneSizeAnonymous = TileSize.PhoneBig
			};
			// The map tile is shown when either coordinate is non-zero; for example latitude 0 and
			// longitude 10.5 still adds it, and only exactly 0,0 hides it.
			if (!Equals(Latitude, 0f) || !Equals(Longitude, 0f))
				tiles.Add(navigateTile);

			// With an odd count the last tile is made long so it fills a whole row; for example
			// five big tiles fill two rows of two, and the fifth spans the third row.
			if (tiles.Count % 2 == 1)
			{
				tiles[tiles.Count -1 ].PhoneSizeGuests = TileSize.PhoneLong;
				tiles[tiles.Count - 1].PhoneSizeAnonymous = TileSize.PhoneLong;
			}

			// Assigning a new list always raises the Tiles change, since the reference differs
			// from the previous one.
			Tiles = tiles;
		}

		public void PrepareTiles(Grid grid, Page page)
		{
			// Tiles are rebuilt first so the grid reflects the current property values.
			ConfigureTiles();

			//Clear rows
			grid.RowDefinitions.Clear();

			//Place out the tiles in the rows
			var manager = new TileManager(grid, Page);
			manager.Configure(Tiles);
		}

		public void AddItems(StackLayout layout, ContentPage page)
		{
			ConfigureTiles();

			// Clearing first keeps repeated calls from stacking duplicate tile controls.
			layout.Children.Clear();
			var firstTime = true;
			foreach (var tileModel in Tiles)
			{
				var tileControl = new Views.Tablet.Controls.TileControl
				{
					BindingContext = tileModel,
					WidthRequest = 250,
					HeightRequest = 250,
					Margin = new Thickness(firstTime ? 20 : 0, 0, 20, 0)
				};
				// Only the first control gets a left margin of 20; every control has a right
				// margin of 20, so three tiles sit at 20-tile-20-tile-20-tile-20.
				firstTime = false;

				layout.Children.Add(tileControl);
			}
		}

		public void Call()
		{
			// Passes the phone number together with the operator name.
			CallHelpers.Call(PhoneNumber, name);
		}
		public async Task SendEmail()
		{
			await EmailHelpers.Send(string.Empty, string.Empty, emailAddress, name);
		}
		public void OpenWebsite()
		{
			WebsiteHelpers.OpenWebsite(websiteAddress);
		}
		public void OpenFacebook()
		{
			SocialMediaHelpers.OpenFacebook(facebookProfile);
		}
		public void OpenTwitter()
		{
			SocialMediaHelpers.OpenTwitter(twitterProfile);
		}
		public void OpenInstagram()
		{
			SocialMediaHelpers.OpenInstagram(instagramProfile);
		}
		public void OpenTripAdvisor()
		{
			SocialMediaHelpers.OpenTripAdvisor(tripAdvisorProfile);
		}
		/// <summary>
		/// Does the same as the navigate tile's action, but reads the backing fields instead of the
		/// properties.
		/// </summary>
		public void Navigate()
		{
			MapHelpers.Navigate(this.latitude, this.longitude, this.name);
		}
	}
}
