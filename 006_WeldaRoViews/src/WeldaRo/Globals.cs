/*
 * Holds process-wide static state for the plugin: assembly location and version, localization and
 * settings services, layered caches, the Allplan version with its change event, and an error
 * event. CheckCentralCache and IsVersionValid each fetch a JSON document synchronously through
 * GetPlainCommand backed by MemoryCache. The first clears FileCache when the published CAD data
 * version changes, and the second grades this build against a published version file.
 * VersionValidity caches that grade lazily, using whatever AllplanVersion holds at its first
 * successful read.
 */
using DataService.Commands.GetPlain;
using DataService.Requests;
using ModelStore;
using Newtonsoft.Json;
using Ixlavio.Global.BlobSASClient;
using WeldaRo.Localization;
using WeldaRo.Settings;
using WeldaRo.Util;
using WeldaRo.Views;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace WeldaRo
{
    public class Globals
    {
        public static String AssemblyPath
        {
            get => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static String Version
        {
            get => Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
        }


        public static PaletteView Palette { get; set; } = null;

        /// <summary>
        /// Translations are read from Plugins\Ixlavio\Translations under the directory of this
        /// assembly.
        /// </summary>
        public static LocalizationService Localization { get; set; } = new LocalizationService(Path.Combine(AssemblyPath, @"Plugins\Ixlavio\Translations"));

        public static SettingsService Settings { get; set; } = new SettingsService(null);

        public static MemoryStore MemoryCache { get; private set; } = new MemoryStore();
        public static FileStore FileCache      { get; private set; } = new FileStore(null);
        public static FileStore ProjectCache   { get; private set; } = new FileStore(null);
        /// <summary>
        /// Static initializers run in textual order, so ProjectCache and FileCache are already
        /// built when these MultiStores receive them; moving these lines above them would pass
        /// null.
        /// </summary>
        public static MultiStore ModelCache    { get; private set; } = new MultiStore(ProjectCache, FileCache);
        public static MultiStore RequestsCache { get; private set; } = new MultiStore(MemoryCache, FileCache);

        public static dynamic AttributeQuery = null;

        private static String allplanVersion = null;
        public static event Action AllplanVersionChanged = null;

        public static String AllplanVersion
        {
            get => allplanVersion;
            // Raises AllplanVersionChanged on every assignment, even when the value is unchanged.
            set
            {
                allplanVersion = value;

                if(AllplanVersionChanged != null)
                    AllplanVersionChanged();
            }
        }

        private static int? versionValidity = null;
        /// <summary>
        /// A failed check leaves the cached value null, so the next read calls IsVersionValid
        /// again; until one succeeds this returns 0, the same value used for "outdated but before
        /// the soft warning date".
        /// </summary>
        public static int VersionValidity
        {
            get
            {
                if (versionValidity == null)
                {
                    versionValidity = IsVersionValid();
                }

                // Check if it is still null after trying to initialize it
                return versionValidity == null ? 0 : (int) versionValidity;
            }
        }

        private static SASClient blobClient = new SASClient("https://analytics-sas.vendor.example", "analyticsdata", "<ANALYTICS_SAS_KEY>");

        #region Events
        public static event Action<Exception> ErrorEncountered = null;

        /// <summary>
        /// Logs the exception, then notifies subscribers; an exception thrown by a handler is
        /// caught and logged, so the caller never sees it.
        /// </summary>
        public static void InvokeErrorEncountered(Exception e)
        {
            try
            {
                Exceptions.PrintException($"Globals.InvokeErrorEncountered", e, true);
                System.Console.WriteLine("Invoking ErrorEncountered");
                ErrorEncountered?.Invoke(e);
            }
            catch (Exception _e)
            {
                Exceptions.PrintException($"Globals.InvokeErrorEncountered", _e, true);
            }
        }

        #endregion

        /// <summary>
        /// Blocks on the download through Result. A missing latestversion key throws and is only
        /// logged, and a non-string value gives null, so nothing changes.
        /// </summary>
        public static void CheckCentralCache()
        {
            try
            {
                var req = new GetPlainCommand(MemoryCache, "https://cad.vendor.example/ProjectFiles/changelog.json");
                using (var stream = req.GetSync().Result)
                {
                    using (var sr = new StreamReader(stream))
                    {
                        var line = sr.ReadToEnd();
                        dynamic json = JsonConvert.DeserializeObject(line);

                        string latest_version = json.latestversion.Value as string;

                        if (latest_version != null)
                        {
                            var setting = Settings.LoadedSettings["CADDataVersion"];
                            var current_version = setting.Value;

                            // Example: if the setting holds "5" and the changelog says "6",
                            // FileCache is emptied and the setting becomes "6"; equal values leave
                            // both alone.
                            if (current_version != latest_version)
                            {
                                FileCache.Clear();
                                setting.Value = latest_version;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Exceptions.PrintException("CheckCentralCache", e, true);
            }
        }

        /// <summary>
        /// Returns at once; the upload runs on the thread pool, and failures are only logged.
        /// </summary>
        public static void UploadBlob(String text)
        {
            Task.Run(() =>
            {
                try
                {
                    // The blob name comes from the local time to the millisecond.
                    var name = $"BIM/Allplan/{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}.json";
                    Console.WriteLine($"Uploading blob: {name}");

                    blobClient.UploadData(name, Encoding.UTF8.GetBytes(text));
                    Console.WriteLine($"Blob uploaded");
                }
                catch (Exception e)
                {
                    Exceptions.PrintException("Globals.UploadBlob", e, true);
                }
            });
        }

        /// <summary>
        /// Checks if a plugin version has expired
        /// </summary>
        /// <returns>[1] - valid, [0] - outdated before the soft warning date, [-1] - soft warning, [-2] - hard warning, null - check failed</returns>
        internal static int? IsVersionValid()
        {
            try
            {
                // AllplanVersion is inserted into the file name; when it is null, the
                // concatenation inserts an empty string.
                var req = new GetPlainCommand(MemoryCache, "https://downloads.vendor.example/Software/BIM/Allplan/Katalog-Allplan" + AllplanVersion + "-Version.json");
                using (var stream = req.GetSync().Result)
                {
                    using (var sr = new StreamReader(stream))
                    {
                        var line = sr.ReadToEnd();
                        dynamic json = JsonConvert.DeserializeObject(line);

                        String current = json.current_version.Value;
                        // An exact match with this build's four-part version returns 1 before any
                        // dates are read.
                        if (current == Version)
                        {
                            return 1;
                        }

                        String soft = json.soft_warning.Value;
                        // Dates must be in yyyy/MM/dd form; any other form throws and ends in the
                        // catch, which returns null.
                        DateTime soft_date = DateTime.ParseExact(soft, "yyyy/MM/dd", CultureInfo.InvariantCulture);
                        if (DateTime.Now < soft_date)
                        {
                            return 0;
                        }

                        String hard = json.final_warning.Value;
                        DateTime hard_date = DateTime.ParseExact(hard, "yyyy/MM/dd", CultureInfo.InvariantCulture);

                        // Example: the version differs, the soft date has passed and the final
                        // date has not, so the result is -1; once the final date passes it is -2.
                        return DateTime.Now < hard_date ? -1 : -2;
                    }
                }
            }
            catch (Exception e)
            {
                // Network, JSON, missing-key and date errors all return null, which leaves
                // VersionValidity unset.
                Exceptions.PrintException("IsVersionValid", e, true);
                return null;
            }
        }
    }
}
