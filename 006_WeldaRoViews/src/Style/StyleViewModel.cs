/*
 * Holds the layer, colour, pen and stroke of a drawing style, where the last three each have a
 * by-layer flag, and keeps them in UISettings under keys built from Key. Every property change
 * goes to bound controls and also to Globals.Palette as an input change, so loading settings fires
 * one update per value found. LoadSettings reaches the properties by reflection using the key
 * suffix, so property names and suffixes must stay identical.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace WeldaRo.Views.Style
{
    public class StyleViewModel: INotifyPropertyChanged, WeldaRo.Settings.ISerializableSettings
    {
        /// <summary>
        /// Default settings prefix; keys take the form Style_{Key}_{suffix}, for example
        /// Style_Style_Pen with this default.
        /// </summary>
        private string key = "Style";
        private int layer = 0;
        private int color = 1;
        private bool colorByLayer = false;
        private int pen = 1;
        private bool penByLayer = false;
        private int stroke = 1;
        private bool strokeByLayer = false;

        public event PropertyChangedEventHandler PropertyChanged;
       
        private void OnPropertyChanged(string prop = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            Globals.Palette.InvokeInputChanged(this, prop);
        }

        public void LoadSettings(WeldaRo.Settings.UISettings settings)
        {
            // Each suffix is both the end of the settings key and the name of the property to set,
            // so renaming a property without changing its suffix makes GetProperty return null.
            string[] suffixList = { "Layer", "Color", "Stroke", "Pen", "ColorByLayer", "StrokeByLayer", "PenByLayer" };

            foreach (string suffix in suffixList)
            {
                // This local shadows the field; the Key property supplies the prefix.
                string key = "Style_" + Key + "_" + suffix;
                if (settings.Contains(key))
                {
                    PropertyInfo prop = GetType().GetProperty(suffix);
                    string value = settings[key].Value;

                    // Suffixes ending in ByLayer hold bools and the rest hold ints; a failed parse
                    // still assigns false or 0.
                    if(suffix.EndsWith("ByLayer"))
                    {
                        _ = bool.TryParse(value, out bool tmp);
                        prop.SetValue(this, tmp);
                    }
                    else
                    {
                        _ = int.TryParse(value, out int tmp);
                        prop.SetValue(this, tmp);
                    }
                }
            }
        }//end LoadSettings


        /// <summary>
        /// Writes all seven values through the settings indexer. Bools become True or False, which
        /// bool.TryParse in LoadSettings reads back.
        /// </summary>
        public void SaveSettings(WeldaRo.Settings.UISettings settings)
        {
            settings["Style_" + Key + "_Layer"].Value = Layer.ToString();
            settings["Style_" + Key + "_Color"].Value = Color.ToString();
            settings["Style_" + Key + "_ColorByLayer"].Value = ColorByLayer.ToString();
            settings["Style_" + Key + "_Pen"].Value = Pen.ToString();
            settings["Style_" + Key + "_PenByLayer"].Value = PenByLayer.ToString();
            settings["Style_" + Key + "_Stroke"].Value = Stroke.ToString();
            settings["Style_" + Key + "_StrokeByLayer"].Value = StrokeByLayer.ToString();
        }//end SaveSettings

        /// <summary>
        /// Set from outside; nothing in this class reads it.
        /// </summary>
        public StyleView Parent { get; set; }

        public string Key
        {
            get => key;
            set
            {
                key = value;
                OnPropertyChanged("Key");
            }
        }

        public int Layer
        {
            get => layer;
            set
            {
                layer = value;
                OnPropertyChanged("Layer");
            }
        }

        public int Color
        {
            get => color;
            set
            {
                color = value;
                OnPropertyChanged("Color");
            }
        }

        public bool ColorByLayer
        {
            get => colorByLayer;
            set
            {
                colorByLayer = value;
                OnPropertyChanged("ColorByLayer");
            }
        }

        public int Pen
        {
            get => pen;
            set
            {
                pen = value;
                OnPropertyChanged("Pen");
            }
        }

        public bool PenByLayer
        {
            get => penByLayer;
            set
            {
                penByLayer = value;
                OnPropertyChanged("PenByLayer");
            }
        }

        public int Stroke
        {
            get => stroke;
            set
            {
                stroke = value;
                OnPropertyChanged("Stroke");
            }
        }

        public bool StrokeByLayer
        {
            get => strokeByLayer;
            set
            {
                strokeByLayer = value;
                OnPropertyChanged("StrokeByLayer");
            }
        }
    }
}
