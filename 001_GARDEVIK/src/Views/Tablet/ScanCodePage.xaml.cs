/*
 * Runs a code-scanning screen that rebuilds its preview each time it appears. On iOS and Android
 * it shows a ZXing camera view; on other platforms it shows a media element and a 100 ms timer
 * that polls the App's ScannedCode. Either way, the scanned text goes to a new UpdatePage as
 * AccessCode, with IsScanned set. The page is its own binding context, so its properties raise
 * change notifications for the XAML. The App's IsQRScanningCancelled flag is shared state: it is
 * cleared on appearing, and set by back actions and by a consumed code, which stops the polling
 * timer.
 */
using System;
using System.Linq;
using System.Net.Http;

using System.Windows.Input;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Views.Controls;
using GARDEVIK.Views.Tablet;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace GARDEVIK.Views.Tablet
{
    public partial class ScanCodePage : ContentPage
    {
        private ZXingScannerView _scanner;
        /// <summary>
        /// Set by CmdBack on the first tap so that later taps do no further navigation.
        /// </summary>
        private bool backTapped = false;
        /// <summary>
        /// Starts as a no-op so bindings get a non-null command before OnAppearing replaces it.
        /// </summary>
        private ICommand _cmdBack = new Command(() => { });
        private ICommand _cmbBypass = new Command(() => { });
        private string code = string.Empty;
        private bool alertShown = false;

        public ICommand CmdBack
        {
            get { return _cmdBack; }
            set
            {
                // Reassigning the same instance returns early and raises no PropertyChanged.
                if (_cmdBack == value) return;
                _cmdBack = value;
                this.OnPropertyChanged("CmdBack");
            }
        }

        public ICommand CmbBypass
        {
            get { return _cmbBypass; }
            set
            {
                if (_cmbBypass == value) return;
                _cmbBypass = value;
                this.OnPropertyChanged("CmbBypass");
            }
        }
        public string Code
        {
            get { return code; }
            set
            {
                if (string.Equals(code, value)) return;
                code = value;
                this.OnPropertyChanged("Code");
            }
        }

        public bool BackTapped
        {
            get { return backTapped; }
            set
            {
                if (object.Equals(backTapped, value)) return;
                backTapped = value;
                this.OnPropertyChanged("BackTapped");
            }
        }

        public bool AlertShown
        {
            get { return alertShown; }
            private set
            {
                if (object.Equals(alertShown, value)) return;
                alertShown = value;
                this.OnPropertyChanged("AlertShown");
            }
        }

        public string HeaderTitle
        {
            // The guillemet prefix is added to whatever the translation lookup returns.
            get { return "« " + TranslationsHelper.GetString("ScanCodeHeaderTitle"); }
        }

        public ScanCodePage()
        {
            this.InitializeComponent();
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            // Navigation is enabled again here, so the back button can leave the scan page.
            NavigationHelpers.Enable();
            (Xamarin.Forms.Application.Current as App).IsQRScanningCancelled = false;

            // Replaced on every appearance. Setting IsQRScanningCancelled makes the polling timer
            // stop on its next tick.
            this.CmdBack = new Command(async () =>
            {
                var app = Xamarin.Forms.Application.Current as App;
                if (!BackTapped)
                {
                    BackTapped = true;
                    app.IsQRScanningCancelled = true;
                    /* Check if this page is MainPage, if it is no need to pop it (doesnt change on android) */
                    if (!(app.MainPage is ScanCodePage))
                    {
                        await NavigationHelpers.PopAsync(this, animated: false);
                    }
                    else
                    {
                        /* Navigate to dashboard page */
                        app.MainPage = new DashboardPage();
                    }
                }
            });

            this.CmbBypass = new Command(async () =>
            {
            });

            if (Xamarin.Forms.Device.OS == TargetPlatform.iOS ||
                Xamarin.Forms.Device.OS == TargetPlatform.Android)
            {
                // Clearing first keeps a reappearing page from stacking a second scanner view
                // beside the old one.
                this.PreviewGrid.Children.Clear();
                this._scanner = new ZXingScannerView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,

                };

                this._scanner.OnScanResult += (result) =>
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Analysis stops before navigating, so later camera frames raise no
                        // further results. The work is marshalled to the main thread because it
                        // changes the layout and navigates.
                        this._scanner.IsAnalyzing = false;
                        this.PreviewGrid.Children.Clear();
                        var updatePage = new UpdatePage()
                        {
                            AccessCode = result.Text,
                            IsScanned = true
                        };
                        await NavigationHelpers.PushAsync(this, updatePage);
                    });
                };
                this._scanner.IsScanning = true;
                this._scanner.IsAnalyzing = true;
                this.PreviewGrid.Children.Add(this._scanner);
            }
            else
            {
                this.PreviewGrid.Children.Clear();
                this.PreviewGrid.Children.Add(new CustomizableMediaElement());
                // The timer keeps running while the callback returns true and stops on false. The
                // code check comes before the cancellation check, so a code found on a tick is
                // still queued for navigation.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
                {
                    var app = Xamarin.Forms.Application.Current as App;
                    var scannedCode = app.ScannedCode;
                    if (!string.IsNullOrEmpty(scannedCode))
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Clearing ScannedCode keeps the same code from being picked up again.
                            // Setting the cancelled flag ends the timer on its next check.
                            app.ScannedCode = string.Empty;
                            app.IsQRScanningCancelled = true;
                            var updatePage = new UpdatePage()
                            {
                                AccessCode = scannedCode,
                                IsScanned = true
                            };
                            await NavigationHelpers.PushAsync(this, updatePage);

                        });
                    }
                    if (app.IsQRScanningCancelled)
                    {
                        return false;
                    }
                    return true;
                });
            }

        }

        protected override void OnDisappearing()
        {
            // Only these platforms create _scanner in OnAppearing, so the same test keeps the null
            // field untouched elsewhere.
            if (Xamarin.Forms.Device.OS == TargetPlatform.iOS ||
                Xamarin.Forms.Device.OS == TargetPlatform.Android)
            {
                // Scanning stops while the page is hidden. OnAppearing builds a new scanner rather
                // than restarting this one.
                this._scanner.IsScanning = false;
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the hardware back press is handled, so the default
        /// pop is skipped. The page flags cancellation and pops itself instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                var app = Xamarin.Forms.Application.Current as App;
                app.IsQRScanningCancelled = true;
                await NavigationHelpers.PopAsync(this, animated: false);

            });
            return true;
        }
    }
}
