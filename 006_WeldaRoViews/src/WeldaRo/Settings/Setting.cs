/*
 * Holds one keyed setting string for the palette. UISettings creates one per key, and bound views
 * learn of new values through PropertyChanged.
 */
using System.ComponentModel;

namespace WeldaRo.Settings
{
    /// <summary>
    /// One setting under its key. Changing Value raises PropertyChanged.
    /// </summary>
    public class Setting : INotifyPropertyChanged
    {
        private string value = "";

        public Setting(string property)
        {
            Property = property;
        }

        public string Property { get; }

        public string Value
        {
            get => value;
            set
            {
                this.value = value;
                // Raised on every assignment, even when the value is unchanged, so listeners hear
                // each set.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
            }
        }

        public bool IsEnabled { get; set; } = true;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
