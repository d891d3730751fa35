using System.Threading.Tasks;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Platform service that hands a destination to the device's map application for navigation.
    /// </summary>
    public interface INavigable
    {
        /// <summary>
        /// Opens maps and navigates to given position.
        /// </summary>
        /// <param name="latitude">Latitude.</param>
        /// <param name="longitude">Longitude.</param>
        /// <param name="name">Name of the point.</param>
        Task NavigateTo(double latitude, double longitude, string name);
    }
}
