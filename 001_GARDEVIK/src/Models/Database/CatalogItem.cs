using SQLite;

namespace GARDEVIK.Models.Database
{
    /// <summary>
    /// Catalog entry; name, description and minimum price are Translation row ids.
    /// </summary>
    [Table("CatalogItems")]
    public class CatalogItem
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int NameTranslationId { get; set; }

        public int DescriptionTranslationId { get; set; }

        public int MinimumPriceTranslationId { get; set; }

        public string ImageName { get; set; }

        public string WebsiteAddress { get; set; }       
    }
}
