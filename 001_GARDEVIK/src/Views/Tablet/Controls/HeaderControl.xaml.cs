/*
 * Header view whose XAML binds to its own bindable HeaderTitle property, so a page can set the
 * title through the property or a binding.
 */
using System;
using Xamarin.Forms;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class HeaderControl : ContentView
    {
        #region Properties

        /// <summary>
        /// Default is an empty string, so the getter returns "" rather than null until a value is
        /// assigned.
        /// </summary>
        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create("HeaderTitle", typeof(string), typeof(HeaderControl), "");

        public string HeaderTitle
        {
            get { return (string)GetValue(HeaderTitleProperty); }
            set
            {
                // Exact, case-sensitive comparison; an identical title returns early without
                // storing or raising a change notification.
                if (String.Equals(HeaderTitle, value, StringComparison.Ordinal)) return;
                SetValue(HeaderTitleProperty, value);
                OnPropertyChanged("HeaderTitle");
            }
        }

        #endregion

        #region Constructors

        public HeaderControl()
        {
            InitializeComponent();

            // Binding to itself lets the XAML resolve HeaderTitle, and the control no longer
            // inherits its parent's binding context.
            BindingContext = this;
        }

        #endregion
    }
}
