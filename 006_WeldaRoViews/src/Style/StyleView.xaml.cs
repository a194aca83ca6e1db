/*
 * Hosts one style settings section for a given key. The view model receives the key and a
 * reference to this view, the expander header is bound to the localized Style_Headers_{key} text,
 * and settings load once the controls exist.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// Interaction logic for StyleView.xaml
    /// </summary>
    public partial class StyleView : UserControl
    {
        public StyleViewModel Data = new StyleViewModel();

        /// <summary>
        /// Creates a settings view model and performs bindings.
        /// </summary>
        public StyleView(string key, AllplanWpfControls.WpfControlInitObject wpfInitObject)
        {
            // Set before InitializeComponent so the XAML bindings resolve against Data.
            DataContext = Data;

            Data.Key = key;
            Data.Parent = this;

            WpfInitObject = wpfInitObject;

            InitializeComponent();

            Binding headerBinding = new Binding 
            { 
                Path = new PropertyPath($"CurrentLanguage[Style_Headers_{key}]"), 
                Source = Globals.Localization 
            };
            StyleExpander.SetBinding(HeaderedContentControl.HeaderProperty, headerBinding);

            Data.LoadSettings(Globals.Settings.LoadedSettings);
        }

        public AllplanWpfControls.WpfControlInitObject WpfInitObject { get; set; }
    }
}
