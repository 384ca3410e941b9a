/*
 * Holds the user-editable options that windows bind to, and raises PropertyChanged from every
 * setter, even when the value did not change. Two command properties route toggle and restore
 * requests to the main window's public actions. The field defaults here are what the main window
 * writes into settings on first run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using WinFormKeys;
using Keys = WinFormKeys.Keys;

namespace DimXS
{
    public class DimXSViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Builds a fresh list of every Keys enum value on each read, for binding a hotkey picker.
        /// </summary>
        public System.Collections.Generic.IList<Keys> Keys
        {
            get { return Enum.GetValues(typeof(Keys)).Cast<Keys>().ToList(); }
        }

        private double _GlobalOpacity = 0.80;

        public double GlobalOpacity
        {
            get { return _GlobalOpacity; }
            set
            {
                // Clamps to the range 0 to 0.95: setting 1.2 stores 0.95 and setting -0.1 stores
                // 0.
                _GlobalOpacity = value > 0.95 ? 0.95 : value < 0 ? 0 : value;
                this.OnPropertyChanged("GlobalOpacity");
            }
        }

        /// <summary>
        /// Together with the Alt and Ctrl defaults below, the initial hotkey is Ctrl+Alt+F9.
        /// </summary>
        private Keys _HotKey = WinFormKeys.Keys.F9;

        public Keys HotKey
        {
            get { return _HotKey; }
            set
            {
                _HotKey = value;
                this.OnPropertyChanged("HotKey");
            }
        }
        private bool _HotKeyAlt = true;

        public bool HotKeyAlt
        {
            get { return _HotKeyAlt; }
            set
            {
                _HotKeyAlt = value;
                this.OnPropertyChanged("HotKeyAlt");
            }
        }
        private bool _HotKeyCtrl = true;

        public bool HotKeyCtrl
        {
            get { return _HotKeyCtrl; }
            set
            {
                _HotKeyCtrl = value;
                this.OnPropertyChanged("HotKeyCtrl");
            }
        }
        private bool _HotKeyShift = false;

        public bool HotKeyShift
        {
            get { return _HotKeyShift; }
            set
            {
                _HotKeyShift = value;
                this.OnPropertyChanged("HotKeyShift");
            }
        }


        private bool _HotKeyWindows = false;

        public bool HotKeyWindows
        {
            get { return _HotKeyWindows; }
            set
            {
                _HotKeyWindows = value;
                this.OnPropertyChanged("HotKeyWindows");
            }
        }

        private ulong _DimCfg = 0;

        public ulong DimCfg
        {
            get { return _DimCfg; }
            set
            {
                _DimCfg = value;
                this.OnPropertyChanged("DimCfg");
            }
        }

        private bool _StartMinimized = false;

        public bool StartMinimized
        {
            get { return _StartMinimized; }
            set
            {
                _StartMinimized = value;
                this.OnPropertyChanged("StartMinimized");
            }
        }

        private bool _MinimizeToTray = true;

        public bool MinimizeToTray
        {
            get { return _MinimizeToTray; }
            set
            {
                _MinimizeToTray = value;
                this.OnPropertyChanged("MinimizeToTray");
            }
        }
        private bool _CloseMinimizes;

        public bool CloseMinimizes
        {
            get { return _CloseMinimizes; }
            set
            {
                _CloseMinimizes = value;
                this.OnPropertyChanged("CloseMinimizes");
            }
        }
        /// <summary>
        /// Not persisted with the other options; the main window derives it from the registry Run
        /// entry.
        /// </summary>
        private bool _WinStartup;

        public bool WinStartup
        {
            get { return _WinStartup; }
            set
            {
                _WinStartup = value;
                this.OnPropertyChanged("WinStartup");
            }
        }
        /// <summary>
        /// Each read returns a new command; it is enabled only while the application has a main
        /// window, and its action casts that window to MainWindow.
        /// </summary>
        public ICommand ToggleCommand
        {
            get
            {
                return new DelegateCommand { CanExecuteFunc = () => App.Current.MainWindow != null, CommandAction = () => ((MainWindow)App.Current.MainWindow).QuickToggleAction() };
            }
        }
        public ICommand DoublClickRestoreCommand
        {
            get
            {
                return new DelegateCommand { CanExecuteFunc = () => App.Current.MainWindow != null, CommandAction = () => ((MainWindow)App.Current.MainWindow).RestoreFromTrayAction() };
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
