/*
 * Replaces the locally stored tour with a fresh copy fetched from the server by access code, and
 * reports its progress through a bindable message. DownloadTourData first calls the update
 * endpoint. If there is no reply or the reply carries an error code, it shows a dialog on Page and
 * returns false before anything in the database is touched. Otherwise it deletes the stored rows,
 * inserts the tour and then its program items, trails with points, attractions, notes with
 * sections and alarm numbers, and finally flags the tour as downloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using GARDEVIK.Models;
using GARDEVIK.Models.API;
using GARDEVIK.Models.Database;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace GARDEVIK.ViewModels
{
    public class UpdateViewModel: INotifyPropertyChanged
    {
        #region Private Properties
        /// <summary>
        /// Backing field for ProgressMessage; it is set at the start of each download stage.
        /// </summary>
        private string progressMessage;
        /// <summary>
        /// Backing field for Page, the page that hosts the error dialogs in DownloadTourData.
        /// </summary>
        private Page page;
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter raises PropertyChanged only when the text actually differs, so setting the
        /// same stage message twice notifies nobody.
        /// </summary>
        public string ProgressMessage
        {
            get
            {
                return this.progressMessage;
            }

            set
            {
                if (this.progressMessage != value)
                {
                    this.progressMessage = value;
                    this.OnPropertyChanged("ProgressMessage");
                }
            }
        }

        public Page Page
        {
            get
            {
                return this.page;
            }

            set
            {
                if (this.page != value)
                {
                    this.page = value;
                    this.OnPropertyChanged("Page");
                }
            }
        }

        /// <summary>
        /// Looked up on every read and never announced through PropertyChanged, so a binding picks
        /// up a language change only when it reads the value again.
        /// </summary>
        public string HeaderTitle => TranslationsHelper.GetString("UpdateHeaderTitle");
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true only when every stage has run; false means a dialog was already shown and
        /// the stored data is unchanged.
        /// </summary>
        public async Task<bool> DownloadTourData(string accessCode, bool isScanned)
        {
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressInitial");
            var connection = new SQLiteAsyncConnection(Configuration.DATABASE_NAME, true);

            // The request carries the access code, a fixed tid value and this device's code; the
            // reply is deserialized into an UpdateDTO.
            var updateDTO = await APIHelpers.Get<UpdateDTO>(string.Format("update?code={0}&tid={1}&did={2}", accessCode, 2, DeviceCode.Get()));
            // A null result is treated as a missing connection rather than a server error.
            if (updateDTO == null)
            {
                await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("NoInternetConnectionTitle"), TranslationsHelper.GetString("NoInternetConnectionContent"), this.Page);
                return false;
            }
            // Each known error code selects a translation key for the dialog text, and any other
            // code falls back to the unknown-error key. For example, DEVICES_LIMIT_REACHED shows
            // the text stored under UpdateTourDevicesLimitReached.
            if (updateDTO.ErrorCode != null)
            {
                string explanation = string.Empty;
                switch (updateDTO.ErrorCode)
                {
                    case ErrorCodeEnum.INCORRECT_CODE:
                        explanation = "UpdateTourIncorrectCode";
                        break;

                    case ErrorCodeEnum.DEVICES_LIMIT_REACHED:
                        explanation = "UpdateTourDevicesLimitReached";
                        break;

                    case ErrorCodeEnum.TOUR_INACTIVE:
                        explanation = "UpdateTourInactiveTour";
                        break;

                    case ErrorCodeEnum.TOUR_OPERATOR_INACTIVE:
                        explanation = "UpdateTourInactiveOperator";
                        break;

                    default:
                        explanation = "UpdateTourUnknownError";
                        break;
                }
                await DialogHelpers.ShowWithOK(TranslationsHelper.GetString("UpdateTourErrorTitle"), TranslationsHelper.GetString(explanation), this.Page);
                return false;
            }

            //Get a list of all existing ProgramItems, Attractions, AlarmNumbers, BasicTrails and BasicTrailPoints and delete them to avoid duplicates
            var existingProgramItems = await connection.Table<ProgramItem>().ToListAsync();
            // Deletions run one table at a time, and each child table is cleared before its
            // parent.
            await this.DeleteAll(connection, existingProgramItems);
            var existingAttractions = await connection.Table<Attraction>().ToListAsync();
            await this.DeleteAll(connection, existingAttractions);
            var existingAlarmNumbers = await connection.Table<AlarmNumber>().ToListAsync();
            await this.DeleteAll(connection, existingAlarmNumbers);
            var existingBasicTrails = await connection.Table<BasicTrail>().ToListAsync();
            var existingBasicTrailsIds = existingBasicTrails.Select(t => t.Id).ToList();
            // Only points whose TrailId matches a stored trail are removed, so the ids are
            // gathered before the trails themselves are deleted.
            var existingBasicTrailPoints = await connection.Table<BasicTrailPoint>().Where(p => existingBasicTrailsIds.Contains(p.TrailId)).ToListAsync();
            await this.DeleteAll(connection, existingBasicTrailPoints);
            await this.DeleteAll(connection, existingBasicTrails);
            var existingNotes = await connection.Table<Note>().ToListAsync();
            var existingNotesIds = existingNotes.Select(n => n.Id).ToList();
            // Sections are selected by the ids of the stored notes, the same way trail points are
            // selected by trail ids.
            var existingNoteSections = await connection.Table<NoteSection>().Where(s => existingNotesIds.Contains(s.NoteId)).ToListAsync();
            await this.DeleteAll(connection, existingNoteSections);
            await this.DeleteAll(connection, existingNotes);
            var existingTours = await connection.Table<Tour>().ToListAsync();
            // The tour goes last because every other deleted table refers to it through TourId or
            // through a parent row.
            await this.DeleteAll(connection, existingTours);

            // One client is shared by every image download in this method.
            HttpClient httpClient = new HttpClient();

            //Add the Tour to the database
            var tour = new Tour();
            // SaveTranslation returns an id, and the entity keeps only that id rather than the
            // text.
            tour.NameTranslationId = await LanguageHelpers.SaveTranslation(updateDTO.Name, connection);
            tour.Key = updateDTO.Key;
            // The stored value is the name that Download returns, not the URL.
            tour.ImageName = await APIHelpers.Download(httpClient, updateDTO.ImageUrl);
            tour.StartDate = updateDTO.StartDate;
            tour.DaysCount = updateDTO.DaysCount;
            tour.AccessCode = accessCode;
            await connection.InsertAsync(tour);
            // The id is read after InsertAsync, so it depends on the insert filling in the key;
            // every child row below uses it as TourId.
            int tourId = tour.Id;

            //Add all ProgramItems to the database
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressProgram");
            // Program items have no children, so they are gathered across all days and written in
            // one batch.
            var allProgramItems = new List<ProgramItem>();
            foreach (var dayDTO in updateDTO.Days)
            {
                int dayNumber = dayDTO.Number;
                foreach (var programItemDTO in dayDTO.ProgramItems)
                {
                    var programItem = new ProgramItem();
                    programItem.TourId = tourId;
                    programItem.DayNumber = dayNumber;
                    programItem.NameTranslationId = await LanguageHelpers.SaveTranslation(programItemDTO.Name, connection);
                    allProgramItems.Add(programItem);
                }
            }
            await connection.InsertAllAsync(allProgramItems);

            //Add all BasicTrail to the database, including the BasicTrailPoints
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressTrails");
            var allTrailPoints = new List<BasicTrailPoint>();
            foreach (var trailDTO in updateDTO.BasicTrails)
            {
                var trail = new BasicTrail();
                // The trail keeps the server's id, and it is inserted on its own before its points
                // so that trail.Id is set when the points refer to it.
                trail.Id = trailDTO.Id;
                trail.TourId = tourId;
                trail.DayNumber = trailDTO.DayNumber;
                trail.NameTranslationId = await LanguageHelpers.SaveTranslation(trailDTO.Name, connection);
                trail.Length = trailDTO.Length;
                await connection.InsertAsync(trail);

                foreach (var trailPointDTO in trailDTO.Points)
                {
                    var trailPoint = new BasicTrailPoint();
                    trailPoint.TrailId = trail.Id;
                    trailPoint.IsLinePoint = trailPointDTO.IsLinePoint;
                    trailPoint.Latitude = trailPointDTO.Latitude;
                    trailPoint.Longitude = trailPointDTO.Longitude;
                    trailPoint.NameTranslationId = await LanguageHelpers.SaveTranslation(trailPointDTO.Name, connection);
                    allTrailPoints.Add(trailPoint);
                }
            }
            // The points of all trails are written together only after every trail row exists.
            await connection.InsertAllAsync(allTrailPoints);

            //Add all Attractions to the database
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressAttractions");
            var allAttractions = new List<Attraction>();
            foreach (var attractionDTO in updateDTO.Attractions)
            {
                var attraction = new Attraction();
                // Attractions keep the server's id, and each one stores three translation ids plus
                // one downloaded image.
                attraction.Id = attractionDTO.Id;
                attraction.TourId = tourId;
                attraction.DayNumber = attractionDTO.DayNumber;
                attraction.NameTranslationId = await LanguageHelpers.SaveTranslation(attractionDTO.Name, connection);
                attraction.DescriptionTranslationId = await LanguageHelpers.SaveTranslation(attractionDTO.Description, connection);
                attraction.PriceTranslationId = await LanguageHelpers.SaveTranslation(attractionDTO.Price, connection);
                // Each attraction's image is downloaded in turn, inside the loop, before the batch
                // insert below.
                attraction.ImageName = await APIHelpers.Download(httpClient, attractionDTO.ImageUrl);
                allAttractions.Add(attraction);
            }
            await connection.InsertAllAsync(allAttractions);

            //Add all Notes to the database
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressNotes");
            var allSections = new List<NoteSection>();
            foreach (var noteDTO in updateDTO.Notes)
            {
                var note = new Note();
                // Notes follow the same pattern as trails: server id, own insert, then sections
                // that point at note.Id.
                note.Id = noteDTO.Id;
                note.TourId = tourId;
                note.Icon = noteDTO.Icon;
                note.NameTranslationId = await LanguageHelpers.SaveTranslation(noteDTO.Name, connection);
                await connection.InsertAsync(note);

                foreach (var sectionDTO in noteDTO.Sections)
                {
                    var section = new NoteSection();
                    section.NoteId = note.Id;
                    section.NameTranslationId = await LanguageHelpers.SaveTranslation(sectionDTO.Name, connection);
                    section.TextTranslationId = await LanguageHelpers.SaveTranslation(sectionDTO.Text, connection);
                    // Every section downloads its own image through the shared client.
                    section.ImageName = await APIHelpers.Download(httpClient, sectionDTO.ImageUrl);
                    allSections.Add(section);
                }
            }
            // All sections of all notes are inserted in one batch.
            await connection.InsertAllAsync(allSections);

            //Add all AlarmNumbers to the database
            this.ProgressMessage = TranslationsHelper.GetString("UpdateProgressAlarmNumbers");
            var allAlarmNumbers = new List<AlarmNumber>();
            // Alarm numbers take no id from the server; they are linked only through tourId.
            foreach (var alarmDTO in updateDTO.AlarmNumbers)
            {
                var alarm = new AlarmNumber();
                alarm.NameTranslationId = await LanguageHelpers.SaveTranslation(alarmDTO.Name, connection);
                alarm.TourId = tourId;
                alarm.Icon = alarmDTO.Icon;
                alarm.Phone = alarmDTO.Phone;
                allAlarmNumbers.Add(alarm);
            }
            await connection.InsertAllAsync(allAlarmNumbers);

            //Mark the tour as downloaded
            tour.IsDownloaded = true;
            await connection.UpdateAsync(tour);

            return true;
        }

        //Delete all objects from a list from the provided database
        private async Task DeleteAll<T>(SQLiteAsyncConnection connection, List<T> objects)
        {
            // Each row is deleted with its own DeleteAsync call in list order, and an empty list
            // deletes nothing.
            foreach (var o in objects)
            {
                await connection.DeleteAsync(o);
            }
        }
        #endregion

        public UpdateViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is checked first because raising an event that has no subscribers would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
