using System;
using System.Drawing;
using System.Windows.Forms;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Card read event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CardReadEventHandler(object sender, CardEventArgs e);

    /// <summary>
    /// Reader message event handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="message"></param>
    public delegate void MessageEventHandler(object sender, string message);

    /// <summary>
    /// A reader the server opens, listens to and restarts
    /// </summary>
    public interface ILocalReader
    {
        /// <summary>
        /// Reader type name shown to the user
        /// </summary>
        string Text { get; }

        /// <summary>
        /// One line with the reader's settings, for the log and the readers list
        /// </summary>
        string ConfigurationInfo { get; }

        /// <summary>
        /// 16x16 picture of the reader
        /// </summary>
        Bitmap Miniature { get; }

        /// <summary>
        /// Panel that edits the reader's settings
        /// </summary>
        Control SettingControl { get; }

        /// <summary>
        /// True when the reader's numbers may pass a ProxFilter
        /// </summary>
        bool ProxFilterAllowed { get; }

        /// <summary>
        /// Filter applied to read numbers
        /// </summary>
        ProxFilter Filter { get; }

        /// <summary>
        /// Set by the server when the reader asked for a line restart
        /// </summary>
        bool RestartRequested { get; set; }

        event CardReadEventHandler OnCard;

        event EventHandler DoLineRestart;

        event MessageEventHandler OnMessage;

        void Open();

        void Close();
    }

    /// <summary>
    /// A reader attached to a serial port
    /// </summary>
    public interface ISerialPortConnector
    {
        string PortName { get; }
    }
}
