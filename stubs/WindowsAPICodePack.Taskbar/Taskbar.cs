// Stand-in for the Windows API Code Pack's Taskbar (Microsoft.WindowsAPICodePack.Taskbar), which NuGet
// does not serve and which needs the Windows taskbar. Only the members DimXS calls: buttons are
// accepted but no thumbnail toolbar is shown, so Click is never raised.
using System;
using System.Drawing;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public class TaskbarManager
    {
        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public ThumbnailToolBarManager ThumbnailToolBars { get; } = new ThumbnailToolBarManager();
    }

    public class ThumbnailToolBarManager
    {
        public void AddButtons(IntPtr windowHandle, params ThumbnailToolBarButton[] buttons)
        {
        }
    }

    public class ThumbnailToolBarButton
    {
        public ThumbnailToolBarButton(Icon icon, string tooltip)
        {
            this.Icon = icon;
        }

        public Icon Icon { get; set; }

#pragma warning disable CS0067 // No taskbar here raises it.
        public event EventHandler<ThumbnailButtonClickedEventArgs> Click;
#pragma warning restore CS0067
    }

    public class ThumbnailButtonClickedEventArgs : EventArgs
    {
    }
}
