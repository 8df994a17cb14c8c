/*
 * Checks that when the Windows service manager cannot be asked about the service, CheckStatus on
 * the service setting panel raises ServiceNotInstalled and never ServiceStatusInfo.
 */
using System;
using RALLARIO.LocalReader.Server;
using Xunit;

namespace ServerTests
{
    public class ServiceSettingControlTests
    {
        [Fact]
        public void ServiceManagerThatCannotBeAskedMeansNotInstalled()
        {
            // Mono's ServiceController throws on Linux: the panel takes the not-installed path.
            bool notInstalled = false;
            bool statusInfo = false;
            // The handlers only set flags, and the flags are checked after the using block, so
            // both events must have been raised, if at all, by the time CheckStatus returns.
            using (LocalReaderServerServiceSettingControl control = new LocalReaderServerServiceSettingControl())
            {
                control.ServiceNotInstalled += (sender, e) => notInstalled = true;
                control.ServiceStatusInfo += (sender, status) => statusInfo = true;
                control.CheckStatus();
            }

            Assert.True(notInstalled);
            Assert.False(statusInfo);
        }
    }
}
