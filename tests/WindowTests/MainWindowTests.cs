/*
 * Drives the application's main window end to end over the server configuration file it loads at
 * start. Each test writes that file through LocalReaderServer2, then Show starts MainWindow on its
 * own STA thread with a message loop and waits for it to appear. All later control access is
 * marshalled onto that thread through On, which blocks until the window has run the code. The
 * xUnit collection keeps these tests from running in parallel with others over the same file.
 * Dispose closes any window still open and waits for its thread to end.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IDMicroserver2Application;
using RALLARIO.APSLANW;
using RALLARIO.LocalReader.Base;
using RALLARIO.LocalReader.Server;
using Xunit;

namespace WindowTests
{
    /// <summary>
    /// The main window as Program starts it, on its own UI thread, over the server's one
    /// configuration file.
    /// </summary>
    [Collection("server configuration")]
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Created on the UI thread inside Show; it is null when no window is open or when a test
        /// has closed it itself, and Dispose then has nothing to close.
        /// </summary>
        private MainWindow _window;
        private Thread _thread;

        public void Dispose()
        {
            if (_window != null)
            {
                On(() => _window.Close());
                // Waits up to 10 s for Application.Run to return once the window has closed.
                _thread.Join(10000);
            }
        }

        /// <summary>
        /// Writes a configuration with these readers as the window will read it
        /// </summary>
        private static LocalReaderServer2 SaveConfiguration(params ILocalReader[] readers)
        {
            // The port is found by starting a listener on port 0, reading the port the system gave
            // it and stopping it again.
            LocalReaderServer2 server = new LocalReaderServer2();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            server.IPPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            foreach (ILocalReader reader in readers)
            {
                server.Readers.Add(reader);
            }
            server.WriteConfiguration();
            // The server is returned so a test can change more settings and write the file again
            // before the window reads it.
            return server;
        }

        /// <summary>
        /// The window must be built on the same thread that runs its message loop, so construction
        /// happens inside the thread body; Shown signals the test thread, which waits up to 20 s.
        /// </summary>
        private void Show()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _window = new MainWindow(new string[0]);
                _window.Shown += (sender, e) => shown.Set();
                Application.Run(_window);
            });
            // Windows Forms and the clipboard need a single-threaded apartment.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            Assert.True(shown.WaitOne(20000), "the window did not open");
        }

        private T On<T>(Func<T> action)
        {
            // Invoke runs the delegate on the window's thread, blocks until it returns and hands
            // back its result as object, hence the cast.
            return (T)_window.Invoke(action);
        }

        private void On(Action action)
        {
            _window.Invoke(action);
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches every nested control for the name and takes the first match; a missing name
            // throws from the [0] index.
            return On(() => (T)_window.Controls.Find(name, true)[0]);
        }

        private string[] ReaderNodes()
        {
            TreeView tree = Find<TreeView>("treeViewConfiguration");
            // The readers are the children of the third node under the tree's root.
            return On(() => tree.Nodes[0].Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }

        /// <summary>
        /// Polls every 50 ms for up to 10 s; the final assert evaluates the condition once more, so
        /// one that turns true right at the deadline still passes.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < deadline)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public void SavedReadersAreShownInTheReadersTree()
        {
            SaveConfiguration(new APSLANW(), new UB2100SerialConnector.UB2100SerialConnector());

            Show();

            // Node texts come out in the order the readers were saved.
            Assert.Equal(new[] { "APSLAN (WIEGAND mode)", "UB 2100" }, ReaderNodes());
        }

        [Fact]
        public void ReaderAddedFromTheReadersPanelIsSavedWithTheServer()
        {
            SaveConfiguration();
            Show();
            ListView list = Find<ListView>("listViewReaders");

            On(() =>
            {
                list.Items.Cast<ListViewItem>().First(i => i.Text == "System reader").Selected = true;
                // A click on the selected item, as the user gives it
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            });

            Assert.Equal(new[] { "System reader" }, ReaderNodes());
            // The window is closed and its thread joined before the file is read back; _window is
            // then cleared so Dispose does not try to close it again.
            On(() => _window.Close());
            _thread.Join(10000);
            _window = null;
            // A fresh server reads the configuration from the file, so only what was written there
            // can show up.
            LocalReaderServer2 saved = new LocalReaderServer2();
            saved.ReadConfiguration();
            Assert.IsType<SystemReaderTCPConnector.SystemReaderTCPConnector>(Assert.Single(saved.Readers));
        }

        [Fact]
        public void DeleteKeyLeavesTheReadersOfARunningServer()
        {
            // The listener only gives the APSLAN reader an address to connect to while the server
            // runs.
            TcpListener readerLine = new TcpListener(IPAddress.Loopback, 0);
            readerLine.Start();
            SaveConfiguration(new APSLANW(IPAddress.Loopback, ((IPEndPoint)readerLine.LocalEndpoint).Port, new ProxFilter()));
            Show();
            Button start = Find<Button>("buttonStartStop");
            WaitFor(() => On(() => start.Enabled));
            On(() => start.PerformClick());
            TreeView tree = Find<TreeView>("treeViewConfiguration");

            // BeginInvoke rather than Invoke keeps the test thread free: if Delete opened a modal
            // question, the delegate would not return and the wait handle would stay unset.
            IAsyncResult pressed = _window.BeginInvoke((Action)(() =>
            {
                tree.SelectedNode = tree.Nodes[0].Nodes[2].Nodes[0];
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new KeyEventArgs(Keys.Delete) });
            }));

            // A delete question would wait for an answer here.
            Assert.True(pressed.AsyncWaitHandle.WaitOne(5000), "Delete asked to delete a reader of the running server");
            Assert.Equal(new[] { "APSLAN (WIEGAND mode)" }, ReaderNodes());
            readerLine.Stop();
        }

        [Fact]
        public void ReadCardGoesToTheClipboardAsTheSettingSays()
        {
            TcpListener readerLine = new TcpListener(IPAddress.Loopback, 0);
            readerLine.Start();
            LocalReaderServer2 server = SaveConfiguration(new APSLANW(IPAddress.Loopback, ((IPEndPoint)readerLine.LocalEndpoint).Port, new ProxFilter()));
            IDMicroreaderServer2ApplicationSetting setting = server.ApplicationSetting;
            setting.CopyToClipboard = true;
            setting.FitLengthEnabled = true;
            setting.FitLength = 8;
            setting.AppendLeadingZeros = true;
            setting.AppendCharacrersEnabled = true;
            setting.Suffix = "0D";
            server.WriteConfiguration();
            Show();
            Button start = Find<Button>("buttonStartStop");
            // Start is enabled once the service panel has found no service.
            WaitFor(() => On(() => start.Enabled));

            On(() => start.PerformClick());
            // Poll takes microseconds, so this waits up to 10 s for the reader's pending
            // connection before accepting it.
            Assert.True(readerLine.Server.Poll(10000000, SelectMode.SelectRead), "the reader did not connect");
            using (Socket line = readerLine.AcceptSocket())
            {
                line.Send(Encoding.ASCII.GetBytes("1A2B\r\n"));

                // The clipboard is read through On because it must be accessed from the STA window
                // thread.
                WaitFor(() => On(() => Clipboard.GetText()) == "00001A2B\r");
            }
            readerLine.Stop();
        }
    }
}
