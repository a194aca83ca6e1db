/*
 * Shows and edits four level-of-detail thresholds, kept as string settings LoD_0 to LoD_3 in the
 * global loaded settings, and keeps neighbouring thresholds in non-decreasing order. The
 * constructor hooks a change handler on each threshold setting and re-hooks them when the
 * LoadedSettings object is replaced. ThresholdList reads and writes the values as integers, with a
 * leading 0 entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace WeldaRo.Views.Settings
{
    /// <summary>
    /// Interaction logic for LevelOfDetailControl.xaml
    /// </summary>
    public partial class LevelOfDetailControl : UserControl
    {
        private const int LodThresholdsCount = 4;

        public LevelOfDetailControl()
        {
            // Set before InitializeComponent so bindings in the XAML resolve against this control.
            DataContext = this;
            InitializeComponent();
            Globals.Settings.PropertyChanged += new PropertyChangedEventHandler(this.LoadedSettingsChanged);
            BindHandlers();
        }

        private void BindHandlers()
        {
            for (int i = 0; i < LodThresholdsCount; i++)
            {
                // Handlers attach to the current setting objects, so a replaced LoadedSettings
                // needs this called again.
                Globals.Settings.LoadedSettings[$"LoD_{i}"].PropertyChanged += ThresholdChangedHandler;
            }
        }

        private void LoadedSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LoadedSettings")
            {
                BindHandlers();
            }
        }

        private void ThresholdChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            WeldaRo.Settings.Setting handlerSender = sender as WeldaRo.Settings.Setting;
            if (handlerSender != null)
            {
                // Substring(4) drops the "LoD_" prefix, so "LoD_2" gives index 2; a non-numeric
                // name or value ends the handler.
                if (int.TryParse(handlerSender.Property.Substring(4), out int threshIndex) && int.TryParse(handlerSender.Value, out int val))
                {
                    // Example: thresholds 10, 20, 30, 40 and LoD_2 set to 15 lowers LoD_1 to 15
                    // and leaves LoD_3 at 40.
                    if (threshIndex > 0)
                    {
                        var lesser = Globals.Settings.LoadedSettings[$"LoD_{threshIndex - 1}"];
                        if (int.TryParse(lesser.Value, out int lesserVal) && lesserVal > val)
                        {
                            lesser.Value = val.ToString();
                        }
                    }
                    // The last threshold has no larger neighbour to check.
                    if (threshIndex < LodThresholdsCount - 1)
                    {
                        var larger = Globals.Settings.LoadedSettings[$"LoD_{threshIndex + 1}"];
                        if (int.TryParse(larger.Value, out int largerVal) && largerVal < val)
                        {
                            larger.Value = val.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Property for list of threshold values
        /// </summary>
        public List<int> ThresholdList
        {
            get
            {
                List<int> ret = new List<int>();
                // The leading 0 gives five entries, so entry i+1 holds LoD_i.
                ret.Add(0);
                try
                {
                    for (int i = 0; i < LodThresholdsCount; i++)
                    {
                        ret.Add(int.Parse(Globals.Settings.LoadedSettings[$"LoD_{i}"].Value));
                    }
                }
                catch (Exception e)
                {
                    // On a parse failure, the list holds only the values read before it.
                    Globals.InvokeErrorEncountered(e);
                }
                return ret;
            }
            set
            {
                try
                {
                    for (int i = 0; i < LodThresholdsCount; i++)
                    {
                        // Entry 0 is skipped. A list shorter than five entries raises an error
                        // after the earlier thresholds are already written.
                        Globals.Settings.LoadedSettings[$"LoD_{i}"].Value = value[i+1].ToString();
                    }
                }
                catch (Exception e)
                {
                    Globals.InvokeErrorEncountered(e);
                }
            }
        }
    }
}
