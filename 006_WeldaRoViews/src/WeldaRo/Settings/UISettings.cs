using System.Collections.Generic;

namespace WeldaRo.Settings
{
    /// <summary>
    /// The palette's settings by key, and the selected catalogue section.
    /// </summary>
    public class UISettings
    {
        private readonly Dictionary<string, Setting> settings = new Dictionary<string, Setting>();

        /// <summary>
        /// A missing key is created, enabled and empty, so saving can write keys that did not
        /// exist yet.
        /// </summary>
        public Setting this[string key]
        {
            get
            {
                if (!settings.TryGetValue(key, out Setting setting))
                {
                    setting = new Setting(key);
                    settings.Add(key, setting);
                }
                return setting;
            }
        }

        public bool Contains(string key) => settings.ContainsKey(key);

        public string SelectedSection { get; set; }
    }
}
