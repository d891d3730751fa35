/*
 * Holds one language entry as three bindable strings (code, name and icon URL), raising
 * PropertyChanged whenever one of them changes.
 */
using System;
using System.ComponentModel;

namespace GARDEVIK.ViewModels
{
    public class SettingsLanguageViewModel : INotifyPropertyChanged
    {
        private string code;
        private string name;
        private string iconUrl;

        /// <summary>
        /// The ordinal comparison is case-sensitive: changing "en" to "EN" counts as a change and
        /// notifies, while setting null over null does not.
        /// </summary>
        public string Code { get { return this.code; } set { if (String.Equals(this.code, value, StringComparison.Ordinal)) { return; } this.code = value; OnPropertyChanged("Code"); } }
        public string Name { get { return this.name; } set { if (String.Equals(this.name, value, StringComparison.Ordinal)) { return; } this.name = value; OnPropertyChanged("Name"); } }
        public string IconUrl { get { return this.iconUrl; } set { if (String.Equals(this.iconUrl, value, StringComparison.Ordinal)) { return; } this.iconUrl = value; OnPropertyChanged("IconUrl"); } }

        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy guards against the last handler unsubscribing between the null check
            // and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
