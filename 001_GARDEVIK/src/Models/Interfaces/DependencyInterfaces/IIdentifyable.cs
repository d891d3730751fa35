using GARDEVIK.Models.API;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Mechanism of getting device identifier from each platform.
    /// </summary>
    public interface IIdentifyable
    {
        /// <summary>
        /// Gets the device identifier (eg. iPhone 5).
        /// </summary>
        string GetIdentifier();
    }
}
