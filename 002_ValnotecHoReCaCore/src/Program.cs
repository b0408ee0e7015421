/*
 * Holds process-wide paths computed once by the static constructor: the executing assembly's name
 * and folder, and a fixed subfolder of the user's local application data folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Valnotec.HoReCa.Core
{
    internal class Program
    {
        static Program()
        {
            var assembly = Assembly.GetExecutingAssembly();
            ApplicationName = assembly.GetName().Name;
            ApplicationFolder = Path.GetDirectoryName(assembly.Location);
            AppDataFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Symerex");
        }

        public static string ApplicationName { get; }

        public static string ApplicationFolder { get; }

        public static string AppDataFolder { get; }

        public static string WorkFolder
        {
            get
            {
                // The folder is created on every read when absent, so callers can write into it at
                // once.
                var folder = Path.Combine(AppDataFolder, "WorkFolder");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
