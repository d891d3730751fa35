/*
 * SQLite row for a tour note whose Id the caller sets, with its name as a translation id.
 */
using SQLite;

namespace GARDEVIK.Models.Database
{
    [Table("Notes")]
    public class Note
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int TourId { get; set; }

        public int NameTranslationId { get; set; }

        public string Icon { get; set; }
    }
}
