/*
 * Lays out tile view models on a Grid by first-fit placement, tracking free cells in a
 * List<List<bool>> occupancy matrix whose inner lists each hold four cells. On tablets each outer
 * entry is a grid column of four rows and the grid grows by columns; on phones each outer entry is
 * a row of four columns and the grid grows by rows. Callers clear grid and matrix with
 * PrepareGrid, then insert tiles one by one in display order; each insert scans from the start for
 * the first free spot, adding rows or columns until the tile fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GARDEVIK.ViewModels;
using GARDEVIK.Views.Tablet.Controls;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    class TileHelper
    {
        /// <summary>
        /// Shared size for every added row and column, read once from the running App when the
        /// class is first used, so Application.Current must already be the App.
        /// </summary>
        public static GridLength RowHeight { get; private set; }  = (Application.Current as App).RowHeight;

        /// <summary>
        /// Places one tablet tile. The matrix is indexed [column][row], so the loops pass i as the
        /// column and j as the row to Grid.Children.Add(view, left, right, top, bottom); height is
        /// therefore the column span and width the row span, and a long tile covers two columns in
        /// one row.
        /// </summary>
        public static void InsertTileTablet(TileViewModel model, Grid grid, List<List<bool>> occupiedRowsColumns)
        {
            var control = new TileControl { BindingContext = model };
            var isTileInserted = false;

            // Long and Big are swapped for both the guest size and the anonymous size before
            // model.Size is read.
            if (model.TabletSizeGuests == TileSize.TabletLong)
            {
                model.TabletSizeGuests = TileSize.TabletBig;
            }
            else if (model.TabletSizeGuests == TileSize.TabletBig)
            {
                model.TabletSizeGuests = TileSize.TabletLong;
            }

            if (model.TabletSizeAnonymous == TileSize.TabletLong)
            {
                model.TabletSizeAnonymous = TileSize.TabletBig;
            }
            else if (model.TabletSizeAnonymous == TileSize.TabletBig)
            {
                model.TabletSizeAnonymous = TileSize.TabletLong;
            }

            // A small tile needs at least one column and a long or big tile at least two, so the
            // scans below find cells to check and can grow the matrix from there.
            if (model.Size == TileSize.TabletSmall)
            {
                if (occupiedRowsColumns.Count < 1)
                {
                    AddCol(grid, occupiedRowsColumns);
                }
            }

            if (model.Size == TileSize.TabletLong || model.Size == TileSize.TabletBig)
            {
                if (occupiedRowsColumns.Count < 2)
                {
                    while (occupiedRowsColumns.Count < 2)
                    {
                        AddCol(grid, occupiedRowsColumns);
                    }
                }

            }

            // Spans for Grid.Children.Add; a small tile keeps 1 by 1.
            int width = 1;
            int height = 1;

            switch (model.Size)
            {
                case TileSize.TabletBig:
                    width = 2;
                    height = 2;
                    break;

                case TileSize.TabletLong:
                    width = 1;
                    height = 2;
                    break;
            }

            switch (model.Size)
            {
                case TileSize.TabletSmall:
                    // Takes the first free cell in column order; when the last column gives no
                    // hit, a new column is added and the for loop, which rereads Count, moves on
                    // into it.
                    while (!isTileInserted)
                    {
                        for (int i = 0; i < occupiedRowsColumns.Count; i++)
                        {
                            for (int j = 0; j < occupiedRowsColumns[i].Count; j++)
                            {
                                if (!occupiedRowsColumns[i][j])
                                {
                                    occupiedRowsColumns[i][j] = true;
                                    grid.Children.Add(control, i, i + height, j, j + width);
                                    isTileInserted = true;
                                    break;
                                }
                            }
                            if (isTileInserted) break;
                            if (occupiedRowsColumns.Count == i + height)
                            {
                                AddCol(grid, occupiedRowsColumns);
                            }
                        }
                    }
                    break;

                case TileSize.TabletBig:
                    while (!isTileInserted)
                    {
                        // A big tile needs a free 2x2 block starting at column i and row j; both
                        // bounds stop one short so i + 1 and j + 1 stay in range.
                        for (int i = 0; i < occupiedRowsColumns.Count - 1; i++)
                        {

                            for (int j = 0; j < occupiedRowsColumns[i].Count - 1; j++)
                            {

                                if (!occupiedRowsColumns[i][j] && !occupiedRowsColumns[i + 1][j] && !occupiedRowsColumns[i][j + 1] && !occupiedRowsColumns[i + 1][j + 1])
                                {
                                    occupiedRowsColumns[i][j] = true;
                                    occupiedRowsColumns[i + 1][j] = true;
                                    occupiedRowsColumns[i][j + 1] = true;
                                    occupiedRowsColumns[i + 1][j + 1] = true;
                                    grid.Children.Add(control, i, i + height, j, j + width);
                                    isTileInserted = true;
                                    break;
                                }
                            }
                            if (isTileInserted) break;
                            // At i = Count - 2 the last starting column is used up, so a column is
                            // added; e.g. with two full columns, Count 2 and i 0 give 0 + 2 == 2
                            // and a third column appears.
                            if (occupiedRowsColumns.Count == i + height)
                                AddCol(grid, occupiedRowsColumns);

                        }
                    }
                    break;

                case TileSize.TabletLong:
                    while (!isTileInserted)
                    {
                        // A long tile needs the same row free in columns i and i + 1.
                        for (int i = 0; i < occupiedRowsColumns.Count - 1; i++)
                        {
                            for (int j = 0; j < occupiedRowsColumns[i].Count; j++)
                            {
                                if (!occupiedRowsColumns[i][j] && !occupiedRowsColumns[i + 1][j])
                                {
                                    occupiedRowsColumns[i][j] = true;
                                    occupiedRowsColumns[i + 1][j] = true;
                                    grid.Children.Add(control, i, i + height, j, j + width);
                                    isTileInserted = true;
                                    break;
                                }
                            }
                            if (isTileInserted) break;
                            if (occupiedRowsColumns.Count == i + height)
                                AddCol(grid, occupiedRowsColumns);

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends a tablet column of RowHeight width and a matrix entry of four free rows; grid
        /// columns and matrix entries must grow together.
        /// </summary>
        public static void AddCol(Grid rootGrid, List<List<bool>> RowColOccupied)
        {
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = RowHeight
            });

            RowColOccupied.Add(new List<bool> { false, false, false, false });
        }

        /// <summary>
        /// Places one phone tile. The matrix is indexed [row][column] with four columns, and the
        /// grid is grown to at least one row for small tiles and two for big or long ones before
        /// _InsertTile searches.
        /// </summary>
        public static void InsertTilePhone(Models.Interfaces.ITileableViewModel model, Grid grid, List<List<bool>> occupiedRowsColumns)
        {
            Models.Interfaces.ITileableControl control = new Views.Phone.Controls.TileControl();
            control.BindingContext = model;
            var isTileInserted = false;

            if (model.Size == TileSize.PhoneSmall)
            {
                if (occupiedRowsColumns.Count < 1)
                {
                    AddRow(grid, occupiedRowsColumns);
                }
            }

            if (model.Size == TileSize.PhoneBig || model.Size == TileSize.PhoneLong)
            {
                if (occupiedRowsColumns.Count < 2)
                {
                    while (occupiedRowsColumns.Count < 2)
                    {
                        AddRow(grid, occupiedRowsColumns);
                    }
                }

            }

            _InsertTile(model.Size, isTileInserted, occupiedRowsColumns, grid, control);

        }

        /// <summary>
        /// Maps the size to a span (big 2x2, long four columns by two rows, small 1x1) and hands
        /// off to the matching search; any other size inserts nothing. isTileInserted is passed by
        /// value, so each search keeps its own flag.
        /// </summary>
        private static void _InsertTile(TileSize size, bool isTileInserted, List<List<bool>> occupiedRowsColumns, Grid grid, Models.Interfaces.ITileableControl control)
        {
            int width = 1;
            int height = 1;

            switch (size)
            {
                case TileSize.PhoneBig:
                    width = 2;
                    height = 2;
                    break;

                case TileSize.PhoneLong:
                    width = 4;
                    height = 2;
                    break;
            }

            switch (size)
            {
                case TileSize.PhoneSmall:
                    _InsertSmallTile(isTileInserted, occupiedRowsColumns, grid, control, height, width);
                    break;

                case TileSize.PhoneBig:
                    _InsertBigTile(isTileInserted, occupiedRowsColumns, grid, control, height, width);
                    break;

                case TileSize.PhoneLong:
                    _InsertLongTile(isTileInserted, occupiedRowsColumns, grid, control, height, width);
                    break;
            }
        }

        /// <summary>
        /// Only a pair of fully free rows can take a long tile, which always starts at column 0 and
        /// fills all four columns. The loop stops height - 1 rows before the end so i + 1 stays in
        /// range, and at that last start row a new row is appended.
        /// </summary>
        private static void _InsertLongTile(bool isTileInserted, List<List<bool>> occupiedRowsColumns, Grid grid, Models.Interfaces.ITileableControl tile, int height, int width)
        {
            while (!isTileInserted)
            {
                for (int i = 0; i < (occupiedRowsColumns.Count - (height - 1)); i++)
                {
                    if (!occupiedRowsColumns[i][0] && !occupiedRowsColumns[i][1] && !occupiedRowsColumns[i][2] &&
                        !occupiedRowsColumns[i][3] && !occupiedRowsColumns[i + 1][0] && !occupiedRowsColumns[i + 1][1] &&
                        !occupiedRowsColumns[i + 1][2] && !occupiedRowsColumns[i + 1][3])
                    {
                        grid.Children.Add((tile as Views.Phone.Controls.TileControl), 0, width, i, i + height);
                            
                        for (int j = 0; j < 4; j++)
                        {                            
                            occupiedRowsColumns[i][j] = true;
                            occupiedRowsColumns[i + 1][j] = true;
                        }

                        isTileInserted = true;
                        break;
                    }
                    if (isTileInserted)
                        break;
                    if (occupiedRowsColumns.Count == i + height)
                        AddRow(grid, occupiedRowsColumns);
                }
            }
        }

        /// <summary>
        /// Finds the first free 2x2 block, scanning rows top to bottom and columns left to right; j
        /// stops at column 2 so j + 1 stays inside the four columns.
        /// </summary>
        private static void _InsertBigTile(bool isTileInserted, List<List<bool>> occupiedRowsColumns, Grid grid, Models.Interfaces.ITileableControl tile, int height, int width)
        {
            while (!isTileInserted)
            {
                for (int i = 0; i < occupiedRowsColumns.Count - 1; i++)
                {

                    for (int j = 0; j < occupiedRowsColumns[i].Count - 1; j++)
                    {

                        if (!occupiedRowsColumns[i][j] && !occupiedRowsColumns[i][j + 1] && !occupiedRowsColumns[i + 1][j] && !occupiedRowsColumns[i + 1][j + 1])
                        {

                            grid.Children.Add((tile as Views.Phone.Controls.TileControl), j, j + width, i, i + height);
                            occupiedRowsColumns[i][j] = true;
                            occupiedRowsColumns[i][j + 1] = true;
                            occupiedRowsColumns[i + 1][j] = true;
                            occupiedRowsColumns[i + 1][j + 1] = true;
                            isTileInserted = true;
                            break;
                        }
                    }
                    if (isTileInserted)
                        break;
                    
                    // When the last starting row i = Count - 2 has no space, a row is added so the
                    // next pass of the for loop can try it.
                    if (occupiedRowsColumns.Count == i + height)
                        AddRow(grid, occupiedRowsColumns);

                }
            }
        }

        /// <summary>
        /// Takes the first free cell in reading order, left to right then top to bottom; a row is
        /// appended when the scan reaches the last row without a hit.
        /// </summary>
        private static void _InsertSmallTile(bool isTileInserted, List<List<bool>> occupiedRowsColumns, Grid grid, Models.Interfaces.ITileableControl tile, int height, int width)
        {
            while (!isTileInserted)
            {
                for (int i = 0; i < occupiedRowsColumns.Count; i++)
                {
                    for (int j = 0; j < occupiedRowsColumns[i].Count; j++)
                    {
                        if (!occupiedRowsColumns[i][j])
                        {
                            grid.Children.Add((tile as Views.Phone.Controls.TileControl), j, j + width, i,
                                i + height);
                            occupiedRowsColumns[i][j] = true;
                            isTileInserted = true;
                            break;
                        }
                    }

                    if (isTileInserted)
                        break;

                    if (occupiedRowsColumns.Count == i + height)
                        AddRow(grid, occupiedRowsColumns);

                }
            }
        }

        /// <summary>
        /// Phone counterpart of AddCol: appends a row of RowHeight height and four free cells,
        /// keeping grid rows and matrix entries equal in number.
        /// </summary>
        public static void AddRow(Grid rootGrid, List<List<bool>> RowColOccupied)
        {
            rootGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = RowHeight
            });

            RowColOccupied.Add(new List<bool> { false, false, false, false });
        }


        /// <summary>
        /// Returns the tile list from the configuration given by ConfigurationHelpers.Get().
        /// </summary>
        public static List<TileViewModel> GetTiles()
        {
            return ConfigurationHelpers.Get().Tiles;
        }


        /// <summary>
        /// Empties the grid children, its row and column definitions and the occupancy matrix.
        /// </summary>
        public static void PrepareGrid(Grid rootGrid, List<List<bool>> rowColOccupied)
        {
            rootGrid.Children.Clear();
            rootGrid.RowDefinitions.Clear();
            rootGrid.ColumnDefinitions.Clear();
            rowColOccupied.Clear();
        }

    }
}
