using System;
using System.IO;
using RALLARIO.LocalReader.Server;
using Xunit;

namespace ServerConfiguration
{
    /// <summary>
    /// Tests that write the server's one configuration file (the installed program's too): they
    /// run one after another, and the file that was there before them is put back after them, or
    /// theirs is removed when there was none.
    /// </summary>
    [CollectionDefinition("server configuration")]
    public class ServerConfigurationCollection : ICollectionFixture<ServerConfigurationCollection.KeptFile>
    {
        public class KeptFile : IDisposable
        {
            private readonly byte[] _content;

            public KeptFile()
            {
                if (File.Exists(LocalReaderServer2.FileName))
                {
                    _content = File.ReadAllBytes(LocalReaderServer2.FileName);
                }
            }

            public void Dispose()
            {
                if (_content != null)
                {
                    File.WriteAllBytes(LocalReaderServer2.FileName, _content);
                }
                else
                {
                    File.Delete(LocalReaderServer2.FileName);
                }
            }
        }
    }
}
