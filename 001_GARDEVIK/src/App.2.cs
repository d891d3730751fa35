using Xamarin.Forms;
using GARDEVIK.Services;
using GARDEVIK.Database;
using GARDEVIK.Resources;

namespace GARDEVIK
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // Culture is set before any page is built, so AppResources lookups made while building
            // the pages below already use it. Android gets German, every other platform English.
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    AppResources.Culture = new System.Globalization.CultureInfo("de");
                    break;

                case TargetPlatform.iOS:
                    AppResources.Culture = new System.Globalization.CultureInfo("en");
                    break;

                default:
                    AppResources.Culture = new System.Globalization.CultureInfo("en");
                    break;
            }
            // The root page of your application

            RSSDetailPage feedPage = new RSSDetailPage();
            feedPage.deSetup();
            NavigationPage feedNav = new NavigationPage(feedPage);
            InformationPage infoPage = new InformationPage();
            infoPage.deSetup();
            NavigationPage infoNav = new NavigationPage(infoPage);
            QRscanner scanner = new QRscanner();
            scanner.deSetup();
            NavigationPage scanNav = new NavigationPage(scanner);
            ExhibitionPopup popup = new ExhibitionPopup();
            popup.deSetup();
            NavigationPage popupNav = new NavigationPage(popup);

            infoNav.BarBackgroundColor = Color.FromRgb(30, 59, 72);
            infoNav.BarTextColor = Color.White;
            scanNav.BarBackgroundColor = Color.FromRgb(30, 59, 72);
            scanNav.BarTextColor = Color.White;
            feedNav.BarBackgroundColor = Color.FromRgb(30, 59, 72);
            feedNav.BarTextColor = Color.White;

            // Tabs appear in the order they are added: feed, information, scanner, exhibition,
            // then notifications last.
            var tabpages=new TabbedPage();
            tabpages.Children.Add(feedNav);
            tabpages.Children.Add(infoNav);
            tabpages.Children.Add(scanNav);
            tabpages.Children.Add(popupNav);
            // Both branches use the same image file. iOS wraps it in a FileImageSource explicitly,
            // while elsewhere the string converts implicitly.
            if(Device.OS == TargetPlatform.iOS){
 	    var icon = new FileImageSource();
	    icon.File="ic_earth_128.png";
	    tabpages.Icon=icon;}
	    	else{
	    tabpages.Icon="ic_earth_128.png";}

		var notificationpage = new NotificationPage();
		NavigationPage notificationnav = new NavigationPage(notificationpage);
		notificationpage.deSetup();

		tabpages.Children.Add(notificationnav);

            MainPage = tabpages;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
