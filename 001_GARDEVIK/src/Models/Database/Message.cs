using System;
using SQLite;

namespace GARDEVIK.Models.Database
{
    /// <summary>
    /// Message with translated subject and content, and a read flag kept locally.
    /// </summary>
    [Table("Messages")]
    public class Message
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int SubjectTranslationId { get; set; }

        public int ContentTranslationId { get; set; }
        
        public DateTime SentDate { get; set; }

        public bool IsRead { get; set; }
    }
}
