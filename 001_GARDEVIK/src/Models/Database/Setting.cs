/*
 * Key/value SQLite row; the Unique index on Key makes a second insert with the same key fail.
 */
using SQLite;

namespace GARDEVIK.Models.Database
{
    [Table("Settings")]
    public class Setting
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Unique]
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
