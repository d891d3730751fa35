/*
 * SQLite row for the tour operator's contact data. Name, street, city, country and registration
 * text are stored as translation ids, while postal code, phone, website, email and working hours
 * stay plain strings. Id is generated on insert.
 */
using Newtonsoft.Json;
using SQLite;

namespace GARDEVIK.Models.Database
{
    [Table("TourOperators")]
    public class TourOperator
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int NameTranslationId { get; set; }

        public int StreetTranslationId { get; set; }

        public string PostalCode { get; set; }

        public int CityTranslationId { get; set; }

        public int CountryTranslationId { get; set; }

        public int RegistrationTranslationId { get; set; }

        public string PhoneNumber { get; set; }

        public string WebsiteAddress { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// Working hours are free text, one column per weekday; nothing here parses or checks them.
        /// </summary>
        public string WorkingHoursMonday { get; set; }

        public string WorkingHoursTuesday { get; set; }

        public string WorkingHoursWednesday { get; set; }

        public string WorkingHoursThursday { get; set; }

        public string WorkingHoursFriday { get; set; }

        public string WorkingHoursSaturday { get; set; }

        public string WorkingHoursSunday { get; set; }
    }
}
