using System;
using Xamarin.Forms;
using GARDEVIK.Models;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using GARDEVIK.Models.Extensions;
using GARDEVIK.ViewModels;

namespace GARDEVIK.Views.Phone
{
	public partial class MessagePage : ContentPage
	{
        private MessageViewModel _model;
        private int _messageId;

        private MessageViewModel Model
        { 
            get
            {
                return _model;
            }
            set
            {
                if (_model == value)
                    return; 
                _model = value; OnPropertyChanged();
            }
        }

        public int MessageId
        {
            get
            {
                return _messageId;
            }
            set
            {
                if (Object.Equals(_messageId, value))
                    return;
                _messageId = value;
                OnPropertyChanged();
            }
        }

        public MessagePage()
        {
            InitializeComponent();
            // The view model gets a reference back to this page, and the same instance becomes the
            // binding context, so the XAML bindings read from it.
            this.Model = new MessageViewModel { Page = this };
            this.BindingContext = this.Model;
        }

        protected async override void OnAppearing()
        {
            await DependencyService.Get<IStatusBarSupportable>().HideAsync();

            var languageCode = (Application.Current as App).LanguageCode;

            // The back command is created again each time the page appears.
            Model.CmdBack = new Command(Back);

            // MessageId must be set before the page appears, because its value at this point is
            // what gets loaded.
            await Model.Load(MessageId, languageCode);

            // The gallery is filled only after Load has finished.
            Model.AddImage(Gallery, galleryContainer);
            NavigationHelpers.EnableDelay();
        }

        private async void Back()
        {
            if (NavigationHelpers.IsEnabled())
            {
                // Navigation is disabled before awaiting Back, so a second tap during that await
                // fails the IsEnabled check and is ignored.
                NavigationHelpers.Disable();
                await Model.Back();
            }
        }
	}
}
