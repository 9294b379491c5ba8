// Stand-in for the host program's plot library (StreamPlotViewBase): the colours that streams are drawn in.
using System.Windows.Media;

namespace AspenTech.EDR.Components.Plot
{
    public class StreamPlotViewBase
    {
        // Stream n is drawn in entry n - 1.
        public static readonly Color[] StreamColours =
        {
            Colors.Red, Colors.Blue, Colors.Green, Colors.Orange, Colors.Purple,
            Colors.Cyan, Colors.Magenta, Colors.Gold, Colors.Brown, Colors.DeepPink,
            Colors.Navy, Colors.Olive, Colors.Teal, Colors.Maroon, Colors.LimeGreen,
            Colors.SkyBlue, Colors.Coral, Colors.Orchid, Colors.SlateGray, Colors.Khaki
        };
    }
}
