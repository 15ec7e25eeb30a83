/*
 * Base for borderless pop-up dialogs. The constructor sets up a 400 by 250, fully transparent,
 * non-resizable window that is centred on screen and kept off the taskbar. Subclasses use
 * ParentWindow and override MessageStr to show their text.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;

namespace TwoToOnePokerGame
{
    public class DialogWindowBase : System.Windows.Window
    {
        private Window _parentWindow;
        private string _messageStr;
        public DialogWindowBase()
            : base()
        {
            Height = 250;
            Width = 400;
            // WPF accepts a transparent window only with WindowStyle None, which the next line
            // sets.
            AllowsTransparency = true;
            WindowStyle = System.Windows.WindowStyle.None;
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
            ShowInTaskbar = false;//使该窗体不显示在任务栏。
            ResizeMode = System.Windows.ResizeMode.NoResize;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        public System.Windows.Window ParentWindow
        {
            get { return _parentWindow; }
            set { _parentWindow = value; }
        }

        public virtual string MessageStr
        {
            get { return _messageStr; }
            set { _messageStr = value; }
        }
    }
}
