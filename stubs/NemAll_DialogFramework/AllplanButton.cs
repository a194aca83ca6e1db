// Stand-in for the CAD host's WPF control library (NemAll_DialogFramework), which can't be had here:
// its button, a plain WPF Button.
using System.Windows.Controls;

namespace AllplanWpfControls
{
    public class AllplanButton : Button
    {
    }
}
