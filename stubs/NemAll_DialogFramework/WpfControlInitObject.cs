// Stand-in for the CAD host's WPF control library (NemAll_DialogFramework), which can't be had here:
// what the host hands its palette controls when it creates them. The views only keep it.
namespace AllplanWpfControls
{
    public class WpfControlInitObject
    {
    }
}
