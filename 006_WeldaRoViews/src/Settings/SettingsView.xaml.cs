/*
 * Code-behind for a settings panel that binds to itself, shows the version and a localization lock
 * flag, and opens web links for the section chosen in the loaded settings. Two XML files under the
 * assembly folder are read once, in the constructor, into section-to-URL maps. The button handlers
 * look up the current section in these maps when clicked, so a section changed later is honoured,
 * but edits to the files are not seen until a new view is created. A version-change event from
 * Globals shows or hides a warning button.
 */
using WeldaRo.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace WeldaRo.Views.Settings
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl, INotifyPropertyChanged
    {

        Dictionary<string, string> catalogueLinks = null;
        Dictionary<string, string> updateLinks = null;
        bool localizationLocked = false;

        public SettingsView()
        {
            // Bindings in the XAML resolve against this instance, which exposes Version and
            // LocalizationLocked.
            DataContext = this;
            InitializeComponent();

            catalogueLinks = ParseLinks("Plugins\\Ixlavio\\OnlineCatalogueLinks.xml");
            updateLinks = ParseLinks("Plugins\\Ixlavio\\UpdateLinks.xml");

            Globals.AllplanVersionChanged += Globals_AllplanVersionChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Globals_AllplanVersionChanged()
        {
            // A negative validity shows the button; otherwise Hidden makes it invisible but keeps
            // its layout space.
            InvalidVersionButton.Visibility = (Globals.VersionValidity < 0 ? Visibility.Visible : Visibility.Hidden);
        }

        public bool LocalizationLocked
        {
            get { return localizationLocked; }
            set
            {
                localizationLocked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LocalizationLocked"));
            }
        }

        public string Version
        {
            get { return Globals.Version; }
        }

        /// <summary>
        /// Reads Link elements under a Links root into a map keyed by their Section attribute. A
        /// file that fails to load yields an empty map, so every later click for it falls through
        /// to the not-available message.
        /// </summary>
        private Dictionary<string, string> ParseLinks(string relativePath)
        {
            var tmpList = new Dictionary<string, string>();
            var path = System.IO.Path.Combine(Globals.AssemblyPath, relativePath);
            var document = new XmlDocument();
            XmlNode root;

            try
            {
                document.Load(path);
            }
            catch (Exception e)
            {
                Util.Exceptions.PrintException("SettingsView.ParseLinks", e, true);
                return tmpList;
            }

            root = document.DocumentElement.SelectSingleNode("/Links");

            foreach (XmlNode child in root.ChildNodes)
            {
                if (child.Name != "Link")
                    continue;

                XmlNode nSection = child.Attributes.GetNamedItem("Section");
                XmlNode nUrl = child.Attributes.GetNamedItem("URL");

            // Links missing either attribute are skipped, and for a repeated Section the first URL
            // is kept.
            if (nSection != null &&
                    nUrl != null &&
                    !tmpList.ContainsKey(nSection.Value))
                    tmpList.Add(nSection.Value, nUrl.Value);
            }//end foreach


            return tmpList;
        }//end ParseLinks

        private void OnlineCatalogueClick(object sender, RoutedEventArgs e)
        {
            // Read at click time, so the lookup follows the section selected now rather than at
            // construction.
            string selectedSection = Globals.Settings.LoadedSettings.SelectedSection;

            if (catalogueLinks.ContainsKey(selectedSection))
            {
                string url = catalogueLinks[selectedSection];
                Process.Start(url);
            }
            else
            {
                MessageBox.Show(Globals.Localization.CurrentLanguage["MessageBox_OnlineCatalogueNotAvaiable"]);
            }

        }//end OnlineCatalogueClick

        private void UpdateClick(object sender, RoutedEventArgs e)
        {
            string selectedSection = Globals.Settings.LoadedSettings.SelectedSection;

            if (updateLinks.ContainsKey(selectedSection))
            {
                string url = updateLinks[selectedSection];
                Process.Start(url);
            }
            else
            {
                MessageBox.Show(Globals.Localization.CurrentLanguage["MessageBox_UpdateNotAvailable"]);
            }


        }//end UpdateClick

    }//end class SettingsView

}//end namespace
