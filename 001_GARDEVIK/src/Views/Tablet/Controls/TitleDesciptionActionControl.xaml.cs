/*
 * Code-behind for a tablet content view that loads its XAML layout and implements
 * ITitleDesciptionActionControl.
 */
using GARDEVIK.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Tablet.Controls
{
    public partial class TitleDesciptionActionControl : ContentView, ITitleDesciptionActionControl
    {
        public TitleDesciptionActionControl()
        {
            // Builds the elements declared in the paired XAML; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
