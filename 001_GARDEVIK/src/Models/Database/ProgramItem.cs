using SQLite;

namespace GARDEVIK.Models.Database
{
    /// <summary>
    /// Program line for one tour day, with a translated name.
    /// </summary>
    [Table("ProgramItems")]
    public class ProgramItem
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        
        public int DayNumber { get; set; }

        public int TourId { get; set; }

        public int NameTranslationId { get; set; }
    }
}
