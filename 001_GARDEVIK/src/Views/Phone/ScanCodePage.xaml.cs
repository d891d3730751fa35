/*
 * Shows a scan screen that pushes an UpdatePage carrying the scanned text. On Android and iOS it
 * hosts a live ZXing camera view; on other platforms it shows a media element and polls the
 * app-wide App.ScannedCode every 500 ms. The page is its own binding context, so the XAML binds
 * directly to its commands and properties. OnAppearing clears App.IsQRScanningCancelled and
 * rebuilds the preview on each appearance. Back navigation, by command or hardware button, sets
 * that flag, which also ends the polling timer.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using GARDEVIK.Models;


namespace GARDEVIK.Views.Phone
{
    public partial class ScanCodePage : ContentPage
    {

        #region Fields
        /// <summary>
        /// Built anew on each OnAppearing, but only on Android and iOS; on other platforms it is
        /// never assigned.
        /// </summary>
        private ZXingScannerView _scanner;
        /// <summary>
        /// Latches the back command so a repeated tap while navigation is running does not navigate
        /// twice.
        /// </summary>
        private bool backTapped;
        private bool alertShown;
        /// <summary>
        /// No-op commands give bindings a non-null target until OnAppearing replaces them.
        /// </summary>
        private ICommand cmdBack = new Command(() => { });
        private ICommand cmbBypass = new Command(() => { });
        private string code = string.Empty;
        #endregion

        #region ICommands
        public ICommand CmdBack
        {
            get { return cmdBack; }
            set
            {
                // A reference check skips PropertyChanged when the same command instance is
                // assigned again.
                if (object.ReferenceEquals(cmdBack, value))
                    return;
                cmdBack = value;
                this.OnPropertyChanged();
            }
        }

        public ICommand CmbBypass
        {
            get { return cmbBypass; }
            set
            {
                if (object.ReferenceEquals(cmbBypass, value))
                    return;
                cmbBypass = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        #region Properties
        public string Code
        {
            get { return code; }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing "abc" to "ABC" counts
                // as a change and notifies.
                if (string.Equals(code, value, StringComparison.Ordinal))
                    return;
                code = value;
                this.OnPropertyChanged();
            }
        }

        public bool BackTapped
        {
            get { return backTapped; }
            set
            {
                if (object.Equals(backTapped, value))
                    return;
                backTapped = value;
                this.OnPropertyChanged();
            }
        }

        public bool AlertShown
        {
            get { return alertShown; }
            private set
            {
                if (object.Equals(alertShown, value))
                    return;
                alertShown = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Built on every read and never announced through PropertyChanged, so a binding shows
        /// whatever translation exists when it reads.
        /// </summary>
        public string HeaderTitle
        {
            get
            {
                return "« " + TranslationsHelper.GetString("ScanCodeHeaderTitle");
            }
        }
        #endregion

        #region Constructor
        public ScanCodePage()
        {
            this.InitializeComponent();

            this.BindingContext = this;
        }
        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            NavigationHelpers.Enable();
            (Application.Current as App).IsQRScanningCancelled = false;

            // The commands are recreated on each appearance, and the setter raises PropertyChanged
            // so bound controls pick up the new instance.
            CmdBack = new Command(async () =>
            {
                if (!BackTapped)
                {
                    BackTapped = true;

                    (Application.Current as App).IsQRScanningCancelled = true;

                    // When this page is the root MainPage there is nothing to pop, so the root is
                    // replaced with DashboardPage.
                    if ((Application.Current as App).MainPage is ScanCodePage)
                        (Application.Current as App).MainPage = new DashboardPage();
                    else
                        await NavigationHelpers.PopAsync(this, false);
                }
            });
            CmbBypass = new Command(async () => { });

            if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS)
            {
                // Clearing the grid first removes the scanner or media element left from an
                // earlier appearance.
                PreviewGrid.Children.Clear();
                _scanner = new ZXingScannerView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                _scanner.OnScanResult += (result) =>
                {
                    // The grid and navigation are only touched inside this main-thread call.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Analysis is stopped before navigating so that further decoded frames do
                        // not push extra UpdatePages.
                        _scanner.IsAnalyzing = false;

                        PreviewGrid.Children.Clear();
                        await NavigationHelpers.PushAsync(this, new UpdatePage { AccessCode = result.Text, IsScanned = true });
                    });
                };

                _scanner.IsScanning = true;
                _scanner.IsAnalyzing = true;
                PreviewGrid.Children.Add(_scanner);
            }
            else
            {
                PreviewGrid.Children.Clear();
                PreviewGrid.Children.Add(new GARDEVIK.Views.Controls.CustomizableMediaElement());

                // The timer callback runs every 500 ms. Returning false stops it, which happens
                // once IsQRScanningCancelled is true after a scan or a back action. Until then,
                // returning true keeps it polling.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                {
                    var scannedCode = (Application.Current as App).ScannedCode;
                    if (!string.IsNullOrEmpty(scannedCode))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            (Application.Current as App).ScannedCode = string.Empty;
                            (Application.Current as App).IsQRScanningCancelled = true;
                            await NavigationHelpers.PushAsync(this, new UpdatePage { AccessCode = scannedCode, IsScanned = true });
                        });
                    }
                    if ((Application.Current as App).IsQRScanningCancelled)
                        return false;
                    return true;
                });
            }
        }
        protected override void OnDisappearing()
        {
            // _scanner exists only on these platforms. Setting IsScanning to false stops the
            // camera while the page is hidden.
            if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.iOS)
                _scanner.IsScanning = false;
        }
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                (Application.Current as App).IsQRScanningCancelled = true;
                await NavigationHelpers.PopAsync(this, false);
            });
            // Returning true marks the back press as handled, so the default pop is skipped. The
            // pop then happens above, after the cancel flag is set.
            return true;
        }
        #endregion
    }
}
