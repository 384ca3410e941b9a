/*
 * A plain window built from its XAML; its only code closes the window when Finish is clicked and
 * stores nothing.
 */
using System.Windows;

namespace DimXS
{
    /// <summary>
    /// Interaction logic for StartUpWizard.xaml
    /// </summary>
    public partial class StartUpWizard : Window
    {
        public StartUpWizard()
        {
            InitializeComponent();
        }

        private void Finish_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
