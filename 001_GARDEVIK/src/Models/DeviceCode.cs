using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// Identifier of this device, sent to the server so it can count a tour's devices.
    /// </summary>
    public class DeviceCode
    {
        public static string Get()
        {
            return DependencyService.Get<IIdentifyable>().GetIdentifier();
        }
    }
}
