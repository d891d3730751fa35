/*
 * Xamarin.Forms view implementing ITitleDesciptionActionControl, whose content is defined by its
 * paired XAML markup.
 */
namespace GARDEVIK.Views.Phone.Controls {
    using GARDEVIK.Views.Interfaces;
    using Xamarin.Forms;
    
    
    public partial class TitleDesciptionActionControl : ContentView, ITitleDesciptionActionControl {
        
        public TitleDesciptionActionControl() {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            this.InitializeComponent();
        }
    }
}
