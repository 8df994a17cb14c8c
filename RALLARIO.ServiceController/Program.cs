/*
 * Console tool that starts, stops or restarts one Windows service chosen by Name=value arguments.
 * Main parses the arguments into a service name and a command, then prints usage and quits if
 * either is missing or "?" was given. Otherwise it branches on the command. Each branch opens a
 * ServiceController, acts only if the service is in the matching state, and polls its status every
 * half second for up to 15 seconds, printing a dot per poll. Main is void, so failures show only
 * as console text.
 */
using System;
using System.ServiceProcess;

namespace RALLARIO.ServiceController
{
    class Program
    {
        /// <summary>
        /// Unknown is zero, the default, and marks a command that was never given or could not be
        /// parsed; the check after parsing relies on it.
        /// </summary>
        enum Commands
        {
            Unknown = 0,
            Stop = 1,
            Start = 2,
            Restart = 3
        }

        static void Main(string[] args)
        {
            Console.WriteLine("RALLARIO.ServiceController, copyright (c) Example Software s.r.o. 2011");
            Console.WriteLine("");

            // An empty string stands for "no ServiceName seen"; an argument that repeats a key
            // overwrites the earlier value, so the last one wins.
            string sn = string.Empty;
            Commands cmd = Commands.Unknown;
            bool help = false;
            try
            {
                foreach (string arg in args)
                {
                    // Splitting on '=' with empty entries removed means "ServiceName=x" gives two
                    // parts, "ServiceName=" gives one and is ignored, and "a=b=c" gives three and
                    // is ignored too.
                    string[] pars = arg.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (pars.Length == 2)
                    {
                        // Key names are compared case-insensitively, so "servicename=Spooler" is
                        // accepted.
                        if (string.Compare(pars[0], "ServiceName", true) == 0)
                            sn = pars[1];
                        // Enum.IsDefined with a string matches enum names exactly and
                        // case-sensitively, so "restart" or "3" leave cmd unchanged; "Unknown" is
                        // a defined name and is parsed, but the check below still rejects it.
                        if (string.Compare(pars[0], "Command", true) == 0 && Enum.IsDefined(typeof(Commands), pars[1]))
                            cmd = (Commands)Enum.Parse(typeof(Commands), pars[1]);
                    }
                    // This runs whatever the part count, so a bare "?" argument requests help.
                    if (pars[0] == "?")
                        help = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception while parsing ends the program after printing its message, for
                // example indexing an argument made only of '=' characters, which splits into no
                // parts.
                Console.WriteLine("Error: " + ex.Message);
                return;
            }
            
            // Both checks run before help is shown, so a call with no arguments prints both error
            // lines and then the usage text.
            if (sn == string.Empty)
            {
                Console.WriteLine("Error: missing parameter ServiceName.");
                help = true;
            }
            if (cmd == Commands.Unknown)
            {
                Console.WriteLine("Error: missing parameter Command.");
                help = true;
            }

            if (help)
            {
                Console.WriteLine();
                Console.WriteLine("Note:");
                Console.WriteLine("  The administration privilege is required for service control.");
                Console.WriteLine();
                Console.WriteLine("Usage:");
                Console.WriteLine("  RALLARIO.ServiceController ServiceName=service_name Command=command");
                Console.WriteLine("    service_name     Windows service name");
                Console.WriteLine("    command          required action, supported commands are:");
                Console.WriteLine("        Start        start service");
                Console.WriteLine("        Stop         stop service");
                Console.WriteLine("        Restart      restart service (if running)");
                Console.WriteLine();
                Console.WriteLine("Example:");
                Console.WriteLine("  RALLARIO.ServiceController ServiceName=APS400nServerService Command=Restart");
                return;
            }
        
            // Only one branch runs, and each one only acts when the service is already in the
            // state its command expects; otherwise it just prints the current status.
            if (cmd == Commands.Restart)
            {
                try
                {
                    System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(sn);
                    Console.WriteLine("Service name = " + sn);

                    ServiceControllerStatus scs = service.Status;
                    Console.WriteLine("Service status = " + scs.ToString());

                    // Restart acts only on a running service; a stopped, paused or pending service
                    // is reported and left unchanged.
                    if (scs == ServiceControllerStatus.Running && cmd == Commands.Restart)
                    {
                        Console.Write("Stopping service " + sn);
                        service.Stop();
                        // The deadline is 15 seconds from now; with a 500 ms sleep per pass, that
                        // allows about 30 polls before "Timeout" is printed.
                        DateTime to = DateTime.Now.AddMilliseconds(15000);
                        // Running is included because Stop only sends the request and the status
                        // may not have changed yet; the loop ends on any status other than these
                        // two.
                        while (service.Status == ServiceControllerStatus.StopPending || service.Status == ServiceControllerStatus.Running)
                        {
                            System.Threading.Thread.Sleep(500);
                            Console.Write(".");
                            // On timeout the program returns at once, so the service is not
                            // started and no final status is printed.
                            if (DateTime.Now > to)
                            {
                                Console.WriteLine("Timeout");
                                return;
                            }
                            // Refresh discards the cached status so the next loop condition
                            // queries the service again; without it the loop would keep seeing the
                            // old value.
                            service.Refresh();
                        }

                        scs = service.Status;
                        Console.WriteLine();
                        Console.WriteLine("Service status = " + scs.ToString());

                        // The start half of the restart runs only if the stop actually reached
                        // Stopped; any other exit state from the loop skips it.
                        if (scs == ServiceControllerStatus.Stopped)
                        {
                            Console.Write("Starting service " + sn);
                            service.Start();
                            to = DateTime.Now.AddMilliseconds(15000);
                            // Stopped is included for the same reason Running is in the stop loop:
                            // Start returns before the status changes.
                            while (service.Status == ServiceControllerStatus.StartPending || service.Status == ServiceControllerStatus.Stopped)
                            {
                                System.Threading.Thread.Sleep(500);
                                Console.Write(".");
                                if (DateTime.Now > to)
                                {
                                    Console.WriteLine("Timeout");
                                    return;
                                }
                                service.Refresh();
                            }

                            Console.WriteLine();
                            scs = service.Status;
                            Console.WriteLine("Service status = " + scs.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures from the service calls, including an unknown service name, are
                    // printed here and end the command.
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
            
            else if (cmd == Commands.Start)
            {
                try
                {
                    System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(sn);
                    Console.WriteLine("Service name = " + sn);

                    ServiceControllerStatus scs = service.Status;
                    Console.WriteLine("Service status = " + scs.ToString());

                    // Start acts only on a Stopped service; an already running or pending service
                    // is just reported.
                    if (scs == ServiceControllerStatus.Stopped)
                    {
                        Console.Write("Starting service " + sn);
                        service.Start();
                        DateTime to = DateTime.Now.AddMilliseconds(15000);
                        while (service.Status == ServiceControllerStatus.StartPending || service.Status == ServiceControllerStatus.Stopped)
                        {
                            System.Threading.Thread.Sleep(500);
                            Console.Write(".");
                            if (DateTime.Now > to)
                            {
                                Console.WriteLine("Timeout");
                                return;
                            }
                            service.Refresh();
                        }

                        Console.WriteLine();
                        scs = service.Status;
                        Console.WriteLine("Service status = " + scs.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
            
            else if (cmd == Commands.Stop)
            {
                try
                {
                    System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(sn);
                    Console.WriteLine("Service name = " + sn);

                    ServiceControllerStatus scs = service.Status;
                    Console.WriteLine("Service status = " + scs.ToString());

                    // Stop acts only on a Running service; a paused or pending service is reported
                    // and left as it is.
                    if (scs == ServiceControllerStatus.Running)
                    {
                        Console.Write("Stopping service " + sn);
                        service.Stop();
                        DateTime to = DateTime.Now.AddMilliseconds(15000);
                        while (service.Status == ServiceControllerStatus.StopPending || service.Status == ServiceControllerStatus.Running)
                        {
                            System.Threading.Thread.Sleep(500);
                            Console.Write(".");
                            if (DateTime.Now > to)
                            {
                                Console.WriteLine("Timeout");
                                return;
                            }
                            service.Refresh();
                        }

                        scs = service.Status;
                        Console.WriteLine();
                        Console.WriteLine("Service status = " + scs.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // As in the other branches, the exception message is printed and Main ends
                    // normally.
                    Console.WriteLine("Error: " + ex.Message);
                }
            }
        }
    }
}
