// Stand-in for the add-in's updater (UpdateElvera.exe), which FormDownloadUpdate starts from the
// add-in's folder once Update.zip is downloaded there, with the arguments XCore.CheckForUpdates
// builds: "<program to restart>" ["<document to reopen>"].
// It waits for the program that started it to close (the add-in's files are in use until then),
// unpacks Update.zip over its own folder, deletes the zip, then starts the program with the document.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

namespace UpdateElvera
{
    static class Program
    {
        static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string zip = Path.Combine(folder, "Update.zip");
            int rc = 0;
            WaitForProgramToClose(args.Length > 0 ? Path.GetFileName(args[0]) : null);
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(zip))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        string target = Path.GetFullPath(Path.Combine(folder, entry.FullName));
                        if (!target.StartsWith(Path.GetFullPath(folder)))
                            continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        if (entry.Name.Length > 0)
                            entry.ExtractToFile(target, true);
                    }
                }
                File.Delete(zip);
                Console.WriteLine("Update.zip unpacked into " + folder);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Update failed: " + ex.Message);
                rc = 1;
            }

            if (args.Length > 0 && args[0].Length > 0)
                Process.Start(args[0], args.Length > 1 ? "\"" + args[1] + "\"" : "");
            return rc;
        }

        /// <summary>Waits while the parent process (Linux: /proc) runs the program to restart.</summary>
        static void WaitForProgramToClose(string program)
        {
            string[] self = Stat("self");
            string parent = self != null ? self[1] : null;
            try
            {
                if (program == null || parent == null || !File.ReadAllText("/proc/" + parent + "/cmdline").Contains(program))
                    return;
            }
            catch (IOException)
            {
                return;
            }
            Console.WriteLine("UpdateElvera: close " + program + " to finish the update.");
            string[] stat;
            while ((stat = Stat(parent)) != null && stat[0] != "Z")
                System.Threading.Thread.Sleep(500);
        }

        /// <summary>The fields of /proc/&lt;pid&gt;/stat after the command name (state, parent id, ...); null if none.</summary>
        static string[] Stat(string pid)
        {
            try
            {
                string text = File.ReadAllText("/proc/" + pid + "/stat");
                return text.Substring(text.LastIndexOf(')') + 2).Split(' ');
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
