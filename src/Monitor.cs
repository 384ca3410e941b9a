using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DimXS
{
    public class Monitor
    {
        public Rect Bounds { get; set; }

        /// <summary>
        /// Screen gives device pixels; Bounds is in the units WPF places windows in.
        /// </summary>
        public static IEnumerable<Monitor> AllMonitors
        {
            get
            {
                double toDips = SystemParameters.PrimaryScreenWidth / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                return System.Windows.Forms.Screen.AllScreens.Select(screen => new Monitor { Bounds = new Rect(screen.Bounds.X * toDips, screen.Bounds.Y * toDips, screen.Bounds.Width * toDips, screen.Bounds.Height * toDips) });
            }
        }
    }
}
