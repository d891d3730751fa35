/*
 * Supplies the About screen's bindable text and its navigation tiles. The constructor fills the
 * company name, address, information and version text from translated strings, joining multi-part
 * values with line breaks. Tiles are not built there: PrepareTiles and AddItems each rebuild the
 * list through ConfigureTiles. PrepareTiles hands the list to a TileManager on a Grid, while
 * AddItems lays it out as fixed-size tile controls in a StackLayout. Each setter raises its change
 * notification only when the value differs.
 */
using System;
using System.Collections.Generic;
using GARDEVIK.Models;
using GARDEVIK.Models.Database;
using Xamarin.Forms;

namespace GARDEVIK.ViewModels
{
    public class AboutViewModel : AbstractViewModel
    {


        public string HeaderTitle
        {
            // Built on every read from the translated header text behind a « marker; no setter
            // raises a notification for it.
            get { return "« " + TranslationsHelper.GetString("AboutHeaderTitle"); }
        }

        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                // string.Equals compares by content and treats two nulls as equal, so assigning
                // the same text again raises nothing.
                if (string.Equals(companyName, value))
                {
                    return;
                }
                companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        private string companyAddress;
        public string CompanyAddress
        {
            get { return companyAddress; }
            set
            {
                if (string.Equals(companyAddress, value))
                {
                    return;
                }
                companyAddress = value;
                OnPropertyChanged("CompanyAddress");
            }
        }

        private string companyInformation;
        public string CompanyInformation
        {
            get { return companyInformation; }
            set
            {
                if (string.Equals(companyInformation, value))
                {
                    return;
                }
                companyInformation = value;
                OnPropertyChanged("CompanyInformation");
            }
        }

        private string versionNumber;
        public string VersionNumber
        {
            get { return versionNumber; }
            set
            {
                if (string.Equals(versionNumber, value))
                {
                    return;
                }
                versionNumber = value;
                OnPropertyChanged("VersionNumber");
            }
        }


        private List<TileViewModel> tiles;
        public List<TileViewModel> Tiles
        {

            get { return tiles; }
            set
            {

                // Compares references, not contents: each ConfigureTiles call builds a fresh list,
                // so Tiles raises a notification every time even when the tiles are alike.
                if (tiles == value)
                {
                    return;
                }
                tiles = value;
                OnPropertyChanged("Tiles");
            }
        }

        public AboutViewModel()
        {
            CompanyName = TranslationsHelper.GetString("AboutCompanyNameText");
            // Street and city come from separate translation keys joined with Environment.NewLine,
            // so they show on two lines; CompanyInformation below does the same with three keys.
            CompanyAddress = TranslationsHelper.GetString("AboutCompanyStreetText") + Environment.NewLine + TranslationsHelper.GetString("AboutCompanyCityText");
            CompanyInformation = TranslationsHelper.GetString("AboutCompanyTINText") + Environment.NewLine + TranslationsHelper.GetString("AboutCompanyREGONText") + Environment.NewLine + TranslationsHelper.GetString("AboutCompanyKRSText");

            // The version suffix is a literal appended after the translated label, not read from
            // the app package.
            VersionNumber = TranslationsHelper.GetString("AboutVersionText") + " 4.1";
        }

        /// <summary>
        /// Rebuilds all three tiles from scratch on each call; each Action calls
        /// WebsiteHelpers.OpenWebsite with a fixed address, and only the first two set IsFullWidth.
        /// </summary>
        private void ConfigureTiles()
        {
            Tiles = new List<TileViewModel>
            {
                new TileViewModel
                {
                    IconUrl = "GARDEVIK.png",
                    Name = TranslationsHelper.GetString("AboutTileProductTitle"),
                    Action = () =>
                    {
                        WebsiteHelpers.OpenWebsite("http://product.example");
                    },
                    PhoneSizeGuests = TileSize.PhoneBig,
                    PhoneSizeAnonymous = TileSize.PhoneBig,
                    IsFullWidth = true
                },

                 new TileViewModel
                {
                    IconUrl = "DALLARA.png",
                    Name = TranslationsHelper.GetString("AboutTileCompanyTitle"),
                    Action = () =>
                    {
                        WebsiteHelpers.OpenWebsite("http://company.example");
                    },
                    PhoneSizeGuests = TileSize.PhoneBig,
                    PhoneSizeAnonymous = TileSize.PhoneBig,
                    IsFullWidth = true
                },

                new TileViewModel
                {
                    IconUrl = "list.png",
                    Name = TranslationsHelper.GetString("AboutPrivacyPolicy"),
                    Action = () =>
                    {
                        WebsiteHelpers.OpenWebsite("http://product.example/privacy-policy.html");
                    },
                    PhoneSizeGuests = TileSize.PhoneLong,
                    PhoneSizeAnonymous = TileSize.PhoneLong
                }
            };
        }


        /// <summary>
        /// ConfigureTiles runs first so that Tiles is filled before Configure reads it; a new
        /// TileManager is created on each call.
        /// </summary>
        public void PrepareTiles(Page page, Grid grid)
        {
            this.ConfigureTiles();

            var manager = new TileManager(grid, page);
            manager.Configure(this.Tiles);
        }

        public void AddItems (StackLayout layout, ContentPage page)
        {
            ConfigureTiles();

            // Clearing first makes repeated calls replace the tiles instead of appending a second
            // set.
            layout.Children.Clear();

            var first = true;
            foreach (var tile in Tiles)
            {
                // Only the first tile gets a 20 left margin and every tile a 20 right margin, so
                // tiles sit 20 apart with 20 at both ends: three 250-wide tiles span 20 + 3 × (250
                // + 20) = 830.
                var tileControl = new Views.Tablet.Controls.TileControl
                {
                    BindingContext = tile,
                    WidthRequest = 250,
                    HeightRequest = 250,
                    Margin = new Thickness(first ? 20 : 0, 0, 20, 0)
                };
                first = false;

                layout.Children.Add(tileControl);
            }
        }
    }
}
