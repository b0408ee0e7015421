using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Azure.Storage.Sas;
using Valnotec.HoReCa.Core.Configuration;
using Xunit;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// The upload through AzCopy with a SAS token, the trace log, and device enrollment, which
    /// cannot succeed here.
    /// </summary>
    [Collection("Core")]
    public class UploadAndEnrollmentTests
    {
        private const string Program = "Valnotec.HoReCa.Console.exe";
        private readonly CoreFixture _core;

        public UploadAndEnrollmentTests(CoreFixture core)
        {
            _core = core;
            _core.Reset();
        }

        /// <summary>AzCopy comes from npm for amd64 only.</summary>
        public sealed class AzCopyFactAttribute : FactAttribute
        {
            public AzCopyFactAttribute()
            {
                if (RuntimeInformation.OSArchitecture != Architecture.X64)
                    Skip = "AzCopy is not available on " + RuntimeInformation.OSArchitecture;
            }
        }

        private static void UseSasToken(ProgramRun run, Azure.Storage.Blobs.BlobContainerClient container, string signature = null)
        {
            var sas = container.GenerateSasUri(BlobContainerSasPermissions.All, DateTimeOffset.UtcNow.AddHours(1)).Query.TrimStart('?');
            if (signature != null)
                sas = sas.Substring(0, sas.IndexOf("sig=", StringComparison.Ordinal)) + "sig=" + signature;
            run.Set("UseAzureSASToken", "true");
            run.Set("AzureSASConnectionString", "BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1/;SharedAccessSignature=" + sas);
        }

        [AzCopyFact]
        public void SasTokenUploadGoesThroughAzCopy()
        {
            using (var run = new ProgramRun())
            {
                var container = ConsoleProgramTests.NewContainer(run);
                UseSasToken(run, container);
                run.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"));

                var output = run.Run(Program, "/b", "-1", "/e", "-1");

                Assert.Contains("su Azure tramite AzCopy con Token SAS eseguito correttamente.", output);
                var archived = Directory.GetFiles(run.ArchiveFolder).Single();
                Assert.Equal(File.ReadAllText(archived),
                    container.GetBlobClient(Path.GetFileName(archived)).DownloadContent().Value.Content.ToString());
            }
        }

        [AzCopyFact]
        public void TraceModeLogsTheRunAndAzCopyFailures()
        {
            using (var run = new ProgramRun())
            {
                var container = ConsoleProgramTests.NewContainer(run);
                UseSasToken(run, container, "bm90IHRoZSBzaWduYXR1cmU%3D");
                run.Set("TraceMode", "true");
                run.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"));

                run.Run(Program, "/b", "-1", "/e", "-1");

                var log = File.ReadAllText(Directory.GetFiles(run.WorkFolder, "Valnotec.HoReCa_*.log").Single());
                Assert.Contains("Richiesta dati al connector", log);
                Assert.Contains("AuthorizationFailure", log);
                Assert.Contains("Errore durante l'upload del file su Azure tramite AzCopy con Token SAS!", log);
                Assert.Empty(container.GetBlobs());
                // The file that was not sent is not archived either.
                Assert.Empty(Directory.GetFiles(run.ArchiveFolder));
            }
        }

        [Fact]
        public void EnrollmentFailureStopsTheConsoleBeforeAnyProcessing()
        {
            using (var run = new ProgramRun())
            {
                run.Set("EnrollmentEnabled", "true");
                run.Set("AzureClientId", "11111111-2222-3333-4444-555555555555");
                run.Set("AzureTenantId", "contoso.onmicrosoft.com");
                run.Set("AzureScope", "api://horeca/.default");
                run.WriteCsv("vendite.csv", Csv.Row("01", Csv.Date(-1), "F1"));

                var output = run.Run(Program, "/b", "-1", "/e", "-1");

                Assert.Matches(@"Device fingerprint hash could not be computed[\s\S]*Device enrollment failed\. Check previous messages for details\.", output);
                Assert.DoesNotContain("started", output);
                Assert.True(File.Exists(Path.Combine(run.DataFolder, "vendite.csv")));
            }
        }

        [Fact]
        public void EnrollmentFailureClosesTheWindowWithAWarning()
        {
            AppSettings.Settings["EnrollmentEnabled"] = "true";
            AppSettings.Settings["AzureClientId"] = "11111111-2222-3333-4444-555555555555";
            AppSettings.Settings["AzureTenantId"] = "contoso.onmicrosoft.com";
            AppSettings.Settings["AzureScope"] = "api://horeca/.default";

            using (var dialogs = new DialogAnswerer { CloseMainForm = true })
            {
                MainFormTests.StartWindowProgram();

                Assert.Equal(new[] { "Il dispositivo non è correttamente registrato.\nL'applicazione verrà chiusa." }, dialogs.Messages);
                Assert.Null(dialogs.MainFormShown);
            }
        }
    }
}
