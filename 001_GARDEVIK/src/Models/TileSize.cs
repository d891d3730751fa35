namespace GARDEVIK.Models
{
    /// <summary>
    /// Explicit values start at 1, so the default zero is no valid size; phone sizes are 1 to 3,
    /// tablet sizes 4 to 6.
    /// </summary>
    public enum TileSize
    {
        /// <summary>
        /// Small tile on phone.
        /// </summary>
        PhoneSmall = 1,

        /// <summary>
		/// Big tile on phone.
		/// </summary>
		PhoneBig = 2,

        /// <summary>
		/// Long tile on phone.
		/// </summary>
		PhoneLong = 3,

        /// <summary>
		/// Small tile on tablet.
		/// </summary>
		TabletSmall = 4,

        /// <summary>
		/// Big tile on tablet.
		/// </summary>
		TabletBig = 5,

        /// <summary>
		/// Long tile on tablet.
		/// </summary>
		TabletLong = 6
    }
}
