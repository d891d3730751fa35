/*
 * SQLite row for an alarm number; Id is generated on insert, TourId groups rows by tour, and the
 * name is held as a translation id.
 */
using Newtonsoft.Json;
using SQLite;
using GARDEVIK.Models.API;

namespace GARDEVIK.Models.Database
{
    [Table("AlarmNumbers")]
    public class AlarmNumber
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int TourId { get; set; }
        
        public int NameTranslationId { get; set; }

        public string Phone { get; set; }

        public string Icon { get; set; }
    }
}
