namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Platform service reporting the device's language code for choosing translations.
    /// </summary>
    public interface ILanguageable
    {
        /// <summary>
        /// Gets the code of language indicated on the device.
        /// </summary>
        string GetCode();
    }
}
