using System.Windows;
using System.Windows.Controls;

namespace WeldaRo.Views.Style
{
    /// <summary>
    /// Shows one Attribute of an AttributeInputControl, which it can remove itself from.
    /// </summary>
    public partial class AttributeControl : UserControl
    {
        private readonly AttributeInputControl parent;

        public AttributeControl(AttributeInputControl parent, Attribute attribute)
        {
            this.parent = parent;
            DataContext = attribute;
            InitializeComponent();
        }

        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            parent.RemoveAttribute(this);
        }
    }
}
