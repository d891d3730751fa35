/*
 * Builds a tablet page bound to a rules view model, hides the status bar and enables navigation
 * whenever it appears, and turns the back button into a close-application prompt.
 */
namespace GARDEVIK.Views.Tablet
{
	using System;
	using System.Runtime.CompilerServices;
	using Xamarin.Forms;
	using GARDEVIK.Models.Extensions;
	using GARDEVIK.Models;
	using GARDEVIK.ViewModels;
	using GARDEVIK.Models.Interfaces.DependencyInterfaces;

	public partial class RulesPage : ContentPage
	{
		private RulesViewModel _model;

		public RulesPage()
		{
			this.InitializeComponent();
			// The view model keeps a reference back to this page.
			this._model = new RulesViewModel()
				{
					Page = this
				};
			this.BindingContext = this._model;
		}
			
		protected async override void OnAppearing()
		{
			await DependencyService.Get<IStatusBarSupportable>().HideAsync();
			NavigationHelpers.Enable();
		}
			

		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
				{
					await DialogHelpers.ShowCloseApplication(this);
				});
			// Returning true consumes the back press; only the dialog decides whether the app
			// closes.
			return true;
		}
	}
}
