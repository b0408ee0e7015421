/*
 * Writes level-tagged, timestamped lines to a replaceable TextWriter, which is Console.Out until
 * SetOutput is called, and mirrors each message to Trace. In trace mode the static constructor
 * swaps the default trace listener for an auto-flushed log file in Program.WorkFolder, named with
 * the start time. Warn writes under the level "Error".
 */
using System;
using System.Diagnostics;
using System.IO;
using Valnotec.HoReCa.Core.Configuration;


namespace Valnotec.HoReCa.Core
{
    public static class Logger
    {
        /// <summary>
        /// volatile makes a writer set on one thread visible to others; writes themselves are not
        /// locked.
        /// </summary>
        private static volatile TextWriter _out;

        static Logger()
        {
            if (!AppSettings.TraceMode) return;
            Trace.Listeners.Remove("Default");
            var tracePath = Path.Combine(Program.WorkFolder, $@"Valnotec.HoReCa_{DateTime.Now:yyyyMMddHHmmss}.log");
            Trace.Listeners.Add(new TextWriterTraceListener(tracePath));
            Trace.AutoFlush = true;
        }

        public static void SetOutput(TextWriter output)
        {
            _out = output;
        }

        private static void EnsureOutput()
        {
            if (_out != null) return;
            _out = Console.Out;
        }

        private static void InternalWrite(string level, string message)
        {
            EnsureOutput();
            // A line looks like "Info: <time>, tab, message"; Trace receives only the message.
            _out.Write(level + ": " + DateTime.Now + "\t");
            _out.WriteLine(message);
            Trace.WriteLine(message);
        }

        public static void Info(int indent, string message)
        {
            Info(Indent(indent) + message);
        }

        public static void Info(string message)
        {
            InternalWrite("Info", message);
        }

        public static void Warn(string message)
        {
            InternalWrite("Error", message);
        }

        public static void Warn(Exception ex)
        {
            Warn(ex.ToString());
        }

        private static string Indent(int count)
        {
            // Indent(4) yields four spaces, which Info prefixes to the message.
            return string.Empty.PadLeft(count);
        }

        public static void Close()
        {
            // This closes whatever writer is current, including Console.Out if it was chosen by
            // default; if nothing was ever written or set, it does nothing.
            _out?.Close();
        }
    }
}
