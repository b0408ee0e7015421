using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System;

namespace Valnotec.HoReCa.CsvStandard
{
    /// <summary>
    /// Paths and message helpers, computed once in the static constructor.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Nome del programma
        /// </summary>
        public static string ApplicationName { get; }

        /// <summary>
        /// Cartella di installazione dell'applicazione
        /// </summary>
        public static string ApplicationFolder { get; }

        /// <summary>
        /// Titolo dell'applicazione
        /// </summary>
        public static string ApplicationTitle { get; }

        /// <summary>
        /// Cartella dati dell'applicazione
        /// </summary>
        public static string AppDataFolder { get; }

        static Program()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            ApplicationName = assembly.GetName().Name;
            // The folder of this assembly. Schema.ini is instead copied from
            // Application.StartupPath, which belongs to the host process.
            ApplicationFolder = Path.GetDirectoryName(assembly.Location);

            // Falls back to the assembly name when there is no AssemblyTitle.
            ApplicationTitle = (assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false).FirstOrDefault()
                                as AssemblyTitleAttribute)?.Title ?? ApplicationName;

            // A per-user subfolder of local application data. Its Temp subfolder holds the work
            // file and Schema.ini.
            AppDataFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Symerex");
        }

        /// <summary>
        /// Mostra un MessageBox con le impostazioni standard dell'applicazione
        /// </summary>
        /// <param name="message">Messaggio da visualizzare</param>
        /// <param name="icon">Icona da utilizzare</param>
        /// <param name="buttons">Pulsanti da visualizzare</param>
        /// <returns>Pulsante cliccato dall'utente</returns>
        public static DialogResult ShowMessage(string message,
                                               MessageBoxIcon icon,
                                               MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // annullamento cursore
            Cursor cursor = Cursor.Current;
            // The wait cursor is cleared while the dialog is shown and restored afterwards.
            Cursor.Current = Cursors.Default;

            // mostra messaggio
            DialogResult result = MessageBox.Show(message,
                                                  ApplicationTitle,
                                                  buttons,
                                                  icon,
                                                  MessageBoxDefaultButton.Button2);

            // ripristino cursore
            Cursor.Current = cursor;

            return result;
        }

        /// <summary>
        /// Mostra un MessageBox di informazione
        /// </summary>
        /// <param name="message">Messaggio da visualizzare</param>
        public static void ShowInformation(string message)
        {
            ShowMessage(message, MessageBoxIcon.Information, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Mostra un MessageBox di avviso
        /// </summary>
        /// <param name="message">Messaggio da visualizzare</param>
        public static void ShowWarning(string message)
        {
            ShowMessage(message, MessageBoxIcon.Warning, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Mostra un MessageBox di messaggio con domanda
        /// </summary>
        /// <param name="message">Messaggio da visualizzare</param>
        public static DialogResult ShowQuestion(string message)
        {
            // Button2 is the default in ShowMessage, so Enter picks Cancel here.
            return ShowMessage(message, MessageBoxIcon.Question, MessageBoxButtons.OKCancel);
        }
    }
}
