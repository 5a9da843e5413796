/*
 * Loads every language XML file once at construction and serves text lookups from the selected
 * language. The constructor fills Languages; ChangeCurrentLanguage then sets CurrentLanguage, and
 * Read and GetCurrentLanguageInfo need that selection to exist first. A real change of language
 * publishes a Language-action event through the Prism aggregator; the culture fallback publishes
 * nothing.
 */
using CommonLib.Helpers;
using CommonLib.Languages.Entities;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prism.Events;
using System.Globalization;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using Event;

namespace CommonLib.Languages
{
    public class LanguageInstance
    {
        internal IEventAggregator _event;

        internal LanguageEntity CurrentLanguage;
        internal List<LanguageEntity> Languages;

        private const string BasePath = "Languages\\";

        public LanguageInstance(IEventAggregator @event)
        {
            this._event = @event;
            // "Languages\\" is a relative path, so DirectoryInfo resolves it against the process's
            // current directory; if that folder is missing, GetFiles throws.
            Languages = GetAllLanguagesXML(BasePath);
        }

        private List<LanguageEntity> GetAllLanguagesXML(string path)
        {
            List<LanguageEntity> languages = new List<LanguageEntity>();

            DirectoryInfo di = new DirectoryInfo(path);
            FileInfo[] allFiles = di.GetFiles();
            foreach (var fileInfo in allFiles)
            {
                // The extension test is ordinal and case-sensitive, so a file named "en.XML" is
                // skipped.
                if (fileInfo.Exists && fileInfo.Extension.Equals(".xml"))
                {
                    BookList list = XmlHelper.ReadXML<BookList>(fileInfo.FullName);
                    var hashTable = new Dictionary<string, string>();

                    // A file with no Display elements gives a language with no texts.
                    foreach (var item in list.Display ?? new BookListDisplay[0])
                    {
                        // Dictionary.Add throws on a duplicate key or a null key, so one bad
                        // Display entry stops the whole constructor.
                        hashTable.Add(item.Key, item.Value);
                    }

                    languages.Add(
                        new LanguageEntity(hashTable, list.Key));

                }
            }
            return languages;
        }

        public void ChangeCurrentLanguage(string key)
        {
            var language = Languages.Where(x => x.Key == key).FirstOrDefault();
            // Choosing the language already in use publishes nothing, so subscribers refresh only
            // on an actual change.
            if (language != null && CurrentLanguage != language)
            {
                CurrentLanguage = language;
                _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity {
                    Action = ActionEnum.Language,
                    Message = "Change Language"
                });
            }
            else if (language == null)
            {
                // Fallback for an unknown key: match the lowercased system culture, such as
                // "en-us".
                var culture = CultureInfo.CurrentCulture.Name.ToLower();

                // The loop does not break, so when several languages match the culture, the last
                // one in the list wins.
                foreach (var item in Languages)
                {
                    if (item.Key.Equals(culture))
                        CurrentLanguage = item;
                } 

                // Keeps any earlier selection and otherwise takes the first loaded file; with no
                // language files loaded, First throws InvalidOperationException.
                if (CurrentLanguage == null)
                    CurrentLanguage = Languages.First();

            }
        }

        /// <summary>
        /// Works only after ChangeCurrentLanguage has set CurrentLanguage; a key missing from the
        /// file returns string.Empty rather than throwing.
        /// </summary>
        public string Read(string key)
        {
            return CurrentLanguage.KeyValues.ContainsKey(key) ? CurrentLanguage.KeyValues[key] : string.Empty;
        }



        /// <summary>
        /// Builds one entry per loaded language, in file enumeration order, with names from
        /// LanguageInfoEnitiy.
        /// </summary>
        public List<LanguageInfoEnitiy> GetLanguageKeys()
        {
            List<LanguageInfoEnitiy> info = new List<LanguageInfoEnitiy>();
            foreach (var item in Languages)
            {
                info.Add(new LanguageInfoEnitiy(item.Key));
            }

            return info;

        }

        public LanguageInfoEnitiy GetCurrentLanguageInfo()
        {
            return new LanguageInfoEnitiy(CurrentLanguage.Key);
        }


    }
}
