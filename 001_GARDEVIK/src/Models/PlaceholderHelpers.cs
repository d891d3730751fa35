namespace GARDEVIK.Models
{
    /// <summary>
    /// Supplies the bundled placeholder for images that were never downloaded.
    /// </summary>
    public static class PlaceholderHelpers
    {
        public const string PLACEHOLDER = "Placeholder.jpg";

        /// <summary>
        /// Returns the image name, or the placeholder when there is none.
        /// </summary>
        public static string OrPlaceholder(this string imageName)
        {
            return string.IsNullOrEmpty(imageName) ? PLACEHOLDER : imageName;
        }
    }
}
