using Xamarin.Forms;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Views.Phone.Controls;
using GARDEVIK.Models;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;

namespace GARDEVIK.Views.Phone
{
    public partial class NotePage : ContentPage, INotePage
    {
        NoteViewModel _model;

        int noteId;
        public int NoteId
        {
            get { return noteId; }
            set
            {
                // Returning early on an equal value keeps OnPropertyChanged from firing when
                // nothing changed.
                if (object.Equals(noteId, value))
                    return;
                noteId = value;
                OnPropertyChanged(nameof(NoteId));
            }
        }

        public NotePage()
        {
            InitializeComponent();

            _model = new NoteViewModel
            {
                Page = this
            };
            BindingContext = _model;
        }

        /// <summary>
        /// Runs on every appearance, so the note is reloaded each time the page is shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var languageCode = (Application.Current as App).LanguageCode;
        
            // NoteId has to be set on the page before it appears, because it is copied to the view
            // model here, ahead of Load.
            _model.NoteId = NoteId;
            await _model.Load(languageCode);

            _model.CmdBack = new Command(async () =>
            {
                // Navigation is disabled before awaiting Back, so a second tap during that await
                // fails the IsEnabled check and does not call Back again.
                if (NavigationHelpers.IsEnabled())
                {
                    NavigationHelpers.Disable();
                    await _model.Back();
                }
            });
            
         	_model.AddItems(Items);

            NavigationHelpers.EnableDelay();			
        }
    }
}
