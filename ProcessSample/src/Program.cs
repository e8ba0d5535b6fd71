using System;

namespace Process_Sample
{
    /// <summary>
    /// Exit code contract for callers: 1 when a process with the given name is running, 0 when none
    /// is, when no argument was given, or when listing fails.
    /// </summary>
    class MyProcessClass
    {
        // Main method
        public static int Main(string[] args)
        {
            try
            {
                // With no arguments args[0] throws, and the catch turns that into exit code 0.
                string arg = args[0].ToString();
                return GetProcessList(arg);
            }catch{
                return 0;
            }
        }

        // GetProcessList method,return 0 if the process doesn't launched , 1 if the process is launched 
        public static int GetProcessList(string processName)
        {
            System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcesses();
            int exit_code = 0;
            foreach (System.Diagnostics.Process p in process)
            {
                // A process that ended after the list was taken has no name any more: it is skipped.
                string name;
                try { name = p.ProcessName; } catch (InvalidOperationException) { continue; }
                // The match is case-sensitive and exact, and ProcessName has no ".exe" extension,
                // so "notepad.exe" never matches.
                if (name.Equals(processName))
                {
                    exit_code = 1;
                }
            }
            return exit_code;
        }
        
    }

}
