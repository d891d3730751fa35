using Xamarin.Forms.Maps;

namespace GARDEVIK.Models
{
    /// <summary>
    /// A map pin with the marker icon to draw (Url) and the id of the trail point it stands for.
    /// </summary>
    public class CustomPin
    {
        public Pin Pin { get; set; }

        public string Id { get; set; }

        public string Url { get; set; }
    }
}
