/*
 * Loads XML translation files from a directory, keeps the culture codes each file declares, and
 * lets callers switch the active translation by code. The constructor runs LoadTranslations, which
 * passes each file to LoadTranslation. LoadTranslation deserializes the file, checks its culture
 * list in CheckCultures, and appends it to the private list. The accepted codes go into
 * AvailableTranslations. SetCulture looks a code up in that collection and picks the translation
 * that declares it. StoreTemplate writes a sample file, and the property setters raise
 * PropertyChanged for data binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using Localization;
using Localization.Exceptions;
using WeldaRo.Localization;

namespace WeldaRo.Localization
{
    /// <summary>
    /// LocalizationService
    /// </summary>
    public class LocalizationService : INotifyPropertyChanged
    {
        #region fields

        /// <summary>
        /// Every translation that loaded without error, in load order; the first one becomes the
        /// default language.
        /// </summary>
        private List<Translation> translations;

        #region AvailableTranslations-Property

        /// <summary>
        /// Culture codes from all accepted files; CheckCultures rejects any code already present,
        /// so no two loaded files share a code.
        /// </summary>
        private ObservableCollection<string> availableTranslations;

        /// <summary>Available translations</summary>
        public ObservableCollection<string> AvailableTranslations
        {
            get { return availableTranslations; }
            private set
            {
                availableTranslations = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CurrentCulture-Property

        /// <summary>
        /// Stays null until the first successful SetCulture call, since the constructor only sets
        /// CurrentLanguage.
        /// </summary>
        private string currentCulture;

        /// <summary>Current selected culture string in format xx-YY</summary>
        public string CurrentCulture
        {
            get { return currentCulture; }
            private set
            {
                currentCulture = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region CurrentTranslation-Property

        private Translation currentLanguage;

        /// <summary>Current selected translation</summary>
        public Translation CurrentLanguage
        {
            get { return currentLanguage; }
            private set
            {
                currentLanguage = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #endregion

        public LocalizationService(string languageDir)
        {
            translations = new List<Translation>();
            availableTranslations = new ObservableCollection<string>();

            // Codes are added to the collection in place rather than through the private setter,
            // so this handler raises the notification with an explicit name; CallerMemberName
            // would supply the constructor's name here instead.
            availableTranslations.CollectionChanged += (s, e) => this.OnPropertyChanged("AvailableTranslations");

            LoadTranslations(languageDir);
            // ElementAt(0) throws if no file was loaded, for instance when every file was rejected
            // as invalid, so the directory must hold at least one valid file.
            CurrentLanguage = translations.ElementAt(0); // default language
        }

        /// <summary>Save current translation</summary>
        /// <param name="culture">neutral translation name:
        /// us, de, fr</param>
        public void SetCulture(string culture)
        {
            // Repeating the current code does nothing; because CurrentCulture starts as null, the
            // first call with a real code always goes on.
            if (CurrentCulture == culture) return;

            if (!CultureExists(culture))
            {
                // An unknown code leaves culture and translation unchanged and shows the text the
                // current translation holds under this key.
                MessageBox.Show(CurrentLanguage["MessageBox_UnsupportedLanguage"]);
                return;
            }

            CurrentCulture = culture;
            // CheckCultures gives each code to one file only, so the first match is the only one;
            // for example, with one file declaring de, at and ch, SetCulture("at") selects that
            // file.
            CurrentLanguage = translations.First(x => x.Cultures.Culture.Contains(culture));
        }

        #region privat stuff

        /// <summary>Provides information about the existence of a translations
        /// </summary>
        /// <param name="culture">to chech</param>
        /// <returns>true if translation exists, else false</returns>
        private bool CultureExists(string culture)
        {
            // The comparison is case-sensitive, so "DE" and "de" count as different codes.
            return availableTranslations.Contains(culture);
        }

        /// <summary> Loads translations from translations-dir </summary>
        private void LoadTranslations(string translationDir)
        {
            if (!Directory.Exists(translationDir))
            {
                throw new NoTranslationsFoundException(translationDir);
            }

            // Every file directly in the folder is tried, whatever its extension; subfolders are
            // not searched.
            string[] translationFiles = Directory.GetFiles(translationDir);
            if (translationFiles.Length == 0)
            {
                throw new NoTranslationsFoundException(translationDir);
            }

            foreach (string file in translationFiles)
            {
                // Only files rejected as invalid translations are skipped silently; other
                // exceptions, such as an unreadable file or XML the serializer cannot read, escape
                // and end the constructor.
                try
                {
                    LoadTranslation(file);
                }
                catch (InvalidPatternOfTranslationFile)
                {
                }
            }
        }

        /// <summary> Loads one localization file </summary>
        private void LoadTranslation(string file)
        {
            Translation translation;
            CultureList cultures;

            // deserialise translation file
            using (FileStream fs = File.OpenRead(file))
            using (XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                // The reader above ignores DTDs and has no resolver, so no external entities or
                // documents are fetched while parsing.
                var x = new XmlSerializer(typeof(Translation));
                translation = x.Deserialize(reader) as Translation;
            }

            if (translation == null)
            {
                throw new InvalidPatternOfTranslationFile(file, "cannot be parsed");
            }

            cultures = translation.Cultures;
            // Culture checks run before the file is added, so a rejected file contributes neither
            // its codes nor its translation.
            CheckCultures(file, cultures);

            // serialize string-matches into dictionary
            translation.ConvertToMap();

            translations.Add(translation);
        }

        /// <summary> Checks the availability of cultures
        /// </summary>
        /// <param name="filePath">culture files path</param>
        /// <param name="cultures">CultureList</param>
        private void CheckCultures(string filePath, CultureList cultures)
        {
            if (cultures == null)
            {
                throw new InvalidPatternOfTranslationFile(filePath, "no cultures element specified");
            }

            if (cultures.Culture == null)
            {
                throw new InvalidPatternOfTranslationFile(filePath, "no cultures element specified");
            }

            if (0 == cultures.Culture.Count)
            {
                throw new InvalidPatternOfTranslationFile(filePath, "no cultures element specified");
            }

            // A code already claimed by an earlier file is rejected, and so is the same code listed
            // twice in one file. All codes are checked before any is added, so a rejected file
            // lists none.
            foreach (string culture in cultures.Culture)
            {
                // Example: codes de, at, de give IndexOf("de") 0 and LastIndexOf("de") 2, so the
                // file is rejected; if an earlier file already added de, the first test rejects it
                // instead.
                if (CultureExists(culture) || cultures.Culture.IndexOf(culture) != cultures.Culture.LastIndexOf(culture))
                {
                    throw new InvalidPatternOfTranslationFile(filePath, "language has multiple translations");
                }
            }

            cultures.Culture.ForEach(availableTranslations.Add);
        }

        public void StoreTemplate(string path)
        {
            // The template declares de, at and ch with one sample item, giving the XML shape that
            // LoadTranslation reads.
            Translation template = new Translation()
            {
                Cultures = new CultureList()
                {
                    Culture = new List<string> { "de", "at", "ch" },
                },
                Translations = new TranslationList()
                {
                    Items = new List<TranslationItem>()
                    {
                        new TranslationItem() { Key = "Create_Title", Value = "value" },
                    }
                }
            };

            try
            {
                // Missing parent folders are created first; File.Create then overwrites any
                // existing file at this path.
                if (!new FileInfo(path).Directory.Exists)
                {
                    Directory.CreateDirectory(new FileInfo(path).Directory.ToString());
                }

                using (FileStream fs = File.Create(path))
                {
                    var x = new XmlSerializer(typeof(Translation));
                    x.Serialize(fs, template);
                }
            }
            catch (Exception exception)
            {
                // Failures are written to the console and passed on to the caller.
                string identifier = "Localizatization save";
                string bannerLine = "=================== " + identifier + " ===================";
                Console.WriteLine(bannerLine);
                Console.WriteLine($"Exception thrown in {identifier}");
                Console.WriteLine($"\tType: {exception.GetType().FullName}");
                Console.WriteLine($"\tMessage: {exception.Message}");
                if (exception.InnerException != null)
                {
                    Console.WriteLine("Inner exception:");
                    Console.WriteLine($"\tType: {exception.InnerException.GetType().FullName}");
                    Console.WriteLine($"\tMessage: {exception.InnerException.Message}");
                }
                // The closing rule is as long as the opening banner, so the two line up.
                Console.WriteLine(new string('=', bannerLine.Length));
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter raises a change
        /// for itself.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
