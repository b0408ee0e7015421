/*
 * Starts the Windows Forms application. The static constructor reads the executing assembly's
 * name, folder and title once. Main loads configuration first, then, if enrollment is enabled,
 * checks the mTLS certificate or starts enrollment. A failed check shows a warning and exits
 * before any form opens; a successful one switches the orchestrator to the secure uploader. The
 * message helpers all route through ShowMessage, which uses the assembly title as the caption.
 */
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Services;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Valnotec.HoReCa.Win {
    static class Program {
        public static string ApplicationName { get; }
        public static string ApplicationFolder { get; }
        public static string ApplicationTitle { get; }
        static Program() {
            var assembly = Assembly.GetExecutingAssembly();
            ApplicationName = assembly.GetName().Name;
            ApplicationFolder = System.IO.Path.GetDirectoryName(assembly.Location);
            // The caption falls back to the assembly name when no AssemblyTitleAttribute is
            // present.
            ApplicationTitle = (assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false).FirstOrDefault() as AssemblyTitleAttribute)?.Title ?? ApplicationName;
        }
        [STAThread]
        private static void Main() {
            // 1) Caricamento configurazione
            ConfigBootstrapper.Initialize();

            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes the enrollment warning
            // and MainForm.
            Application.SetCompatibleTextRenderingDefault(false);

            // 2) Verifica/attiva mTLS (sincrono o avvio enrollment)
            if (AppSettings.EnrollmentEnabled) {
                var enrollmentResult = EnrollmentService.Instance.CheckMtlsCertOrStartEnrollment(ConfigBootstrapper.WinCallerVersion);
                // Returning here ends Main, so MainForm never runs and the uploader is left
                // unchanged.
                if (!enrollmentResult.Success) {
                    ShowWarning("Il dispositivo non è correttamente registrato.\nL'applicazione verrà chiusa.");
                    return;
                }
                // use mTLS
                Orchestrator.SetFileUploader(SecureFileUploader.Instance);
            }

            // This blocks until MainForm closes.
            Application.Run(new MainForm());
        }
        public static DialogResult ShowMessage(string message, MessageBoxIcon icon, MessageBoxButtons buttons = MessageBoxButtons.OK) {
            // The current cursor is swapped for the default while the modal box is open, then
            // restored once it closes.
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.Default;
            // The second button is the default, so in ShowQuestion's OK/Cancel box, Enter picks
            // Cancel.
            var result = MessageBox.Show(message,
                                         ApplicationTitle,
                                         buttons,
                                         icon,
                                         MessageBoxDefaultButton.Button2);
            Cursor.Current = cursor;
            return result;
        }
        public static void ShowInformation(string message) {
            ShowMessage(message, MessageBoxIcon.Information, MessageBoxButtons.OK);
        }
        public static void ShowWarning(string message) {
            ShowMessage(message, MessageBoxIcon.Warning, MessageBoxButtons.OK);
        }
        public static DialogResult ShowQuestion(string message) {
            return ShowMessage(message, MessageBoxIcon.Question, MessageBoxButtons.OKCancel);
        }
    }
}
