using System.Windows.Input;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// One day of the programme: its number, title and the names of its items. CmdTapped is set
    /// after the row is bound, so it notifies.
    /// </summary>
    public class ProgramDaysItemViewModel : AbstractViewModel
    {
        private int dayNumber;
        private string name;
        private string description;
        private ICommand cmdTapped;

        public int DayNumber { get { return this.dayNumber; } set { if (Equals(this.dayNumber, value)) { return; } this.dayNumber = value; OnPropertyChanged("DayNumber"); } }
        public string Name { get { return this.name; } set { if (Equals(this.name, value)) { return; } this.name = value; OnPropertyChanged("Name"); } }
        public string Description { get { return this.description; } set { if (Equals(this.description, value)) { return; } this.description = value; OnPropertyChanged("Description"); } }
        public ICommand CmdTapped { get { return this.cmdTapped; } set { if (this.cmdTapped == value) { return; } this.cmdTapped = value; OnPropertyChanged("CmdTapped"); } }
    }
}
