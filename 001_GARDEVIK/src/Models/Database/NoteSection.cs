/*
 * SQLite row for one section of a note, tied to it by NoteId, with name and text as translation
 * ids and an image name.
 */
using SQLite;

namespace GARDEVIK.Models.Database
{
    [Table("NoteSections")]
    public class NoteSection
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int NoteId { get; set; }

        public int NameTranslationId { get; set; }

        public int TextTranslationId { get; set; }

        public string ImageName { get; set; }
    }
}
