/*
 * SQLite row for one point of a trail, linked by TrailId; Id is generated on insert, so points
 * keep no id from the API.
 */
using SQLite;
using GARDEVIK.Models.API;

namespace GARDEVIK.Models.Database
{
    [Table("BasicTrailPoints")]
    public class BasicTrailPoint
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int TrailId { get; set; }

        public int NameTranslationId { get; set; }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public bool IsLinePoint { get; set; }
    }
}
