using AllplanWpfControls;
using System;
using System.Windows;
using System.Windows.Controls;
using WeldaRo.Settings;
using WeldaRo.Views.Settings;
using WeldaRo.Views.Style;

namespace WeldaRo.Views
{
    /// <summary>
    /// The palette that the host shows: the input options, the style, the attributes, the level of
    /// detail, the settings and the about view, one below the other.
    /// </summary>
    public class PaletteView : UserControl
    {
        private readonly StackPanel views = new StackPanel();
        private Product currentProduct = null;

        public event Action ProductSet;

        /// <summary>
        /// Raised for the host whenever an input of the palette changes, with the changed property.
        /// </summary>
        public event Action<object, string> InputChanged;

        public PaletteView(WpfControlInitObject wpfInitObject)
        {
            // The child views reach the palette through Globals while they are built.
            Globals.Palette = this;

            InputOptions = new InputOptionsControl();
            var style = new StyleView("Style", wpfInitObject);
            var attributes = new AttributeInputControl();

            Add(InputOptions, InputOptions);
            Add(style, style.Data);
            Add(attributes, attributes);
            Add(new LevelOfDetailControl(), null);
            Add(new SettingsView(), null);
            Add(new AboutView(), null);

            // The other parts load their settings themselves.
            InputOptions.LoadSettings(Globals.Settings.LoadedSettings);

            Globals.ErrorEncountered += ShowError;
            Content = new ScrollViewer { Content = views };
        }//end PaletteView

        public InputOptionsControl InputOptions { get; }

        public Product CurrentProduct
        {
            get => currentProduct;
            set
            {
                currentProduct = value;
                ProductSet?.Invoke();
            }
        }//end CurrentProduct

        public void InvokeInputChanged(object sender, string property)
        {
            InputChanged?.Invoke(sender, property);
        }

        /// <summary>
        /// A part with settings saves them into the loaded settings when it is unloaded.
        /// </summary>
        private void Add(FrameworkElement view, ISerializableSettings settingsPart)
        {
            views.Children.Add(view);
            if (settingsPart != null)
            {
                view.Unloaded += (s, e) => settingsPart.SaveSettings(Globals.Settings.LoadedSettings);
            }
        }//end Add

        private void ShowError(Exception e)
        {
            Dispatcher.Invoke(() => views.Children.Insert(0, new ErrorControl(e)));
        }
    }//end class PaletteView
}//end namespace
