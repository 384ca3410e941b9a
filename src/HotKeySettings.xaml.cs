using System.Windows;

namespace DimXS
{
    /// <summary>
    /// Interaction logic for HotKeySettings.xaml
    /// </summary>
    public partial class HotKeySettings : Window
    {
        public HotKeySettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers the new combination on the owning MainWindow at once.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = (MainWindow)this.Owner;
            mainWindow.UnRegDimXSHotKey();
            mainWindow.RegDimXSHotKey();
            this.Close();
        }
    }
}
