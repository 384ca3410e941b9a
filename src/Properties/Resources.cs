using System;
using System.Drawing;
using System.Windows;

namespace DimXS.Properties
{
    /// <summary>
    /// The thumbnail button's icons, read from the same Resource items as the tray icon.
    /// </summary>
    internal static class Resources
    {
        internal static Icon GameDimON
        {
            get { return LoadIcon("GameDimON.ico"); }
        }

        internal static Icon GameDimOFF
        {
            get { return LoadIcon("GameDimOFF.ico"); }
        }

        private static Icon LoadIcon(string name)
        {
            using (var stream = Application.GetResourceStream(new Uri("pack://Application:,,,/Resources/" + name)).Stream)
            {
                return new Icon(stream);
            }
        }
    }
}
