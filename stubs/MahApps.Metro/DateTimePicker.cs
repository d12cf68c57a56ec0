// Stand-in for MahApps.Metro's DateTimePicker (the MahApps.Metro package is not served here): a
// WPF DatePicker for the day beside a text box for the time (HH:mm), read back as one DateTime.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace MahApps.Metro.Controls
{
    public class DateTimePicker : UserControl
    {
        private readonly DatePicker _date = new DatePicker();
        private readonly TextBox _time = new TextBox { Width = 64, Margin = new Thickness(8, 0, 0, 0), VerticalContentAlignment = VerticalAlignment.Center };
        private CultureInfo _culture = CultureInfo.CurrentCulture;

        public DateTimePicker()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_time, Dock.Right);
            panel.Children.Add(_time);
            panel.Children.Add(_date);
            Content = panel;
        }

        /// <summary>
        /// Null until both a day is picked and the time box holds a time of day.
        /// </summary>
        public DateTime? SelectedDateTime
        {
            get
            {
                if (_date.SelectedDate is not DateTime day
                    || !TimeSpan.TryParse(_time.Text.Trim(), _culture, out var time)
                    || time < TimeSpan.Zero || time >= TimeSpan.FromDays(1))
                {
                    return null;
                }
                return day.Date + time;
            }
            set
            {
                _date.SelectedDate = value?.Date;
                _time.Text = value?.ToString("HH:mm", _culture) ?? "";
            }
        }

        /// <summary>
        /// Culture of the day's display and of the time's parsing.
        /// </summary>
        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                _culture = value ?? CultureInfo.CurrentCulture;
                Language = XmlLanguage.GetLanguage(_culture.IetfLanguageTag);
            }
        }
    }
}
