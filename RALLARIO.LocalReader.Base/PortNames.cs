using System.Collections.Generic;
using System.IO.Ports;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Serial ports of this computer
    /// </summary>
    public static class PortNames
    {
        /// <summary>
        /// Names of the serial ports present now, sorted
        /// </summary>
        public static List<string> GetPortNames()
        {
            List<string> names = new List<string>(SerialPort.GetPortNames());
            names.Sort();
            return names;
        }
    }
}
