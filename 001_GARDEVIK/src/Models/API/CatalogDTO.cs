/*
 * Catalog response body that extends ResultDTO with the catalog's last modification time, its item
 * list and a contact block, each read from the named JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    public class CatalogDTO : ResultDTO
    {
        [JsonProperty("last_modification_date")]
        public DateTime LastModificationDate { get; set; }

        [JsonProperty("catalog_items")]
        public List<CatalogItemDTO> CatalogItems { get; set; }

        [JsonProperty("contact")]
        public ContactDTO Contact { get; set; }
    }
}
