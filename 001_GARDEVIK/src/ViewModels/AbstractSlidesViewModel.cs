/*
 * A bindable slide model that holds an image path, two action captions, a page and three commands,
 * and raises PropertyChanged when a setter gets a new value. Strings are compared by value and the
 * page and commands by reference, so an equal assignment sends no notification. Source is not
 * stored but rebuilt on each read from a local folder path plus PhotoUrl, which is why the
 * PhotoUrl setter announces Source as well.
 */
using System;

using System.ComponentModel;

using Xamarin.Forms;
using System.Windows.Input;

using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.ViewModels
{
    public class AbstractSlidesViewModel : INotifyPropertyChanged
    {

        private string _photoUrl;
        private string _txtActionMain;
        private string _txtActionAuxiliary;
        
        private Page _page;

        private ICommand _cmdActionMain;
        private ICommand _cmdActionAuxiliary;
        private ICommand _cmdActionMore;


        public string PhotoUrl
        {
            get
            { 
                return _photoUrl; 
            }
            set
            {
                // The static string.Equals treats two nulls as equal, so setting null over null is
                // ignored.
                if (string.Equals(_photoUrl, value))
                {
                    return;
                }
                _photoUrl = value;
                
                // Source has no setter of its own, so this notification is what makes bound images
                // read the new URI.
                OnPropertyChanged("Source");
                OnPropertyChanged("PhotoUrl");
            }
        }

        public string TxtActionMain
        {
            get
            {
                return _txtActionMain; 
            }
            set
            {
                if (string.Equals(_txtActionMain, value))
                {
                    return;
                }
                _txtActionMain = value;
                OnPropertyChanged("TxtActionMain");
            }
        }

        public string TxtActionAuxiliary
        {
            get
            {
                return _txtActionAuxiliary; 
            }
            set
            {
                if (string.Equals(_txtActionAuxiliary, value))
                {
                    return;
                }
                _txtActionAuxiliary = value;
                OnPropertyChanged("TxtActionAuxiliary");
            }
        }

        public Page Page
        {
            get { return _page; }
            set
            {
                // Reference comparison: assigning the same Page instance again raises nothing.
                if (_page == value)
                {
                    return;
                }
                _page = value;
                OnPropertyChanged("Page");
            }
        }

        public ICommand CmdActionMain
        {
            get
            {
                return _cmdActionMain;
            }
            set
            {
                if (_cmdActionMain == value)
                {
                    return;
                }
                _cmdActionMain = value;
                OnPropertyChanged("CmdActionMain");
            }
        }

        public ICommand CmdActionAuxiliary
        {
            get
            {
                return _cmdActionAuxiliary;
            }
            set
            {
                if (_cmdActionAuxiliary == value)
                {
                    return;
                }
                _cmdActionAuxiliary = value;
                OnPropertyChanged("CmdActionAuxiliary");
            }
        }

        public ICommand CmdActionMore
        {
            get
            {
                return _cmdActionMore;
            }
            set
            {
                if (_cmdActionMore == value)
                {
                    return;
                }
                _cmdActionMore = value;
                OnPropertyChanged("CmdActionMore");
            }
        }

        public ImageSource Source
        {
            get
            {
                // The folder path and PhotoUrl are joined with no separator, so "/data/" plus
                // "a.jpg" gives "/data/a.jpg" but "/data" plus "a.jpg" gives "/dataa.jpg". A null
                // PhotoUrl adds nothing, and the result must be an absolute URI or the Uri
                // constructor throws.
                return ImageSource.FromUri(new Uri(DependencyService.Get<ITraceable>().GetLocalFolderPath() + PhotoUrl, UriKind.Absolute));
            }
        }


        #region Constructor
        public AbstractSlidesViewModel()
        {
        }
        #endregion


        #region Events
        /// <summary>
        /// Applies NonSerialized to the compiler-made backing field, so subscribers are not written
        /// out with the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps a handler removed on another thread from turning the
            // checked value null before the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Events

    }
}
