/*
 * Holds app-wide bindable state (screen size, row and tile heights, language, last scanned code,
 * scan-cancel and navigation flags) and picks the first page. Each setter returns early on an
 * equal value and raises a property change otherwise, so bound views refresh only on a real
 * change.
 */
namespace GARDEVIK
{
	using System;
	using Models;
	using GARDEVIK.Views.Interfaces;

	/// <summary>
	/// Application.
	/// </summary>
	public partial class App : Xamarin.Forms.Application
	{
		private double width;
		private double height;
		private double rowHeight;
		private double tabletCategoryTileHeight;
		private string scannedCode;
		private bool isQrScanningCancelled;
		/// <summary>
		/// Starts at the configured default, so readers get a value before any assignment.
		/// </summary>
		private string languageCode = Configuration.DEFAULT_LANGUAGE;
		private bool isReadyForNavigation = true;

		public string LanguageCode
		{
			get { return languageCode; }
			set
			{
				// Ordinal comparison is case-sensitive: changing "en" to "EN" counts as a change
				// and notifies.
				if (string.Equals(languageCode, value, StringComparison.Ordinal))
				{
					return;
				}

				languageCode = value;
				OnPropertyChanged();
			}
		}

		public double Width
		{
			get { return width; }
			set 
			{ 
				// object.Equals boxes to double.Equals, which treats NaN as equal to NaN, so
				// assigning NaN twice notifies once.
				if (object.Equals(width, value))
				{
					return;
				}
				width = value;
				OnPropertyChanged();
			}
		}

		public double Height
		{
			get { return height; }
			set 
			{ 
				if (object.Equals(height, value))
				{
					return;
				}
				height = value;
				OnPropertyChanged();
			}
		}

		public double RowHeight
		{
			get { return rowHeight; }
			set 
			{ 
				if (object.Equals(rowHeight, value))
				{
					return;
				}
				rowHeight = value;
				OnPropertyChanged();
			}
		}

		public double TabletCategoryTileHeight
		{
			get { return tabletCategoryTileHeight; }
			set 
			{ 
				if (object.Equals(tabletCategoryTileHeight, value))
				{
					return;
				}
				tabletCategoryTileHeight = value;
				OnPropertyChanged();
			}
		}

		public string ScannedCode
		{
			get { return this.scannedCode; }
			set 
			{ 
				// Two nulls compare equal, so clearing an already-null code raises nothing.
				if (String.Equals(scannedCode, value, StringComparison.Ordinal))
				{
					return;
				}
				this.scannedCode = value;
				OnPropertyChanged();
			}
		}

		public bool IsQRScanningCancelled
		{
			get { return this.isQrScanningCancelled; }
			set 
			{ 
				if (object.Equals(this.isQrScanningCancelled, value))
				{
					return;
				}
				this.isQrScanningCancelled = value;
				OnPropertyChanged();
			}
		}

		public bool IsReadyForNavigation
		{
			get { return isReadyForNavigation; }
			set 
			{ 
				if (object.Equals(isReadyForNavigation, value))
				{
					return;
				}
				isReadyForNavigation = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GARDEVIK.App"/> class.
		/// </summary>
		public App()
		{
			// Loads the markup first, so its resources exist before the first page is built.
			this.InitializeComponent();

			this.MainPage = InitializationPageFactory.Create();
		}

		protected override void OnStart()
		{
		}

		protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}
	}
}
