using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
    /// <summary>
    ///     It represents abstraction of each platform supporting localization
    /// </summary>
    public interface ILocalizable
    {
        #region Methods

        /// <summary>
        ///     Gets culture informations
        /// </summary>
        CultureInfo GetCurrentCultureInfo();

        /// <summary>
        ///     Set the culture information from system settings
        /// </summary>
        /// <param name="cultureCode"></param>
        void SetLocale(string cultureCode);

        /// <summary>
        /// Gets current state of phone localization services.
        /// </summary>
        bool GetLocationServiceState();

        /// <summary>
        /// Gets the user's coördinates.
        /// </summary>
        Task<Position?> GetUserPosition();

        #endregion

        #region Events

        /// <summary>
        /// Status of localization subsystem has been changed.
        /// </summary>
        event EventHandler LocalizationStatusChanged;

        #endregion
    }
}
