/*
 * Sets up the About screen: after the XAML loads it collapses labsText, and when a hyperlink
 * raises RequestNavigate it passes the link target to Process.Start.
 */
using WeldaRo.Util;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace WeldaRo.Views
{
    /// <summary>
    /// Interaktionslogik für AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            InitializeComponent();

            // Remove element from layout
            labsText.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles RequestNavigate from hyperlinks declared in the XAML; the target URI is turned
        /// into a string and handed to Process.Start.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }
    }
}
