/*
 * Code-behind for an input options panel that binds to itself and exposes a catalogue name, a drop
 * point and a chaining point, all loaded from and saved to UISettings entries. Both points are
 * integers from 1 to 9, and each is accepted only when found in its own set of valid positions;
 * DropPointInputMode rebuilds the drop point set from flag bits. Setting either point raises a
 * notification and reports the input to Globals.Palette. Any PropertyChanged on Globals.Settings
 * makes the control reload from the loaded settings.
 */
using WeldaRo.Settings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using static WeldaRo.Views.Style.InputOptionsControl;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// Interaction logic for InputOptionsControl.xaml
    /// </summary>
    public partial class InputOptionsControl : UserControl, INotifyPropertyChanged, ISerializableSettings
    {
        public ObservableCollection<string> CatalogueSelection { get; private set; } = new ObservableCollection<string>();

        private string catalogue = "";

        private InputMode dropPointInputMode = InputMode.None;
        /// <summary>
        /// Starts as positions 1, 2, 3, 7, 8 and 9, the same positions as the TopAndBottom flags.
        /// </summary>
        private HashSet<int> validDropPointInputs = new HashSet<int>() { 1, 2, 3, 7, 8, 9 };
        private int dropPoint = 9;//default value Bottom
        /// <summary>
        /// Only the four corner positions are accepted for the chaining point, and nothing here
        /// changes this set.
        /// </summary>
        private HashSet<int> validChainingPointInputs = new HashSet<int>() { 1, 3, 7, 9 };
        private int chainingPoint = 9;

        public InputOptionsControl()
        {
            DataContext = this;

            InitializeComponent();

            CatalogueSelection.CollectionChanged += (s, e) =>
                PropertyChanged(this, new PropertyChangedEventArgs("CatalogueSelection"));

            // A change to any property of the global settings object reloads all three values from
            // LoadedSettings.
            Globals.Settings.PropertyChanged += (s, e) =>
                LoadSettings(Globals.Settings.LoadedSettings);

        }//end InputOptionsControl


        public void LoadSettings(UISettings settings)
        {
            if (settings.Contains("Input_Catalogue"))
            {
                Catalogue = settings["Input_Catalogue"].Value;

            }
            if (settings.Contains("Input_DropPoint"))
            {
                // A value that fails to parse becomes 0, which DropPointInt accepts only while the
                // valid set holds 0, that is, after an input mode with no flags.
                int.TryParse(settings["Input_DropPoint"].Value, out int value);
                DropPointInt = value;
            }
            if (settings.Contains("Input_ChainingPoint"))
            {
                int.TryParse(settings["Input_ChainingPoint"].Value, out int value);
                ChainingPointInt = value;
            }
        }//end LoadSettings


        /// <summary>
        /// Writes the three values as strings into Globals.Settings.LoadedSettings under the same
        /// keys LoadSettings reads.
        /// </summary>
        public void SaveSettings(UISettings settings)
        {
            Globals.Settings.LoadedSettings["Input_Catalogue"].Value = Catalogue;
            Globals.Settings.LoadedSettings["Input_DropPoint"].Value = DropPointInt.ToString();
            Globals.Settings.LoadedSettings["Input_ChainingPoint"].Value = ChainingPointInt.ToString();
        }//end SaveSettings


        public event PropertyChangedEventHandler PropertyChanged;


        public string Catalogue
        {
            get { return catalogue; }
            set
            {
                // A new catalogue is accepted when the Input_Catalogue setting is enabled or while
                // the current catalogue is still empty, so the first assignment always goes
                // through. Otherwise the value is dropped without notification.
                if (Globals.Settings.LoadedSettings[InputOptionControlType.Input_Catalogue.ToString()].IsEnabled || string.IsNullOrEmpty(catalogue))
                {
                    catalogue = value;
                    PropertyChanged(this, new PropertyChangedEventArgs("Catalogue"));
                }
            }
        }//end Catalogue


        public InputMode DropPointInputMode
        {
            get { return dropPointInputMode; }
            set
            {
                int newDefault = 0;
                dropPointInputMode = value;
                validDropPointInputs.Clear();

                // Bit i-1 of the mode stands for position i, and newDefault ends as the highest
                // position present. Example: Corners sets bits 0, 2, 6 and 8, giving positions 1,
                // 3, 7 and 9, with newDefault 9.
                for (int i = 1; i <= 9; ++i)
                {
                    InputMode flag = (InputMode)(1 << (i - 1));

                    if ((value & flag) != 0)
                    {
                        validDropPointInputs.Add(i);
                        newDefault = i;
                    }
                }//end loop

                // With no flags set, 0 becomes the only valid position and the drop point is set
                // to 0. Otherwise the current point is kept if it is still allowed, or else moved
                // to the highest allowed one.
                if (validDropPointInputs.Count == 0)
                {
                    validDropPointInputs.Add(0);
                    DropPointInt = newDefault;
                }
                else if (!validDropPointInputs.Contains(DropPointInt))
                {
                    DropPointInt = newDefault;
                }
            }
        }//end DropPointInputMode

        public AllplanWpfControls.AllplanRefPointButton.RefPoint_Position DropPoint
        {
            get { return (AllplanWpfControls.AllplanRefPointButton.RefPoint_Position)dropPoint; }
            set { DropPointInt = (int)value; }
        }//end DropPoint

        public int DropPointInt
        {
            get { return dropPoint; }
            set
            {
                // Values outside the valid set are ignored, but the notification and the palette
                // update still fire, so bound controls reread the stored point.
                if (validDropPointInputs.Contains(value))
                {
                    dropPoint = value;
                }

                PropertyChanged(this, new PropertyChangedEventArgs("DropPoint"));
                Globals.Palette.InvokeInputChanged(this, "DropPoint");

            }
        }//end DropPointInt

        public AllplanWpfControls.AllplanRefPointButton.RefPoint_Position ChainingPoint
        {
            get { return (AllplanWpfControls.AllplanRefPointButton.RefPoint_Position)chainingPoint; }
            set { ChainingPointInt = (int)value; }
        }//end ChainingPoint

        public int ChainingPointInt
        {
            get { return chainingPoint; }
            set
            {
                if (validChainingPointInputs.Contains(value))
                {
                    chainingPoint = value;
                }

                PropertyChanged(this, new PropertyChangedEventArgs("ChainingPoint"));
                Globals.Palette.InvokeInputChanged(this, "ChainingPoint");

            }
        }//end ChainingPointInt


        public enum InputMode
        {
            None = 0,
            TopLeft = 1,
            TopCenter = 2,
            TopRight = 4,
            CenterLeft = 8,
            CenterCenter = 16,
            CenterRight = 32,
            BottomLeft = 64,
            BottomCenter = 128,
            BottomRight = 256,
            Corners = TopLeft | TopRight | BottomLeft | BottomRight,
            TopAndBottom = TopLeft | TopCenter | TopRight | BottomLeft | BottomCenter | BottomRight,
        }//end enum InputMode

        /// <summary>
        /// Settings keys of the inputs.
        /// </summary>
        public enum InputOptionControlType
        {
            Input_Catalogue,
        }//end enum InputOptionControlType

    }//end class InputOptionsControl

}//end namespace
