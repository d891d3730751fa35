namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// One programme item of a day.
    /// </summary>
    public class ProgramDayItemViewModel : AbstractViewModel
    {
        private string name;

        public string Name { get { return this.name; } set { if (Equals(this.name, value)) { return; } this.name = value; OnPropertyChanged("Name"); } }
    }
}
