using System.ComponentModel;

namespace WeldaRo.Settings
{
    /// <summary>
    /// Holds the settings the palette works with.
    /// </summary>
    public class SettingsService : INotifyPropertyChanged
    {
        private UISettings loadedSettings;

        /// <summary>
        /// The settings start from their defaults; the path is not read.
        /// </summary>
        public SettingsService(string settingsPath)
        {
            LoadedSettings = CreateDefaults();
        }

        /// <summary>
        /// Replacing the settings raises "LoadedSettings", so the views read them again.
        /// </summary>
        public UISettings LoadedSettings
        {
            get => loadedSettings;
            set
            {
                loadedSettings = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LoadedSettings"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The level of detail thresholds ascend, and the section is one that the link files list.
        /// </summary>
        private static UISettings CreateDefaults()
        {
            var settings = new UISettings { SelectedSection = "DE" };
            settings["LoD_0"].Value = "1";
            settings["LoD_1"].Value = "10";
            settings["LoD_2"].Value = "50";
            settings["LoD_3"].Value = "100";
            return settings;
        }
    }
}
