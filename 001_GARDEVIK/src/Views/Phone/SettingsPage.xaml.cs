/*
 * Phone settings screen that creates and binds its own SettingsViewModel, then on each appearance
 * hides the status bar, installs a guarded back command, loads the model and fills the language
 * picker.
 */
using System;
using GARDEVIK.ViewModels;
using Xamarin.Forms;

namespace GARDEVIK.Views.Phone
{
	public partial class SettingsPage : ContentPage
	{
		#region Attributes

		SettingsViewModel _model;
		bool _pickerOpened;

		#endregion
		# region Properties

		public bool PickerOpened
		{
			get { return _pickerOpened; }
			set
			{
				// Unchanged values return early, so no redundant PropertyChanged is raised.
				if (Equals(_pickerOpened, value))
					return;
				_pickerOpened = value;
				OnPropertyChanged("PickerOpened");
			}
		}
		#endregion
		#region Constructor

		public SettingsPage ()
		{
			InitializeComponent ();
			this._model = new SettingsViewModel {
				Page = this
			};
			BindingContext = this._model;
		}
		#endregion
		#region Vistual Studio Events

		protected async override void OnAppearing ()
		{
			await DependencyService.Get<Models.Interfaces.DependencyInterfaces.IStatusBarSupportable> ().HideAsync ();
			_model.CmdBack = new Command (async () => {
				// Checking and then disabling navigation before awaiting Back stops repeated taps
				// from starting a second back navigation.
				if (Models.NavigationHelpers.IsEnabled()) {
					Models.NavigationHelpers.Disable();
					await _model.Back();
				}
			});
			_model.Load ();
			_model.PopulateForm (PckLanguage, this.Navigation);

			Models.NavigationHelpers.EnableDelay ();
		}
		#endregion
	}
}
