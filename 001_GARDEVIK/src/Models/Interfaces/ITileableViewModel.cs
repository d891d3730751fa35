namespace GARDEVIK.Models.Interfaces
{
    /// <summary>
    /// Tile view models report the size used to lay out their tile.
    /// </summary>
    public interface ITileableViewModel
    {
        /// <summary>
        /// Geometric attributes of tile.
        /// </summary>
        TileSize Size { get; }
    }
}
