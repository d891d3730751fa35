namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents mechanism of making phone calls on each platform.
    /// </summary>
    public interface ICallable
    {
        /// <summary>
        /// Calls given phone number.
        /// </summary>
        /// <param name="phoneNumber">Phone number.</param>
        /// <param name="phoneName">Name of the called party.</param>
        void Call(string phoneNumber, string phoneName);
    }
}
