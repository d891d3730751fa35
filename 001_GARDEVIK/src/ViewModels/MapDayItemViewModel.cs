using System.Windows.Input;

namespace GARDEVIK.ViewModels
{
    /// <summary>
    /// One trail of a day: its id, name and length. CmdTapped is set
    /// after the row is bound, so it notifies.
    /// </summary>
    public class MapDayItemViewModel : AbstractViewModel
    {
        private int trailId;
        private string name;
        private string description;
        private ICommand cmdTapped;

        public int TrailId { get { return this.trailId; } set { if (Equals(this.trailId, value)) { return; } this.trailId = value; OnPropertyChanged("TrailId"); } }
        public string Name { get { return this.name; } set { if (Equals(this.name, value)) { return; } this.name = value; OnPropertyChanged("Name"); } }
        public string Description { get { return this.description; } set { if (Equals(this.description, value)) { return; } this.description = value; OnPropertyChanged("Description"); } }
        public ICommand CmdTapped { get { return this.cmdTapped; } set { if (this.cmdTapped == value) { return; } this.cmdTapped = value; OnPropertyChanged("CmdTapped"); } }
    }
}
