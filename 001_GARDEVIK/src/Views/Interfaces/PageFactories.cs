using Xamarin.Forms;

namespace GARDEVIK.Views.Interfaces
{
    // Each factory returns the phone page on phones and the tablet page on every other idiom.

    /// <summary>
    /// Creates the first page of the app.
    /// </summary>
    public static class InitializationPageFactory
    {
        public static Page Create() => Device.Idiom == TargetIdiom.Phone ? (Page)new Phone.InitializationPage() : new Tablet.InitializationPage();
    }

    /// <summary>
    /// Creates the home page shown when a tour is stored.
    /// </summary>
    public static class DashboardPageFactory
    {
        public static IDashboardPage Create() => Device.Idiom == TargetIdiom.Phone ? (IDashboardPage)new Phone.DashboardPage() : new Tablet.DashboardPage();
    }

    /// <summary>
    /// Creates the home page shown when no tour is stored.
    /// </summary>
    public static class AnonymousPageFactory
    {
        public static IAnonymousPage Create() => Device.Idiom == TargetIdiom.Phone ? (IAnonymousPage)new Phone.AnonymousPage() : new Tablet.AnonymousPage();
    }

    /// <summary>
    /// Creates the page listing one programme day's items.
    /// </summary>
    public static class ProgramDayPageFactory
    {
        public static IProgramDayPage Create() => Device.Idiom == TargetIdiom.Phone ? (IProgramDayPage)new Phone.ProgramDayPage() : new Tablet.ProgramDayPage();
    }

    /// <summary>
    /// Creates the page listing one day's trails.
    /// </summary>
    public static class MapDayPageFactory
    {
        public static IMapDayPage Create() => Device.Idiom == TargetIdiom.Phone ? (IMapDayPage)new Phone.MapDayPage() : new Tablet.MapDayPage();
    }

    /// <summary>
    /// Creates the map page of one trail.
    /// </summary>
    public static class MapTrailPageFactory
    {
        public static IMapTrailPage Create() => Device.Idiom == TargetIdiom.Phone ? (IMapTrailPage)new Phone.MapTrailPage() : new Tablet.MapTrailPage();
    }

    /// <summary>
    /// Creates the page showing one note's sections.
    /// </summary>
    public static class NotePageFactory
    {
        public static INotePage Create() => Device.Idiom == TargetIdiom.Phone ? (INotePage)new Phone.NotePage() : new Tablet.NotePage();
    }
}
