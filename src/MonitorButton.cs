using System.Windows;
using System.Windows.Controls.Primitives;

namespace DimXS
{
    /// <summary>
    /// One monitor in MonitorPanel, drawn to scale. Checked when bit index of DimCfg is set, that is
    /// when the monitor is picked for dimming.
    /// </summary>
    public class MonitorButton : ToggleButton
    {
        private readonly MonitorDimmer dimmer;
        private readonly MainWindow mainWindow;
        private readonly ulong bit;

        public MonitorButton(Monitor monitor, MonitorDimmer dimmer, MainWindow mainWindow, double scale, int index)
        {
            this.dimmer = dimmer;
            this.mainWindow = mainWindow;
            this.bit = 1UL << index;
            this.Width = monitor.Bounds.Width / scale;
            this.Height = monitor.Bounds.Height / scale;
            this.Margin = new Thickness(3);
            this.Content = index + 1;
            this.IsChecked = (this.ViewModel.DimCfg & this.bit) != 0;
            this.QuickToggle();
        }

        private DimXSViewModel ViewModel
        {
            get { return (DimXSViewModel)this.mainWindow.DataContext; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            this.ViewModel.DimCfg ^= this.bit;
            this.QuickToggle();
        }

        /// <summary>
        /// Shows the dimmer when dimming is on (DimLED visible) and this monitor is picked, else
        /// hides it.
        /// </summary>
        public void QuickToggle()
        {
            if (this.mainWindow.DimLED.Visibility == Visibility.Visible && (this.ViewModel.DimCfg & this.bit) != 0)
            {
                this.dimmer.Show();
            }
            else
            {
                this.dimmer.Hide();
            }
        }
    }
}
