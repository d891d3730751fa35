using System.Windows.Input;
using GARDEVIK.Models.Extensions;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// One emergency number with its name and icon. CmdTapped is set after the row is bound, so it
    /// notifies.
    /// </summary>
    public class AlarmNumberViewModel : AbstractViewModel
    {
        private string name;
        private string phone;
        private string iconUrl;
        private ICommand cmdTapped;

        public string Name { get { return this.name; } set { if (Equals(this.name, value)) { return; } this.name = value; OnPropertyChanged("Name"); } }
        public string Phone { get { return this.phone; } set { if (Equals(this.phone, value)) { return; } this.phone = value; OnPropertyChanged("Phone"); } }
        public string IconUrl { get { return this.iconUrl; } set { if (Equals(this.iconUrl, value)) { return; } this.iconUrl = value; OnPropertyChanged("IconUrl"); OnPropertyChanged("ImgSource"); } }
        public ICommand CmdTapped { get { return this.cmdTapped; } set { if (this.cmdTapped == value) { return; } this.cmdTapped = value; OnPropertyChanged("CmdTapped"); } }

        /// <summary>
        /// The bundled icon named by IconUrl.
        /// </summary>
        public ImageSource ImgSource
        {
            get { return this.iconUrl == null ? null : LocalImageExtension.GetSource(this.iconUrl, false); }
        }
    }
}
