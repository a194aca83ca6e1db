/*
 * Wraps one ITitled object as a bindable list entry. Replacing View raises PropertyChanged so a
 * bound item redraws, and View stays null until assigned.
 */
using System.ComponentModel;

namespace WeldaRo.Views.Selection
{
    public class ViewModel : INotifyPropertyChanged
    {
        private ITitled view = null;
        public ITitled View
        {
            get => view;
            set
            {
                view = value;
                OnPropertyChanged("View");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
