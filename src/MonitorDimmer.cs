using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DimXS
{
    /// <summary>
    /// A black, borderless, topmost window over one monitor. Its Opacity follows the view model's
    /// GlobalOpacity; it stays hidden until its MonitorButton shows it.
    /// </summary>
    public class MonitorDimmer : Window
    {
        public MonitorDimmer(Point location, int width, int height, DimXSViewModel viewModel)
        {
            this.WindowStyle = WindowStyle.None;
            this.AllowsTransparency = true;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            this.ShowActivated = false;
            this.Topmost = true;
            this.Background = Brushes.Black;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = location.X;
            this.Top = location.Y;
            this.Width = width;
            this.Height = height;
            this.SetBinding(OpacityProperty, new Binding("GlobalOpacity") { Source = viewModel });
        }
    }
}
