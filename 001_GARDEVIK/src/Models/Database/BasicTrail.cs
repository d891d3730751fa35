/*
 * SQLite row for a trail whose Id the caller supplies, with its name as a translation id.
 */
using SQLite;

namespace GARDEVIK.Models.Database
{
    [Table("BasicTrails")]
    public class BasicTrail
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int TourId { get; set; }

        public int DayNumber { get; set; }

        public int NameTranslationId { get; set; }

        public int Length { get; set; }
    }
}
