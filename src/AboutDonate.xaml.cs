/*
 * Fills the about dialog's rich text box with a fixed message and turns clicks into external
 * launches: the donate button and the update hyperlink each hand an address to Process.Start,
 * which opens it with the system's default handler.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DimXS
{
    /// <summary>
    /// Interaction logic for AboutDonate.xaml
    /// </summary>
    public partial class AboutDonate : Window
    {
        public AboutDonate()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it assigns to AboutText, which exists only
            // once the XAML has been loaded.
            MakeText();
        }

        private void MakeText()
        {
            // Each sentence group becomes its own Paragraph, so the rich text box shows them as
            // separate blocks; this document replaces whatever AboutText held before.
            FlowDocument mcFlowDoc = new FlowDocument();
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("I hope you like DimXS!")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("DimXS (Originally Named GameDim) comes to you out of burning necessity for me. Well, at the very least, I was gaming late one night and was annoyed that I could not dim my other monitors. I know, I know, sounds like rich guy problems \"Oh rich guy can't dim his ADDITIONAL Monitors, so sad\".")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("But seriously, as a developer I have become accustomed to a multi-monitor setup, and while gaming, additional screens can be quite bright and distracting and even cause eye strain in a dark room.")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("I scoured the internet, okay maybe not scoured, but searched a bit and couldn't find anything that would let me address the multi-monitor issue.")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("DimXS is Born!!! (Bows, applause, Middle fingers...)")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("In the corner here is one of those yellow paypal things to send a donation. If this program helped you like it helps me, let me know with a penny or a couple hundred of them. LOL")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("Thanks,")));
            mcFlowDoc.Blocks.Add(new Paragraph(new Run("BrineBex! aka Obdenix")));

            AboutText.Document = mcFlowDoc;
        }
        private void DonateButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            LaunchDonateLink();
        }

        private void UpdateLink_Click(object sender, RoutedEventArgs e)
        {
            // Launches whatever address the hyperlink declares in its NavigateUri instead of
            // navigating inside the window.
            Process.Start(UpdateLink.NavigateUri.ToString());
        }
        /// <summary>
        /// Static so it can be called without an about window being open.
        /// </summary>
        public static void LaunchDonateLink()
        {
            string business = "donate@developer.example";
            // Already percent-encoded, because the parts are concatenated into the query string
            // without any further encoding.
            string description = "Donation%20for%20DimXS";
            string currency = "USD";
            string url = "https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=" + business + "&item_name=" + description + "&currency_code=" + currency;
            Process.Start(url);
        }
    }
}
