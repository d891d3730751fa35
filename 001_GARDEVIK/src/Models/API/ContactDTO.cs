using Newtonsoft.Json;

namespace GARDEVIK.Models.API
{
    /// <summary>
    /// Description of contact information.
    /// </summary>
    public class ContactDTO
    {
        /// <summary>
        /// Translated name of a contact.
        /// </summary>
        [JsonProperty (PropertyName = "name")]
        public TranslationDTO Name { get; set; }

        /// <summary>
        /// Translated name of a street.
        /// </summary>
        [JsonProperty(PropertyName = "street")]
        public TranslationDTO Street { get; set; }

        /// <summary>
        /// A postal code.
        /// </summary>
        [JsonProperty(PropertyName = "postal_code")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Translated name of a city.
        /// </summary>
        [JsonProperty(PropertyName = "city")]
        public TranslationDTO City { get; set; }

        /// <summary>
        /// Translated name of a country.
        /// </summary>
        [JsonProperty(PropertyName = "country")]
        public TranslationDTO Country { get; set; }

        /// <summary>
        /// Business registration.
        /// </summary>
        [JsonProperty(PropertyName = "registration")]
        public TranslationDTO Registration { get; set; }

        /// <summary>
        /// Telephone number.
        /// </summary>
        [JsonProperty(PropertyName = "phone_number")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Website address.
        /// </summary>
        [JsonProperty(PropertyName = "website_address")]
        public string WebsiteAddress { get; set; }

        /// <summary>
        /// Email address.
        /// </summary>
        [JsonProperty(PropertyName = "email_address")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Working hours on monday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_monday")]
        public string WorkingHoursMonday { get; set; }

        /// <summary>
        /// Working hours on tuesday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_tuesday")]
        public string WorkingHoursTuesday { get; set; }

        /// <summary>
        /// Working hours on wednesday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_wednesday")]
        public string WorkingHoursWednesday { get; set; }

        /// <summary>
        /// Working hours on thursday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_thursday")]
        public string WorkingHoursThursday { get; set; }

        /// <summary>
        /// Working hours on friday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_friday")]
        public string WorkingHoursFriday { get; set; }

        /// <summary>
        /// Working hours on saturday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_saturday")]
        public string WorkingHoursSaturday { get; set; }

        /// <summary>
        /// Working hours on sunday.
        /// </summary>
        [JsonProperty(PropertyName = "working_hours_sunday")]
        public string WorkingHoursSunday { get; set; }
    }
}
