/*
 * Drives the dashboard: it loads the tile definitions from TileHelper, keeps message and
 * notification counts, and places tiles into a Grid one at a time. The constructor enlarges each
 * tile's tablet sizes and records the highest tablet guest order in MaxIndex. PrepareTiles acts
 * only on an empty grid. It resets the grid and the shared RowColOccupied map through
 * TileHelper.PrepareGrid, keeps only tiles with a non-zero order for the current idiom, sorted by
 * that order, and inserts them from a timer.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
	public class DashboardViewModel : AbstractViewModel
	{
		int notificationsCount;
		int messagesCount;

		bool initialized;
		bool isLoaded;

		/// <summary>
		/// Occupancy map of grid cells, first reset by TileHelper.PrepareGrid and then updated by
		/// each tile insert.
		/// </summary>
		List<List<bool>> rowColOccupied = new List<List<bool>>();

		public int NotificationsCount
		{
			get { return notificationsCount; }
			set
			{
				if (Equals(notificationsCount, value))
					return;

				notificationsCount = value;
				this.OnPropertyChanged("NotificationsCount");
			}
		}
		public int MessagesCount
		{
			get { return messagesCount; }
			set
			{
				if (Equals(messagesCount, value))
					return;

				messagesCount = value;
				this.OnPropertyChanged("MessagesCount");
			}
		}

		public bool Initialized
		{
			get { return initialized; }
			private set
			{
				if (Equals(initialized, value))
					return;

				initialized = value;
				this.OnPropertyChanged("Initialized");
			}
		}
		public bool IsLoaded
		{
			get { return isLoaded; }
			set
			{
				if (Equals(isLoaded, value))
					return;

				isLoaded = value;
				this.OnPropertyChanged("IsLoaded");
			}
		}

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

		public List<List<bool>> RowColOccupied
		{
			get { return rowColOccupied; }
			set
			{
				if (rowColOccupied == value)
					return;

				rowColOccupied = value;
				this.OnPropertyChanged("RowColOccupied");
			}
		}

		int maxIndex;
		public int MaxIndex
		{
			get { return maxIndex; }
			private set
			{
				if (Equals(maxIndex, value))
					return;

				maxIndex = value;
				this.OnPropertyChanged("MaxIndex");
			}
		}
		#region Constructors

		public DashboardViewModel()
		{
			Tiles = TileHelper.GetTiles();

			if (Device.Idiom != TargetIdiom.Phone)
			{
				for (int i = 0; i < Tiles.Count; i++)
				{
					// Each size is raised by 3; running this constructor code again on the same
					// tile objects would raise them again.
					Tiles[i].TabletSizeGuests = Tiles[i].TabletSizeGuests + 3;
					Tiles[i].TabletSizeAnonymous = Tiles[i].TabletSizeAnonymous + 3;

					// MaxIndex starts at 0, so it stays 0 when every tablet order is zero or
					// negative.
					MaxIndex = Tiles[i].TabletOrderGuests > MaxIndex ? Tiles[i].TabletOrderGuests : MaxIndex;
				}
			}
			else
			{
				for (int i = 0; i < Tiles.Count; i++)
				{
					Tiles[i].TabletSizeGuests = Tiles[i].TabletSizeGuests + 3;
					Tiles[i].TabletSizeAnonymous = Tiles[i].TabletSizeAnonymous + 3;

					MaxIndex = Tiles[i].TabletOrderGuests > MaxIndex ? Tiles[i].TabletOrderGuests : MaxIndex;
				}
			}
		}

		#endregion

		#region Methods

		public async Task DownloadMessages()
		{
			MessagesCount = await DownloadAndGetMessages();
		}
		public void UpdateMessagesCount()
		{
			// Does nothing when no tile has the key "messages"; otherwise only the first match
			// gets the count.
			if (Tiles.Any(t => t.Key == "messages"))
				Tiles.FirstOrDefault(x => x.Key == "messages").Count = this.MessagesCount;
		}

		public void PrepareTiles(Grid grid, Page page)
		{
			//Place out the tiles in the rows
			if (Device.Idiom != TargetIdiom.Phone)
			{
				// Runs only on an empty grid, so calling again after tiles were placed does not
				// reorder or duplicate them.
				if (grid.Children.Count == 0)
				{
					TileHelper.PrepareGrid(grid, RowColOccupied);

					Tiles = Tiles.OrderBy(x => x.TabletOrderGuests).ToList();
					// Tiles with order 0 are dropped from Tiles itself, so they are gone for later
					// calls as well.
					Tiles = Tiles.Where(t => t.TabletOrderGuests != 0).OrderBy(x => x.TabletOrderGuests).ToList();

					//add them to the proper coordinates
					Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
					{
						// Every 10 ms one tile is inserted at the index equal to the current child
						// count; this relies on each insert adding exactly one child, and
						// returning false stops the timer.
						if (grid.Children.Count == Tiles.Count)
							return false;

						var tile = Tiles[grid.Children.Count];
						tile.Page = page;

						TileHelper.InsertTileTablet(tile, grid, RowColOccupied);

						return true;
					});
				}
			}
			else
			{
				if (grid.Children.Count == 0)
				{
					TileHelper.PrepareGrid(grid, RowColOccupied);

					Tiles = Tiles.OrderBy(x => x.PhoneOrderGuests).ToList();
					Tiles = Tiles.Where(t => t.PhoneOrderGuests != 0).OrderBy(x => x.PhoneOrderGuests).ToList();

					//add them to the proper coordinates
					Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
					{
						if (grid.Children.Count == Tiles.Count)
							return false;

						var tile = Tiles[grid.Children.Count];
						tile.Page = page;

						TileHelper.InsertTilePhone(tile, grid, RowColOccupied);

						return true;
					});
				}
			}

			
			// Set at once, while the timer is still adding tiles.
			IsLoaded = true;
		}
		#endregion
	}
}
