// Stand-in for the CAD host's WPF control library (NemAll_DialogFramework), which can't be had here:
// its layer choice, a plain WPF ComboBox that the host would fill with its layers.
using System.Windows.Controls;

namespace AllplanWpfControls
{
    public class AllplanLayerComboBox : ComboBox
    {
    }
}
