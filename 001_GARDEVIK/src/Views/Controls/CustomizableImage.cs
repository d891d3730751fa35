using System.IO;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Views.Controls
{
    /// <summary>
    /// Image whose picture is named by ClassId: a file downloaded into the local folder, or else a
    /// bundled asset such as "Placeholder.jpg". Source is never set by callers.
    /// </summary>
    public class CustomizableImage : Image
    {
        #region Overrides

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ClassIdProperty.PropertyName)
            {
                Load();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A downloaded file of that name wins over a bundled asset; an empty name shows nothing.
        /// </summary>
        private void Load()
        {
            if (string.IsNullOrEmpty(ClassId))
            {
                Source = null;
                return;
            }

            var path = Path.Combine(DependencyService.Get<ITraceable>().GetLocalFolderPath(), ClassId);

            Source = File.Exists(path) ? ImageSource.FromFile(path) : LocalImageExtension.GetSource(ClassId);
        }

        #endregion
    }
}
