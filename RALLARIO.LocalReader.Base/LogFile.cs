using System;
using System.IO;
using System.Text;
using RALLARIO.LocalReader.Base;

namespace RALLARIO.LogFile
{
    /// <summary>
    /// Severity of a log item
    /// </summary>
    public enum EventLevel
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    /// <summary>
    /// Log item event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void LogItemDelegate(object sender, LogItemEventArgs e);

    /// <summary>
    /// Log item event data
    /// </summary>
    public class LogItemEventArgs : EventArgs
    {
        private LogItem _logItem;

        public LogItemEventArgs(LogItem logItem)
        {
            _logItem = logItem;
        }

        public LogItem LogItem
        {
            get { return _logItem; }
        }
    }

    /// <summary>
    /// One line of the log
    /// </summary>
    public class LogItem
    {
        private DateTime _time = DateTime.Now;
        private EventLevel _level;
        private object _sender;
        private string _message;

        public LogItem(EventLevel level, object sender, string message)
        {
            _level = level;
            _sender = sender;
            _message = message;
        }

        /// <summary>
        /// "2011-05-04 10:20:30.123 Info APSLAN (WIEGAND mode): Open"; a reader is named by its
        /// Text, anything else by its type name
        /// </summary>
        public override string ToString()
        {
            string source = _sender is ILocalReader ? ((ILocalReader)_sender).Text : _sender == null ? string.Empty : _sender.GetType().Name;
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", _time, _level, source, _message);
        }
    }

    /// <summary>
    /// Appends log items to one file a day, "name_yyyyMMdd.log", in LogDir
    /// </summary>
    public class LogFile
    {
        private string _name;
        private string _logDir;
        private readonly object _lock = new object();

        public event LogItemDelegate OnLogItem;

        /// <summary>
        /// With an empty logDir the log goes to the common application data folder,
        /// BRASADEX/name/Log
        /// </summary>
        public LogFile(string name, string logDir)
        {
            _name = name;
            _logDir = string.IsNullOrEmpty(logDir)
                ? Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRASADEX"), name), "Log")
                : logDir;
        }

        public string LogDir
        {
            get { return _logDir; }
        }

        public void Add(LogItem item)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(_logDir);
                File.AppendAllText(Path.Combine(_logDir, string.Format("{0}_{1:yyyyMMdd}.log", _name, DateTime.Now)), item.ToString() + Environment.NewLine, Encoding.UTF8);
            }
            OnLogItem?.Invoke(this, new LogItemEventArgs(item));
        }

        /// <summary>
        /// Each item is written at once, so nothing is left to flush; listeners are let go
        /// </summary>
        public void Close()
        {
            OnLogItem = null;
        }
    }
}
