/*
 * Binds a grid and a page to one occupancy matrix and rebuilds the phone tile layout from a list:
 * Configure first clears the grid and matrix, so each call starts empty, then gives each tile the
 * page and inserts it in list order.
 */
using System.Collections.Generic;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Tablet.Controls;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    public class TileManager
    {
        private Grid _grid;
        private Page _page;
        private List<List<bool>> _occupiedRowsColumns;

        public TileManager(Grid grid, Page page)
        {
            _grid = grid;
            _page = page;

            _occupiedRowsColumns = new List<List<bool>>();
        }

        public void Configure(List<TileViewModel> tiles)
        {
            TileHelper.PrepareGrid(_grid, _occupiedRowsColumns);

            foreach (var item in tiles)
            {
                item.Page = _page;
                TileHelper.InsertTilePhone(item, _grid, _occupiedRowsColumns);
            }
        }
    }
}
