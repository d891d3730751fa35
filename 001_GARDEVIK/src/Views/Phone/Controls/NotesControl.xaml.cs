/*
 * A Xamarin.Forms content view whose layout comes from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GARDEVIK.Views.Phone.Controls
{
    public partial class NotesControl : ContentView
    {
        public NotesControl()
        {
            InitializeComponent();
        }
    }
}
