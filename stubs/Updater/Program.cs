// Stand-in for the add-in's updater (UpdateElvera.exe), which FormDownloadUpdate starts from the
// add-in's folder once Update.zip is downloaded there, with the arguments XCore.CheckForUpdates
// builds: "<program to restart>" ["<document to reopen>"].
// It unpacks Update.zip over its own folder, deletes the zip, then starts the program with the document.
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
    }
}
