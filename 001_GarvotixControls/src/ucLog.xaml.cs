using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Garvotix.Logging;
using GarvotixException = Garvotix.Exceptions.Exception;
using Garvotix.Exceptions;
using System.Windows.Media.Animation;

namespace Garvotix.Controls
{
    public partial class ucLog : UserControl
    {
        private List<ILogSource> _logsources { get; set; }
        private Storyboard _sberror;

        public ucLog()
        {
            InitializeComponent();

            _logsources = new List<ILogSource>();

            // Each loaded instance subscribes to the static event, so every open log panel lists
            // and flashes on each caught error; unloaded, it lets go, so a closed panel is freed.
            Loaded += (s, e) => ExceptionHandler.Exceptions += ExceptionHandler_Exceptions;
            Unloaded += (s, e) => ExceptionHandler.Exceptions -= ExceptionHandler_Exceptions;

            // Must follow InitializeComponent, which loads the "sberror" resource; FindResource
            // throws if it is absent.
            _sberror = (Storyboard)this.FindResource("sberror");
        }

        public void AddLogSource(ILogSource src)
        {
            _logsources.Add(src);
            // Adding the same source twice subscribes twice, so each of its messages is listed
            // twice.
            src.Log +=src_Log;
        }

        public void RemoveLogSource(ILogSource src)
        {
            _logsources.Remove(src);
            src.Log -=src_Log;
        }

        /// <summary>
        /// Fired if exceptions have been caught in Garvotix.Exceptions.ExceptionHandler
        /// </summary>
        private void ExceptionHandler_Exceptions(object sender, GarvotixException obj)
        {
            AddLogItem(obj.TimeStamp, LogLevel.Error, obj.Info, obj);

            // Flashes the list background red and back twice, about two seconds, animating lvLog's
            // White brush.
            _sberror.Begin(lvLog);
        }

        /// <summary>
        /// Fired if logsource wants to log something
        /// </summary>
        private void src_Log(object sender, DateTime timestamp, LogLevel level, string info, GarvotixException ex)
        {
            AddLogItem(timestamp, level, info, ex);
        }

        /// <summary>
        /// Add item to listview and show it
        /// </summary>
        private void AddLogItem(DateTime timestamp, LogLevel level, string info, GarvotixException ex)
        {
            //Filter out lower levels if a filter is selected
            if (cmbLevelFilter.SelectedIndex == 1 && level == LogLevel.Debug)
                return;

            // The filter is checked only when an item is added; changing it leaves existing rows.
            // ERROR always passes.
            if (cmbLevelFilter.SelectedIndex == 2 && (level == LogLevel.Debug || level == LogLevel.Information))
                return;

            // The list is cleared, not trimmed: the 502nd item ends up as the only row.
            if (lvLog.Items.Count > 500)
                lvLog.Items.Clear();

            ListViewItemData item = new ListViewItemData()
            {
                Time = timestamp,
                Level = level,
                Info = info,
                ex = ex
            };

            lvLog.Items.Insert(0, item);
        }

        private void butDelete_Click(object sender, RoutedEventArgs e)
        {
            lvLog.Items.Clear();
        }
    }

    public class ListViewItemData
    {
        public DateTime Time { get; set; }
        public LogLevel Level { get; set; }
        public string Info { get; set; }
        public GarvotixException ex { get; set; }

        public ListViewItemData()
        { }

        public string Timeformatted
        {
            get
            {
                return Time.ToLongTimeString();
            }
        }
    }
}
