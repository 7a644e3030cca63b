// Stand-in for Hardcodet.NotifyIcon.Wpf's TaskbarIcon (package not served here): a real tray icon
// through Windows Forms' NotifyIcon, with only the members NetStructPing uses.
using System;
using System.Windows;
using Forms = System.Windows.Forms;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private Forms.NotifyIcon _icon;

        public static readonly RoutedEvent TrayLeftMouseDownEvent = EventManager.RegisterRoutedEvent(
            "TrayLeftMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));

        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register(
            "ToolTipText", typeof(string), typeof(TaskbarIcon), new PropertyMetadata("", (d, e) =>
            {
                var icon = ((TaskbarIcon)d)._icon;
                if (icon != null) icon.Text = (string)e.NewValue;
            }));

        public event RoutedEventHandler TrayLeftMouseDown
        {
            add { AddHandler(TrayLeftMouseDownEvent, value); }
            remove { RemoveHandler(TrayLeftMouseDownEvent, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            // The tray always shows Windows' stock application icon here, because this stub has no
            // icon property; Hardcodet's TaskbarIcon shows the image set through its IconSource
            // property.
            _icon = new Forms.NotifyIcon() { Icon = System.Drawing.SystemIcons.Application, Visible = true };
            _icon.MouseDown += (s, e) =>
            {
                if (e.Button == Forms.MouseButtons.Left) RaiseEvent(new RoutedEventArgs(TrayLeftMouseDownEvent, this));
            };
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            if (_icon == null) return;
            _icon.ShowBalloonTip(3000, title ?? "", message, (Forms.ToolTipIcon)symbol);
        }

        public void Dispose()
        {
            if (_icon == null) return;
            _icon.Visible = false;
            _icon.Dispose();
            _icon = null;
        }
    }
}
