using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Phone calls through the platform's dialer.
    /// </summary>
    public class CallHelpers
    {
        public static void Call(string phoneNumber, string name)
        {
            DependencyService.Get<ICallable>().Call(phoneNumber, name);
        }
    }
}
