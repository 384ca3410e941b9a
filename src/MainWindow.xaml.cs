/*
 * Runs the main window that owns every dimming overlay. On construction it loads settings, hooks
 * the window's message loop for a system-wide hotkey, adds a taskbar thumbnail button, and creates
 * one MonitorDimmer and one MonitorButton per monitor, sorted left to right. The hotkey, the
 * thumbnail button, the corner LED and the view model's toggle command all end in
 * QuickToggleAction, which flips the LED and icons and toggles every monitor button. Settings move
 * between the view model and Properties.Settings.Default only through SynchronizeSettings, and are
 * saved when the window really closes.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Collections.Generic;
using WinFormKeys;

namespace DimXS
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set only by the tray exit command, so OnClosing can tell a deliberate exit from a close
        /// that should just minimize.
        /// </summary>
        bool TrayEXIT = false;

        IntPtr hWnd;
        HwndSource hWsource;
        /// <summary>
        /// Identifier shared by RegisterHotKey, UnregisterHotKey and the WM_HOTKEY check in
        /// HwndHook; all three must use the same value.
        /// </summary>
        const int HOTKEY_ID = 0x839E;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Flag values for RegisterHotKey, combined with bitwise OR, so Alt plus Ctrl gives 0x0003.
        /// </summary>
        private enum fsModifiers
        {
            Alt = 0x0001,
            Ctrl = 0x0002,
            Shift = 0x0004,
            Windows = 0x0008
        }

        Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager winTaskbar = Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance;
        private DimXSViewModel viewModel = new DimXSViewModel();
        Microsoft.WindowsAPICodePack.Taskbar.ThumbnailToolBarButton toolBarButtonToggle;

        /// <summary>
        /// Kept in left-to-right order after construction; DimmerList holds each monitor's overlay
        /// in the same order.
        /// </summary>
        private List<Monitor> Monitors;
        private List<MonitorDimmer> DimmerList;


        public MainWindow()
        {
            InitializeComponent();
            // The tray icon is otherwise created only when Loaded, which never happens if the window
            // starts minimized to the tray.
            TrayIcon.ForceCreate(false);
            this.DataContext = viewModel;
            // Applied before any settings are read, since InitializeAndSynchronizeSettings checks
            // DimXSSettingsProvider.FilePath and reads Properties.Settings.Default.
            DimXSSettingsProvider.ApplyProvider(Properties.Settings.Default);

            // Runs before the start-minimized checks and the hotkey registration, because both
            // read values this loads into the view model.
            InitializeAndSynchronizeSettings();

            if (viewModel.StartMinimized)
            {
                this.WindowState = WindowState.Minimized;
            }
            // Hides a start-minimized window right away when it should live in the tray instead of
            // the taskbar.
            if (viewModel.MinimizeToTray)
            {
                if (this.WindowState.Equals(WindowState.Minimized))
                {
                    this.ShowInTaskbar = false;
                    this.Hide();
                }
            }

            WindowInteropHelper wndInstance = new WindowInteropHelper(this);
            // EnsureHandle creates the native window even while the window is hidden and not yet
            // shown; RegisterHotKey and the message hook both need it.
            hWnd = wndInstance.EnsureHandle();
            hWsource = System.Windows.Interop.HwndSource.FromHwnd(hWnd);
            hWsource.AddHook(new System.Windows.Interop.HwndSourceHook(this.HwndHook));
            // Register the hotkey 
            RegDimXSHotKey();

            // Add the toolbar button
            toolBarButtonToggle = new Microsoft.WindowsAPICodePack.Taskbar.ThumbnailToolBarButton(Properties.Resources.GameDimON, "Toggle Dim");
            toolBarButtonToggle.Click += ToolBarButtonToggle_Click;
            winTaskbar.ThumbnailToolBars.AddButtons(hWnd, toolBarButtonToggle);

            // Setup version footer in GUI
            VersionFooter.Text = $"Dim XS by BrineBex! : Version {Assembly.GetExecutingAssembly().GetName().Version.ToString()}";


            // Find monitors
            this.Monitors = Monitor.AllMonitors.ToList();

            // Setup dimmers
            this.DimmerList = new List<MonitorDimmer>();

            // Order monitors by X left lowerst values to right
            this.Monitors = this.Monitors.OrderBy(x => x.Bounds.Left).ToList();

            // Computed once from all monitors, so every MonitorButton shares the same
            // desktop-to-panel ratio.
            double scale = this.CalculateScale(this.Monitors);
            int i = 0; // monitor counter for settings file

            foreach (var monitor in Monitors)
            {
                // Each overlay is sized to its monitor's bounds and receives the one shared view
                // model.
                var mDimmer = new MonitorDimmer(monitor.Bounds.Location, (int)monitor.Bounds.Width, (int)monitor.Bounds.Height, this.viewModel);
                // The button gets its monitor and overlay, this window, and the running index,
                // which goes 0, 1, 2 in left-to-right order.
                var mButton = new MonitorButton(monitor, mDimmer, this, scale, i++);

                this.DimmerList.Add(mDimmer);
                this.MonitorPanel.Children.Add(mButton);

            }

        }

        #region Events

        /// <summary>
        /// Preform a quick toggle action from the task bar button.
        /// </summary>
        private void ToolBarButtonToggle_Click(object sender, Microsoft.WindowsAPICodePack.Taskbar.ThumbnailButtonClickedEventArgs e)
        {
            QuickToggleAction();
        }

        /// <summary>
        /// Returns desktop pixels per panel pixel: the total monitor width divided by 330 minus 6
        /// per monitor. Two 1920-wide monitors give 3840 / 318, about 12.08. With no monitors the
        /// result is 0.
        /// </summary>
        private double CalculateScale(List<Monitor> monitors)
        {
            double scale = 330d; // Width of Panel that Screens are located in XAML File

            double totalX = 0;

            foreach (var monitor in monitors)
            {
                scale -= 6d; // Stack panel margin for each button/monitor. 3 left 3 right.
                totalX += monitor.Bounds.Width;
            }
            return totalX / scale; // Amount of x that = 1 px onscreen
        }

        /// <summary>
        /// Preform a quick toggle action from the upper corner LED.
        /// </summary>
        private void QuickToggle_Click(object sender, RoutedEventArgs e)
        {
            QuickToggleAction();
        }

        /// <summary>
        /// Perform the toggle action for the on screen dimmers.
        /// </summary>
        public void QuickToggleAction()
        {

            // While the window is hidden, DimLED.IsVisible is false whatever its own Visibility
            // is, so the window is shown briefly to read the LED's real state and hidden again
            // afterwards.
            bool windowVisible = this.IsVisible;
            if (!windowVisible)
                Show();

            // The LED is the record of whether dimming is on; the taskbar button, tray icon and
            // label are switched to match it.
            if (DimLED.IsVisible)
            {
                this.DimLED.Visibility = Visibility.Hidden;
                toolBarButtonToggle.Icon = Properties.Resources.GameDimOFF;
                this.TrayIcon.IconSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://Application:,,,/Resources/GameDimOFF.ico"));
                DimLEDLabel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.SlateGray);
            }
            else
            {
                this.DimLED.Visibility = Visibility.Visible;
                toolBarButtonToggle.Icon = Properties.Resources.GameDimON;
                this.TrayIcon.IconSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://Application:,,,/Resources/GameDimON.ico"));
                DimLEDLabel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }

            if (!windowVisible)
                Hide();

            // Every child of MonitorPanel is treated as a MonitorButton; the cast throws for
            // anything else.
            foreach (var monButton in this.MonitorPanel.Children)
                ((MonitorButton)monButton).QuickToggle();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Equivalent to CloseMinimizes being off or the tray exit having been chosen; only
            // then are settings saved and the overlays closed.
            if(!viewModel.CloseMinimizes || (viewModel.CloseMinimizes && TrayEXIT))
            {
                //// Save Settings
                this.SaveSettings();
                //// close out the dimmer windows
                foreach (var dim in DimmerList)
                    dim.Close();

                base.OnClosing(e);
            }
            else
            {
                // Cancelling keeps the application alive; the minimize then goes through
                // OnStateChanged, which hides to the tray when MinimizeToTray is set.
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
                
        }
        private void HotKeySettings_Click(object sender, RoutedEventArgs e)
        {
            // Opened modally over this window with the shared view model, so edits land directly
            // in the live settings.
            var hotkeySettings = new HotKeySettings
            {
                Owner = this,
                Left = this.Left + 5,
                Top = this.Top + 5,
                DataContext = viewModel
            };
            hotkeySettings.ShowDialog();
        }
        
        private void About_Click(object sender, RoutedEventArgs e)
        {
            var aboutDonate = new AboutDonate
            {
                Owner = this,
                Left = this.Left + 5,
                Top = this.Top + 5
            };
            aboutDonate.ShowDialog();
        }

        #region Hot Key Process

        /// <summary>
        /// Builds the modifier mask from the four view-model flags and registers the view-model key
        /// under HOTKEY_ID for this window; Ctrl+Alt+F9 passes mask 0x0003 and the numeric value of
        /// Keys.F9. On failure, for example when another program already holds the combination, it
        /// shows an error box and returns false.
        /// </summary>
        public bool RegDimXSHotKey()
        {
            bool pass = true;

            int intModifier = 0x0000;

            // Alt Mask
            if (viewModel.HotKeyAlt)
                intModifier = intModifier | (int)fsModifiers.Alt;

            // Ctrl Mask
            if (viewModel.HotKeyCtrl)
                intModifier = intModifier | (int)fsModifiers.Ctrl;

            // Shift Mask
            if (viewModel.HotKeyShift)
                intModifier = intModifier | (int)fsModifiers.Shift;

            // Windows Mask
            if (viewModel.HotKeyWindows)
                intModifier = intModifier | (int)fsModifiers.Windows;

            if (!RegisterHotKey(hWnd, HOTKEY_ID, intModifier, (int)viewModel.HotKey))
            {
                pass = false;
                MessageBox.Show("Error Registering Hotkey", "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return pass;
        }
        /// <summary>
        /// Releases the registration under HOTKEY_ID; on failure it shows an error box and returns
        /// false.
        /// </summary>
        public bool UnRegDimXSHotKey()
        {
            bool pass = true;

            if (!UnregisterHotKey(hWnd, HOTKEY_ID))
            {
                pass = false;
                MessageBox.Show("Error Unregistering Hotkey", "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return pass;
        }

        protected override void OnClosed(EventArgs e)
        {
            // Runs only once closing has gone ahead, so a close that was cancelled into a minimize
            // keeps both the hook and the hotkey.
            hWsource.RemoveHook(HwndHook);
            hWsource = null;
            UnRegDimXSHotKey();
            base.OnClosed(e);
        }

        private IntPtr HwndHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Handle messages...
            if (msg == /*WM_HOTKEY*/786)
            {
                // WParam carries the identifier given to RegisterHotKey, so only this window's own
                // hotkey is acted on; every other message passes through unhandled.
                if (wParam.ToInt32() == HOTKEY_ID)
                {
                    OnHotKeyPressed();
                    handled = true;
                }
            }
            return IntPtr.Zero;
        }

        private void OnHotKeyPressed()
        {
            QuickToggleAction();
        }

        #endregion

        #region Settings Process

        /// <summary>
        /// Registry state is read first so WinStartup is set before any wizard shows it. With no
        /// settings file yet, the view-model defaults are written into the settings object and the
        /// wizard runs; otherwise the stored settings are loaded into the view model.
        /// </summary>
        private void InitializeAndSynchronizeSettings()
        {
            CheckRegistrySettings();
            
            if (!File.Exists(DimXSSettingsProvider.FilePath))
            {
                SynchronizeSettings();
                // False skips re-registering the hotkey, which the constructor has not registered
                // yet; it registers afterwards with whatever the wizard chose.
                LaunchWizardAction(false);
            }
            else
            {
                SynchronizeSettings(true);
            }
        }
        /// <summary>
        /// An existing Run entry named by DimXSRegKey turns WinStartup on. If that entry points at
        /// a different executable path, the user either rewrites it with the current path or turns
        /// start with Windows off, which deletes it.
        /// </summary>
        private void CheckRegistrySettings()
        {
            object WinRunLocation;
            using (RegistryKey RunKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
            {
                WinRunLocation = RunKey.GetValue(DimXSRegKey());
            }
            if (WinRunLocation != null)
            {
                this.viewModel.WinStartup = true;
                if (!Assembly.GetExecutingAssembly().Location.Equals(WinRunLocation as string))
                {
                    if (MessageBox.Show("Uh Oh! What did you do?\n\nDimXS is configured to start with Windows but was not launched from location in the registry.\n\nWould you like to update the registry with this version of DimXS?\n\n(If \"No\", Start with Windows will be turned off you can configure this option later.)", "Update Registry for Start with Windows?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        this.SetStartup();
                    }
                    else
                    {
                        this.viewModel.WinStartup = false;
                        this.SetStartup();
                    }
                }
            }
        }
        private string DimXSRegKey()
        {
            return "DimXS";
        }
        /// <summary>
        /// Loading copies stored settings into the view model; the default direction copies the
        /// view model into the settings object without saving it. WinStartup is in neither
        /// direction, since the registry holds it.
        /// </summary>
        private void SynchronizeSettings(bool Loading = false)
        {
            if (Loading)
            {
                // Loaded opacity still passes through the view model's 0 to 0.95 clamp.
                this.viewModel.GlobalOpacity = Properties.Settings.Default.GlobalOpacity;
                // The hotkey is stored by name and parsed ignoring case; a name that matches no
                // Keys member makes Enum.Parse throw.
                viewModel.HotKey = (Keys)Enum.Parse(typeof(Keys), Properties.Settings.Default.HotKey, true);
                viewModel.HotKeyAlt = Properties.Settings.Default.HotKeyALT;
                viewModel.HotKeyCtrl = Properties.Settings.Default.HotKeyCTRL;
                viewModel.HotKeyShift = Properties.Settings.Default.HotKeySHIFT;
                viewModel.HotKeyWindows = Properties.Settings.Default.HotKeyWINDOWS;
                viewModel.DimCfg = Properties.Settings.Default.DimCfg;
                viewModel.StartMinimized = Properties.Settings.Default.StartMin;
                viewModel.MinimizeToTray = Properties.Settings.Default.MinToTray;
                viewModel.CloseMinimizes = Properties.Settings.Default.CloseMins;
            }
            else
            {
                Properties.Settings.Default.GlobalOpacity = viewModel.GlobalOpacity;
                Properties.Settings.Default.HotKey = viewModel.HotKey.ToString();
                Properties.Settings.Default.HotKeyALT = viewModel.HotKeyAlt;
                Properties.Settings.Default.HotKeyCTRL = viewModel.HotKeyCtrl;
                Properties.Settings.Default.HotKeySHIFT = viewModel.HotKeyShift;
                Properties.Settings.Default.HotKeyWINDOWS = viewModel.HotKeyWindows;
                Properties.Settings.Default.DimCfg = viewModel.DimCfg;
                Properties.Settings.Default.StartMin = viewModel.StartMinimized;
                Properties.Settings.Default.MinToTray = viewModel.MinimizeToTray;
                Properties.Settings.Default.CloseMins = viewModel.CloseMinimizes;
            }

        }

        /// <summary>
        /// Writes the view model into the settings object before Save, so the persisted values are
        /// the current ones.
        /// </summary>
        private void SaveSettings()
        {
            this.SynchronizeSettings();
            Properties.Settings.Default.Save();
        }
        #endregion

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            // Any minimize, including the one a cancelled close triggers, hides the window and
            // drops it from the taskbar when MinimizeToTray is on.
            if (this.WindowState.Equals(WindowState.Minimized) && this.viewModel.MinimizeToTray)
            {
                this.ShowInTaskbar = false;
                this.Hide();
            }
        }
        private void RestoreFromTray(object sender, RoutedEventArgs e)
        {
            RestoreFromTrayAction();
        }
        
        /// <summary>
        /// Reverses the tray hide: the window is shown and put back in the taskbar before being
        /// restored to Normal and activated.
        /// </summary>
        public void RestoreFromTrayAction()
        {
            Show();
            ShowInTaskbar = true;
            WindowState = WindowState.Normal;
            Activate();
        }

        private void TrayExit(object sender, RoutedEventArgs e)
        {
            // Set before Shutdown so OnClosing takes the save-and-close path instead of cancelling
            // into a minimize.
            this.TrayEXIT = true;
            App.Current.Shutdown();
        }

        /// <summary>
        /// AfterInit true means the hotkey is already registered, so it is unregistered and
        /// registered again with the wizard's possibly changed keys. In either case the WinStartup
        /// choice is then written to the registry.
        /// </summary>
        private void LaunchWizardAction(bool AfterInit = true)
        {
            var startUpWizard = new StartUpWizard
            {
                DataContext = viewModel
            };
            startUpWizard.ShowDialog();

            if (AfterInit)
            {
                UnRegDimXSHotKey();
                RegDimXSHotKey();
            }
            this.SetStartup();
        }
        private void LaunchWizard_Click(object sender, RoutedEventArgs e)
        {
            LaunchWizardAction();
        }

        private void WindowsStartup_Click(object sender, RoutedEventArgs e)
        {
            SetStartup();
        }
        
        /// <summary>
        /// Writes the running executable's path under the Run key when WinStartup is on, otherwise
        /// deletes the entry; DeleteValue with false does nothing if the entry is absent.
        /// </summary>
        private void SetStartup()
        {
            using (RegistryKey StartupKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
            {
                if (this.viewModel.WinStartup)
                    StartupKey.SetValue(DimXSRegKey(), Assembly.GetExecutingAssembly().Location);
                else
                    StartupKey.DeleteValue(DimXSRegKey(), false);
            }
        }

        #endregion
    }
}
