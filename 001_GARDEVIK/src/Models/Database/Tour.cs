using System;
using SQLite;
using GARDEVIK.Models.API;
using Xamarin.Forms;

namespace GARDEVIK.Models.Database
{
    /// <summary>
    /// Tour record; IsDownloaded starts false for a newly created tour.
    /// </summary>
    [Table("Tours")]
    public class Tour
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int NameTranslationId { get; set; }

        public DateTime StartDate { get; set; }
        
        public int DaysCount { get; set; }
        
        public string AccessCode { get; set; }

        public string Key { get; set; }

        public string ImageName { get; set; }

        public bool IsDownloaded { get; set; } = false;
    }
}
