/*
 * Starts the Windows Forms application as a single instance per session. A named mutex tells a
 * process whether it is first. A later process sends its existing file arguments through a named
 * pipe and exits. The first process shows frm_Main and runs a background loop that reads paths
 * from that pipe and opens each one on the UI thread through OpenFileAtStartup. Every start,
 * including a forwarding one, also checks the per-user .ETB file association and rewrites it to
 * point at the current executable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RensaRel
{
    static class Program
    {
        /// <summary>
        /// Both stopwatches start as the first step of Main and are public static, so elapsed time
        /// since launch can be read from other code.
        /// </summary>
        public static Stopwatch LogicWatch = new Stopwatch();
        public static Stopwatch TotalWatch = new Stopwatch();
        /// <summary>
        /// The client and server sides both use this name, so the two must stay equal.
        /// </summary>
        private static string PipeName = "RensaRel_Pipe";
        /// <summary>
        /// Kept in a static field so the mutex stays referenced for the whole run, until Main's
        /// finally block releases it.
        /// </summary>
        private static Mutex mutex;

        [STAThread]
        static void Main(string[] args)
        {
            LogicWatch.Start();
            TotalWatch.Start();

            bool isNewInstance;
            // With initiallyOwned true, only the creating process owns the mutex. A name without a
            // Global\ prefix lives in the session's local namespace.
            mutex = new Mutex(true, "RensaRel_SingleInstance20260315_V1.02.00R", out isNewInstance);

            string exeDir = AppDomain.CurrentDomain.BaseDirectory;
            string currentDir = Directory.GetCurrentDirectory();
            // Relative paths resolve against the executable folder from here on, even when the app
            // is started by a file double-click from another folder. File arguments keep the
            // folder they were given from.
            Directory.SetCurrentDirectory(exeDir);
            // Path.Combine returns the second path unchanged when it is rooted. For example,
            // "a.ETB" passed from C:\Docs becomes C:\Docs\a.ETB, and C:\X\b.ETB stays as it is.
            args = Array.ConvertAll(args, a => Path.Combine(currentDir, a));

            CheckAndRegisterEtbFileAssoc();

            if (!isNewInstance)
            {
                bool sent = false;
                int attemptCount = 0;
                // The loop makes up to 10 attempts with a 200 ms connect timeout each. Any
                // exception, such as a timeout or a busy server, counts as an attempt. After ten
                // failures the files are dropped and the process exits.
                while (!sent && attemptCount < 10)
                {
                    try
                    {
                        using (var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.Out))
                        {
                            pipe.Connect(200);
                            using (var sw = new StreamWriter(pipe))
                            {
                                foreach (string file in args)
                                {
                                    if (File.Exists(file)) sw.WriteLine(file);
                                }
                                sw.Flush();
                            }
                        }
                        sent = true;
                    }
                    catch { attemptCount++; }
                }
                // This process never owned the mutex, so it returns without releasing it.
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            var mainForm = new frm_Main();
            // Files open once the form is first shown, and args may be empty.
            mainForm.Shown += (s, e) => { mainForm.OpenFileAtStartup(args); };

            // The listener runs on the thread pool and may take a connection before the form has a
            // handle, hence the wait inside it.
            Task.Run(() => ListenForPipe(mainForm));

            try { Application.Run(mainForm); } 
            finally { mutex.ReleaseMutex(); }
        }

        /// <summary>
        /// Rewrites all four keys when .ETB does not map to the progId or the open command lacks
        /// the current exe path (case-insensitive), so moving the executable triggers a rewrite.
        /// The keys are under HKEY_CURRENT_USER, so no elevation is needed.
        /// </summary>
        private static void CheckAndRegisterEtbFileAssoc()
        {
            string ext = ".ETB";
            string progId = "Zenvorix_TP_File";
            string description = "Zenvorix TP File";
            string exeFullName = Assembly.GetExecutingAssembly().Location;
            string regClasses = "Software\\Classes";

            // Registry.GetValue returns null when the key does not exist, and that counts as
            // needing an update.
            object currentExt = Registry.GetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + ext, "", null);
            string commandPath = (string)Registry.GetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + progId + "\\shell\\open\\command", "", null);

            bool needUpdate = false;
            if (currentExt == null || currentExt.ToString() != progId) needUpdate = true;
            else if (commandPath == null || commandPath.IndexOf(exeFullName, StringComparison.OrdinalIgnoreCase) < 0) needUpdate = true;

            if (needUpdate)
            {
                Registry.SetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + ext, "", progId);
                Registry.SetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + progId, "", description);
                Registry.SetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + progId + "\\DefaultIcon", "", exeFullName + ",0");
                // Quoting both the exe path and %1 keeps paths that contain spaces as single
                // arguments.
                Registry.SetValue("HKEY_CURRENT_USER\\" + regClasses + "\\" + progId + "\\shell\\open\\command", "", "\"" + exeFullName + "\" \"%1\"");
                Console.WriteLine(".ETB 檔案關聯已建立或更新：" + exeFullName);
            }
        }

        /// <summary>
        /// Loops forever, serving one client at a time. After any exception, including Invoke
        /// failing once the form is gone, it waits a second and creates a new pipe.
        /// </summary>
        private static void ListenForPipe(frm_Main mainForm)
        {
            while (true)
            {
                try
                {
                    // With a maximum of one server instance, a second client cannot connect
                    // meanwhile and falls into its retry loop.
                    using (var pipeServer = new NamedPipeServerStream(PipeName, PipeDirection.In, 1, PipeTransmissionMode.Message, PipeOptions.Asynchronous))
                    {
                        pipeServer.WaitForConnection();
                        // Invoke needs the main window's handle, which exists once Application.Run
                        // has shown it.
                        while (!mainForm.IsHandleCreated) Thread.Sleep(100);
                        using (var sr = new StreamReader(pipeServer))
                        {
                            string filePath;
                            // Lines are read until the client closes its end. Trimming removes
                            // stray whitespace before the path is checked again on this side.
                            while ((filePath = sr.ReadLine()) != null)
                            {
                                if (File.Exists(filePath.Trim()))
                                {
                                    // Invoke blocks until the file has opened, so files open one
                                    // at a time, in the order they were sent.
                                    mainForm.Invoke((MethodInvoker)delegate { mainForm.OpenFileAtStartup(new string[] { filePath.Trim() }); });
                                }
                            }
                        }
                    }
                }
                catch { Thread.Sleep(1000); }
            }
        }
    }
}
