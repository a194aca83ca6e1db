/*
 * Holds the state of a selection screen for binding: flags for the return control and for search,
 * the search text, and the list of ViewModel entries. Each setter stores its value and raises
 * PropertyChanged with the property name so bound controls refresh.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace WeldaRo.Views.Selection
{
    public class SelectViewModel : INotifyPropertyChanged
    {
        private bool returnVisible;
        private bool searchMode = false;
        private bool searchEnabled = true;
        private string searchQuery = "";
        private ObservableCollection<ViewModel> views = new ObservableCollection<ViewModel>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public bool ReturnVisible
        {
            get => returnVisible;
            set
            {
                returnVisible = value;
                OnPropertyChanged("ReturnVisible");
            }
        }

        /// <summary>
        /// Reads true only while search is both requested and enabled. Turning SearchEnabled off
        /// hides search without losing the stored searchMode value, which takes effect again when
        /// search is re-enabled.
        /// </summary>
        public bool SearchMode
        {
            get => searchMode && searchEnabled;
            set
            {
                searchMode = value;
                OnPropertyChanged("SearchMode");
            }
        }

        public bool SearchEnabled
        {
            get => searchEnabled;
            set
            {
                searchEnabled = value;
                // SearchMode is derived from searchEnabled, so its listeners are told as well.
                OnPropertyChanged("SearchMode");
                OnPropertyChanged("SearchEnabled");
            }
        }

        public string SearchQuery
        {
            get => searchQuery;
            set
            {
                searchQuery = value;
                OnPropertyChanged("SearchQuery");
            }
        }
        public ObservableCollection<ViewModel> Views
        {
            get => views;
            set
            {
                views = value;
                OnPropertyChanged("Views");
            }
        }
    }
}
