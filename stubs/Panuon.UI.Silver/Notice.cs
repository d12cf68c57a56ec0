// Stand-in for Panuon.UI.Silver's Notice and MessageBoxIcon (the Panuon.UI.Silver package is not
// served here): a small topmost window at the bottom right of the work area that closes itself.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Panuon.UI.Silver
{
    public enum MessageBoxIcon
    {
        Info,
        Warning
    }

    public static class Notice
    {
        public static void Show(string message, string title, int seconds, MessageBoxIcon icon)
        {
            var text = new StackPanel { Margin = new Thickness(12) };
            text.Children.Add(new TextBlock { Text = (icon == MessageBoxIcon.Warning ? "\u26A0 " : "\u2139 ") + title, FontWeight = FontWeights.Bold });
            text.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) });
            var window = new Window
            {
                Content = text,
                Width = 300,
                SizeToContent = SizeToContent.Height,
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true
            };
            window.Loaded += (s, e) =>
            {
                var area = SystemParameters.WorkArea;
                window.Left = area.Right - window.ActualWidth - 8;
                window.Top = area.Bottom - window.ActualHeight - 8;
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                window.Close();
            };
            window.Closed += (s, e) => timer.Stop();
            window.Show();
            timer.Start();
        }
    }
}
