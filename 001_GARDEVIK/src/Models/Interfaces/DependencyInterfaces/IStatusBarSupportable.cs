using System.Threading.Tasks;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents interface which is used for status bar hiding on mobile platforms.
    /// </summary>
    public interface IStatusBarSupportable
    {
        /// <summary>
        /// Hides status bar.
        /// </summary>
        Task HideAsync();
    }
}
