/*
 * Launches a program, by default the setupq.bat script, in a given working directory with an exit
 * callback, and stops processes either by name or by id together with their descendants. Every
 * public StartProcess overload fills a ProcessStartInfo with the same window settings and hands it
 * to the private overload, which returns the new process id or -1. ChangeUICulture switches the
 * calling thread's UI culture.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Globalization;
using System.Threading;
using Evritra.MelneVo.Entity;

namespace Evritra.MelneVo.Common
{
    public class ProcessHelper
    {
        /// <summary>
        /// Same as the bool overload with isUninstall false, so it runs setupq.bat /i.
        /// </summary>
        public static int  StartProcess(string directoryName, EventHandler process_Exited)
        {
          ProcessStartInfo startInfo = new  ProcessStartInfo();  
          startInfo.WorkingDirectory =directoryName;
          startInfo.FileName = "setupq.bat";
          startInfo.Arguments = "/i";
          startInfo.CreateNoWindow = false;
          startInfo.WindowStyle = ProcessWindowStyle.Hidden;
          return StartProcess(startInfo, process_Exited);
        }

        public static int StartProcess(string directoryName, bool isUninstall, EventHandler process_Exited)
        {
            string args = string.Empty;
            if (isUninstall)
            {
                args = "/u";
            }
            else
            {
                args = "/i";
            }
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WorkingDirectory = directoryName;
            startInfo.FileName = "setupq.bat";
            startInfo.Arguments = args;
            startInfo.CreateNoWindow = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            return StartProcess(startInfo, process_Exited);
        }

        /// <summary>
        /// args goes to the script verbatim.
        /// </summary>
        public static int StartProcess(string directoryName, string args, EventHandler process_Exited)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WorkingDirectory = directoryName;
            startInfo.FileName = "setupq.bat";
            startInfo.Arguments = args;
            startInfo.CreateNoWindow = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            return StartProcess(startInfo, process_Exited);
        }



        /// <summary>
        /// Runs any fileName, and in this overload the handler comes before args.
        /// </summary>
        public static int StartProcess(string directoryName, string fileName, EventHandler process_Exited,string args)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WorkingDirectory = directoryName;
            startInfo.FileName = fileName;
            startInfo.Arguments = args;
            startInfo.CreateNoWindow = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            return StartProcess(startInfo, process_Exited);
        }

        private static int StartProcess(ProcessStartInfo processStartInfo, EventHandler process_Exited)
        {
            try
            {
                Process process = new Process();
                process.StartInfo = processStartInfo;
                // EnableRaisingEvents must be set before Start for Exited to be raised. Without a
                // SynchronizingObject, the handler runs on a thread-pool thread, not the UI
                // thread.
                process.EnableRaisingEvents = true;
                process.Exited += new EventHandler(process_Exited);
               
                process.Start();
                return process.Id;
            }
            catch (Exception ex)
            {
               // Any failure, such as a missing file, is reported and turned into -1, so callers
               // must treat -1 as not started.
               ExceptionHandler.HandleException("StartProcess", ex, "UI Policy");
               return -1;
            }
        }

        /// <summary>
        /// fileName is a process name without the .exe extension. Every match is killed, and a Kill
        /// failure propagates.
        /// </summary>
        public static void KillProcess(string fileName)
        {
            Process[] myproc = Process.GetProcessesByName(fileName);
            foreach (Process item in myproc)
            {
                item.Kill();  
            }
        }

        public static void KillProcess(int processId)
        {
            // GetProcessById throws ArgumentException when no such process runs, so nothing is
            // killed in that case.
            Process process = Process.GetProcessById(processId);
            KillProcessAndChildren(processId); 
        }


        /// <summary>
        /// Children are found through WMI by ParentProcessID and are killed depth-first before
        /// their parent: for 100 → 200 → 300 the order is 300, 200, 100. An ArgumentException for a
        /// process that has already exited is reported and skipped.
        /// </summary>
        public static void KillProcessAndChildren(int pid)
        {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                "Select * From Win32_Process Where ParentProcessID=" + pid);

            ManagementObjectCollection moc = searcher.Get();
            
            foreach (ManagementObject mo in moc)
            {
                KillProcessAndChildren(Convert.ToInt32(mo["ProcessID"]));
            }
            moc.Dispose();
            searcher.Dispose();

            try
            {
              Process  proc = Process.GetProcessById(pid);
                proc.Kill();
            }
            catch (ArgumentException ex)
            {
                ExceptionHandler.HandleException("KillProcessAndChildren", ex, "UI Policy");
            }

        }

        public static void ChangeUICulture()
        {

            LanguageHelper.LoadLanguage();
            // LanguageHelper.LoadLanguage runs before LocalCodeInfo.LocalLanguage is read, and
            // only the current thread's UI culture changes.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocalCodeInfo.LocalLanguage);
            

        }
    }
}
