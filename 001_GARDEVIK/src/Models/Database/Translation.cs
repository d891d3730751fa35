using Newtonsoft.Json;
using SQLite;


namespace GARDEVIK.Models.Database
{
    /// <summary>
    /// One text in each supported language; other tables refer to it by Id in their
    /// ...TranslationId fields.
    /// </summary>
    [Table("Translations")]
    public class Translation
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public string DE { get; set; }

        public string EN { get; set; }

        public string PL { get; set; }

        public string RU { get; set; }

        public string UA { get; set; }
    }
}
