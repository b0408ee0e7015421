/*
 * Loads configuration, sends log output to the console and, when enrollment is enabled, checks the
 * device certificate or runs enrollment, then swaps in the secure uploader. It then parses an
 * optional month range and starts the orchestrator with that range or with its default.
 * Configuration is initialized first because the logged version and the enrollment flag come from
 * it.
 */
using System;
using System.IO;
using System.Reflection;
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Services;

namespace Valnotec.HoReCa.Console
{
    internal class Program
    {
        public static string ApplicationName => Assembly.GetExecutingAssembly().GetName().Name;
        public static string ExecutableName => Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location); // senza estensione

        private static void Main(string[] args)
        {
            // prime cose da fare
            ConfigBootstrapper.Initialize();
            Logger.SetOutput(System.Console.Out);
            Logger.Info($"Versione: {ConfigBootstrapper.CliCallerVersion}");

            if (AppSettings.EnrollmentEnabled)
            {
                var enrollResult = EnrollmentService.Instance.CheckMtlsCertOrStartEnrollment(
                    ConfigBootstrapper.CliCallerVersion);
                // A failed enrollment ends the program before the arguments are parsed, so no
                // orchestration runs when enrollment is enabled but fails.
                if (!enrollResult.Success)
                {
                    Logger.Warn("Device enrollment failed. Check previous messages for details.");
                    return;
                }
                // Use secure uploader
                Orchestrator.SetFileUploader(SecureFileUploader.Instance);
            }

            if (!ValidateArgs(args, out var monthOffsetBegin, out var monthOffsetEnd))
                return;

            Logger.Info($"{ApplicationName} started");

            try
            {
                // The range is used only when both offsets were parsed. Any supplied argument set
                // that lacks one of them has already stopped the program in ValidateArgs, so the
                // else branch runs only when no arguments were given.
                if (monthOffsetBegin.HasValue && monthOffsetEnd.HasValue)
                    Orchestrator.Start(monthOffsetBegin.Value, monthOffsetEnd.Value, ConfigBootstrapper.CliCallerVersion);
                else
                    Orchestrator.Start(ConfigBootstrapper.CliCallerVersion);
            }
            catch (Exception ex)
            {
                // Orchestration errors are logged rather than rethrown, so the closing message is
                // still written.
                Logger.Warn(ex);
            }

            Logger.Info($"{ApplicationName} closed");
        }

        private static bool ValidateArgs(string[] args, out int? monthOffsetBegin, out int? monthOffsetEnd)
        {
            monthOffsetBegin = null;
            monthOffsetEnd = null;
            // An empty or null argument list is valid and leaves both offsets null, which selects
            // the default run.
            if (args == null || args.Length == 0)
                return true;

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];

                if (string.Equals(arg, @"-MonthOffsetBegin", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(arg, @"/b", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A switch with no integer after it is ignored, and a repeated switch
                    // overwrites the earlier value. For example, "/b -3 /e -1" gives begin -3 and
                    // end -1, and the value tokens match no switch.
                    if (args.Length > i + 1 && int.TryParse(args[i + 1], out int begin))
                        monthOffsetBegin = begin;
                }

                if (string.Equals(arg, @"-MonthOffsetEnd", StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(arg, @"/e", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (args.Length > i + 1 && int.TryParse(args[i + 1], out int end))
                        monthOffsetEnd = end;
                }
            }

            // When arguments were supplied but either offset is missing, usage is printed and
            // false makes Main return.
            if (!monthOffsetBegin.HasValue || !monthOffsetEnd.HasValue)
            {
                Logger.Warn(
                    $"Parametri riga di comando non validi!\n" +
                    $"Utilizzo: {ExecutableName}\n" +
                    @"	[/b month offset begin]" + "\n" +
                    @"	[/e month offset end]" + "\n" +
                    $"Esempio: {ExecutableName} /b -3 /e -1\n" +
                    @"Identifica un intervallo dai 3 mesi precedenti al mese precedente la data corrente.");
                return false;
            }

            return true;
        }
    }
}
