using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    /// Represents interface which is used for scanning QR codes on mobile platforms.
    /// </summary>
    public interface IScanable
    {
        /// <summary>
        /// Shows screen with camera.
        /// </summary>
        /// <param name="timeSpan">Possible wait time telling how long to wait for result.</param>
        Task ScanQR(TimeSpan timeSpan);

        #region Events

        /// <summary>
        /// Fires when image has changed and new image stream is ready.
        /// </summary>
        event EventHandler ImageStreamReady;

        /// <summary>
        /// Fires when result of scanning has been taken.
        /// </summary>
        event EventHandler ResultTaken;

        /// <summary>
        /// Occurs when back button has been pressed.
        /// </summary>
        event EventHandler BackPressed;

        #endregion
    }
}
