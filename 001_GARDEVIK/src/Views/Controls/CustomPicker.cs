using System.Collections.Generic;
using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Language picker; on Android the head's picker renderer styles it.
    /// </summary>
    public class CustomPicker : Picker
    {
        #region Properties

        /// <summary>
        /// The item texts, filled alongside Items.
        /// </summary>
        public IList<string> ItemsList { get; } = new List<string>();

        #endregion
    }
}
