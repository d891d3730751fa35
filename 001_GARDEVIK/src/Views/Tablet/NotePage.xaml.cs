using GARDEVIK.Models;
using GARDEVIK.ViewModels;
using GARDEVIK.Views.Interfaces;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet
{
	public partial class NotePage : ContentPage, INotePage
	{
		private NoteViewModel _model;
		public NotePage()
		{
            InitializeComponent();

		    _model = new NoteViewModel
		    {
		        Page = this
		    };

		    BindingContext = _model;

		    // Each resize of the page recalculates the slide item sizes from the page and the
		    // Items element.
		    SizeChanged += (s, e) => _model.UpdateSlideItemsSize(this, Items);
		}

		protected override async void OnAppearing()
		{
			await DependencyService.Get<IStatusBarSupportable>().HideAsync();

			var langCode = ((App)Application.Current).LanguageCode;

			// The note id is copied to the view model before Load is awaited, and the steps below
			// repeat each time the page appears.
			_model.NoteId = this.NoteId;
			await _model.Load(langCode);

				_model.CmdBack = new Command(async () =>
				{
					// While navigation is disabled, further taps on back do nothing, so Back runs
					// once per enabled period.
					if (NavigationHelpers.IsEnabled())
					{
						NavigationHelpers.Disable();
						await _model.Back();
					}
				});

			_model.AddItems(Items, Navigation);

			// Navigation is re-enabled only after loading and item setup finish.
			NavigationHelpers.EnableDelay();
		}

		#region NoteId
		private int _noteId;

		/// <summary>
		/// Note id.
		/// </summary>
		public int NoteId
		{
			get { return _noteId; }
			set
			{
				// An unchanged value returns early, so no change notification is raised.
				if (_noteId.Equals(value))
					return;
				_noteId = value;
				OnPropertyChanged("NoteId");
			}
		}
		#endregion
	}
}
