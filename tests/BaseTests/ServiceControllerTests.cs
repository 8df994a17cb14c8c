/*
 * Runs the built RALLARIO.ServiceController.exe under mono and checks its standard output. An
 * empty value gives one error per parameter plus the usage text, while valid values get past the
 * argument checks to the service manager.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BaseTests
{
    public class ServiceControllerTests
    {
        private static string Run(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RALLARIO.ServiceController.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps a full output pipe from blocking the
                // child while this process waits.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void MissingArgumentsPrintBothErrorsAndUsage()
        {
            // Both keys are present with empty values, and both errors appear, so checking goes on
            // past the first missing parameter.
            string output = Run("ServiceName= Command=restart");

            Assert.Contains("Error: missing parameter ServiceName.", output);
            Assert.Contains("Error: missing parameter Command.", output);
            Assert.Contains("Usage:", output);
        }

        [Fact]
        public void GoodArgumentsReachTheServiceManager()
        {
            string output = Run("ServiceName=x Command=Start");

            Assert.Contains("Service name = x", output);
            Assert.DoesNotContain("Usage:", output);
            // Mono has no Windows service manager: its error is reported, not thrown.
            Assert.Contains("Error: ", output);
        }
    }
}
