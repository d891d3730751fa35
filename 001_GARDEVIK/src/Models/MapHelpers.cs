using System.Threading.Tasks;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Navigation to a place in the platform's maps app.
    /// </summary>
    public class MapHelpers
    {
        public static Task Navigate(double latitude, double longitude, string name)
        {
            return DependencyService.Get<INavigable>().NavigateTo(latitude, longitude, name);
        }
    }
}
