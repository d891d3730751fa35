using System.Threading.Tasks;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents abstraction for registering and keeping information about notifications.
    /// </summary>
    public interface INotifiable
    {
        /// <summary>
        /// Registers notifications.
        /// </summary>
        Task<string> RegisterNotifications();
    }
}
