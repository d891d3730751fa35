/*
 * SQLite row for one attraction; Id has no AutoIncrement, so the caller must set it, and a second
 * insert with the same Id violates the primary key.
 */
using SQLite;
using GARDEVIK.Models.API;

namespace GARDEVIK.Models.Database
{
    [Table("Attractions")]
    public class Attraction
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int TourId { get; set; }
        
        public int DayNumber { get; set; }

        public int NameTranslationId { get; set; }

        public int DescriptionTranslationId { get; set; }

        public int PriceTranslationId { get; set; }

        public string ImageName { get; set; }
    }
}
