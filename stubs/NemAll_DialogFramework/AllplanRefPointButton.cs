// Stand-in for the CAD host's WPF control library (NemAll_DialogFramework), which can't be had here:
// its reference point button, a plain WPF Button with a bindable position.
using System.Windows;
using System.Windows.Controls;

namespace AllplanWpfControls
{
    public class AllplanRefPointButton : Button
    {
        /// <summary>
        /// The nine points of a box, numbered 1-9 row by row from the top left.
        /// </summary>
        public enum RefPoint_Position
        {
            TopLeft = 1,
            TopCenter = 2,
            TopRight = 3,
            CenterLeft = 4,
            CenterCenter = 5,
            CenterRight = 6,
            BottomLeft = 7,
            BottomCenter = 8,
            BottomRight = 9,
        }

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register(
                "Position", typeof(RefPoint_Position), typeof(AllplanRefPointButton),
                new FrameworkPropertyMetadata(RefPoint_Position.BottomRight, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public RefPoint_Position Position
        {
            get => (RefPoint_Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }
}
