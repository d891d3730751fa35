/*
 * Builds the home tile set for the anonymous view and lays it out in a Grid. The constructor loads
 * tiles from TileHelper, enlarges two size values and records the highest display order for the
 * current device idiom in MaxIndex. PrepareTiles later filters and sorts those tiles for the same
 * idiom. It then hands them one at a time to TileHelper on a timer, with RowColOccupied passed to
 * both PrepareGrid and every insert call. MessagesCount is refreshed separately through
 * DownloadMessages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using GARDEVIK.Models;
using Xamarin.Forms;
using System;

namespace GARDEVIK.ViewModels
{
    public class AnonymousViewModel: AbstractViewModel
    {
        public AnonymousViewModel()
        {
            Tiles = TileHelper.GetTiles();

            // MaxIndex starts at 0 and keeps the largest order seen, so orders 2, 5 and 0 give 5.
            // It is taken before PrepareTiles drops order-0 tiles, and a list with only zero or
            // negative orders leaves it at 0.
            for (int i = 0; i < Tiles.Count; i++)
            {
                // Both size values are raised by 3 on every tile, whichever idiom is running.
                Tiles[i].TabletSizeGuests = Tiles[i].TabletSizeGuests + 3; 
                Tiles[i].TabletSizeAnonymous = Tiles[i].TabletSizeAnonymous + 3;

                // Any idiom other than Phone uses the tablet order, including desktop or TV.
                if (Device.Idiom != TargetIdiom.Phone)
                    MaxIndex = Tiles[i].TabletOrderAnonymous > MaxIndex ? Tiles[i].TabletOrderAnonymous : MaxIndex;
                else
                    MaxIndex = Tiles[i].PhoneOrderAnonymous > MaxIndex ? Tiles[i].PhoneOrderAnonymous : MaxIndex;
            }
        }

        private int messagesCount;
        public int MessagesCount
        {
            get
            {
                return messagesCount;
            }
            set
            {
                if (Equals(messagesCount, value))
                    return;

                messagesCount = value;
                OnPropertyChanged("MessagesCount");
            }
        }

        /// <summary>
        /// A result of zero or less leaves the previous count in place, so such a download never
        /// resets the count to zero.
        /// </summary>
        public async Task DownloadMessages()
        {
            var newMessagesCount = await DownloadAndGetMessages();
            if (newMessagesCount > 0)
                MessagesCount = newMessagesCount;
        }


        private List<TileViewModel> tiles;
        public List<TileViewModel> Tiles
        {
            get
            {
                return tiles;
            }
            set
            {
                // This is a reference comparison, so assigning a new list always raises the change
                // notification, as the ToList calls in PrepareTiles do.
                if (tiles == value)
                    return;

                tiles = value;
                OnPropertyChanged("Tiles");
            }
        }

        /// <summary>
        /// This is the grid cell occupancy map, passed to PrepareGrid and to every insertion call
        /// so that all of them work on the same map.
        /// </summary>
        private List<List<bool>> rowColOccupied = new List<List<bool>>();
        public List<List<bool>> RowColOccupied
        {
            get
            {
                return rowColOccupied;
            }
            set
            {
                if (rowColOccupied == value)
                    return;

                rowColOccupied = value;
                OnPropertyChanged("RowColOccupied");
            }
        }

        public void PrepareTiles(Grid grid, Page page)
        {
            if (Device.Idiom != TargetIdiom.Phone)
            {
                // Tiles are placed only into an empty grid, so calling PrepareTiles again on a
                // filled grid only sets IsLoaded.
                if (grid.Children.Count == 0)
                {
                    TileHelper.PrepareGrid(grid, RowColOccupied);
                    Tiles = Tiles.OrderBy(x => x.TabletOrderAnonymous).ToList();
                    // Tiles with order 0 are dropped, leaving only those with a tablet position,
                    // sorted ascending.
                    Tiles = Tiles.Where(t => t.TabletOrderAnonymous != 0).OrderBy(x => x.TabletOrderAnonymous).ToList();

                    // Every 10 ms one tile is inserted, and the grid's child count serves as the
                    // index of the next tile. Returning false stops the timer once that count
                    // equals the number of tiles.
                    Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                    {
                        if (grid.Children.Count == Tiles.Count)
                            return false;

						var item = Tiles[grid.Children.Count];
                        item.Page = page;
                        TileHelper.InsertTileTablet(item, grid, RowColOccupied);

                        return true;
                    });
                }
            }
            else
            {
                if (grid.Children.Count == 0)
                {
                    TileHelper.PrepareGrid(grid, RowColOccupied);
                    // The phone path uses PhoneOrderAnonymous for both filtering and sorting, then
                    // inserts tiles on the same 10 ms timer.
                    Tiles = Tiles.Where(t => t.PhoneOrderAnonymous != 0).OrderBy(x => x.PhoneOrderAnonymous).ToList();

                    Device.StartTimer(TimeSpan.FromMilliseconds(10), () =>
                    {
                        if (grid.Children.Count == Tiles.Count)
                            return false;

                        var item = Tiles[grid.Children.Count];
                        item.Page = page;
                        TileHelper.InsertTilePhone(item, grid, RowColOccupied);

                        return true;
                    });
                }
            }

			// This is set as soon as the timer is started, so it is already true while tiles are
			// still being inserted.
			IsLoaded = true;
        }

        private bool isLoaded;
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                if (Equals(isLoaded, value))
                    return;

                isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }


        private int maxIndex;
        public int MaxIndex
        {
            get
            {
                return maxIndex;
            }
            set
            {
                if (Equals(maxIndex, value))
                    return;

                maxIndex = value;
                OnPropertyChanged("MaxIndex");
            }
        }



        public bool Initialized = false;
    }
}
