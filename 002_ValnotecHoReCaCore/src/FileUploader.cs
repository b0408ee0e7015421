/*
 * Uploads one local file to an Azure blob container under its bare file name, with the route
 * chosen from settings on each call. The routes are: AzCopy with a container SAS read from the SAS
 * connection string; AzCopy with a one-hour blob SAS signed from the account key; or a direct
 * BlockBlobClient upload. Every failure path logs and then throws, so the routes return only on
 * success. Trace mode adds byte-progress logging to the direct upload and captures AzCopy's
 * output.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Azure.Core;
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Azure.Storage.Blobs.Specialized;
using Azure.Storage.Sas;
using Valnotec.HoReCa.Core.Configuration;


namespace Valnotec.HoReCa.Core
{
    internal static class FileUploader
    {
        /// <summary>
        /// A failed upload throws, so the result is false. The SAS flag takes precedence over the
        /// AzCopy flag, and BlockBlobClient is the fallback.
        /// </summary>
        internal static bool Upload(string filePath)
        {
            // Only the file name is kept, so files with the same name from different folders
            // target the same blob; the AzCopy routes pass --overwrite=true.
            var fileName = Path.GetFileName(filePath);
            var connectionString = AppSettings.AzureConnectionString;
            var containerName = AppSettings.AzureBlobContainer;
            // This SAS connection string is what UploadWithSASToken receives in its
            // connectionString parameter.
            var containerSASToken = AppSettings.AzureSASConnectionString;

            Logger.Info(4, "Inizio upload su Azure (\"" + fileName + "\")");

            //Utilizzo metodo blob client con container SAS
            if (AppSettings.UseAzureSASToken)
            {
                Logger.Info(4, "File inviato su Azure con token SAS (\"" + fileName + "\")");
                return UploadWithSASToken(filePath, containerSASToken, containerName);
            }

            //Utilizzo metodo con AzCopy
            if (AppSettings.UseAzCopy)
            {
                Logger.Info(4, "File inviato su Azure (\"" + fileName + "\")");
                return UploadWithAzCopy(filePath, connectionString, containerName);
            }

            //Utilizzo metodo BlockBlobClient
            Logger.Info(4, "File BLOB inviato su Azure (\"" + fileName + "\")");
            return UploadWithBlockBlobClient(filePath, connectionString, containerName);
        }

        private static bool UploadWithBlockBlobClient(string filePath, string connectionString,
            string containerName)
        {
            var errorOccurred = false;

            var fileName = Path.GetFileName(filePath);
            
            // The service version is pinned and retries are off, so a transient error fails on the
            // first attempt and reaches the caller as an exception.
            var clientOptions = new BlobClientOptions(BlobClientOptions.ServiceVersion.V2019_12_12);
            clientOptions.Retry.MaxRetries = 0;
            var blobClient = new BlockBlobClient(connectionString, containerName, fileName, clientOptions);
            Logger.Info(4, $"upload blob: \"{blobClient.Uri}\"");

            using (FileStream fs = File.OpenRead(filePath))
            {
                try
                {
                    // MaximumConcurrency 1 sends the blob's parts one at a time.
                    var options = new BlobUploadOptions
                    {
                        TransferOptions = new StorageTransferOptions
                        {
                            MaximumConcurrency = 1
                        }
                    };
                    if (AppSettings.TraceMode)
                        options.ProgressHandler = new UploadProgressLogger();
                    blobClient.Upload(fs, options, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    errorOccurred = true;
                    Logger.Warn("Errore upload blob Azure: " + ex.Message);
                    // The original exception is kept as the inner exception. The errorOccurred
                    // flag set above is never returned, because this path leaves by throwing.
                    throw new Exception("Errore upload blob Azure: " + ex.Message, ex);
                }

                fs.Close();
            }

            // Reached only when Upload returned without throwing, so this is false.
            return errorOccurred;
        }

        private static bool UploadWithAzCopy(string filePath, string connectionString, string containerName)
        {
            bool errorOccurred = false;
            try
            {
                var fileName = Path.GetFileName(filePath);
                
                // AzCopy is expected in the AzCopy subfolder of Program.ApplicationFolder; if it
                // is missing, this throws before any SAS is built.
                string filePathAzCopy = Path.Combine(Program.ApplicationFolder, @"AzCopy\azcopy.exe");
                if (!File.Exists(filePathAzCopy))
                {
                    errorOccurred = true;
                    throw new Exception("Impossibile trovare il file \"" + filePathAzCopy + "\"!");
                }

                // Resource "b" scopes the SAS to this single blob, valid from now for one hour,
                // with every blob permission.
                var sasBuilder = new BlobSasBuilder()
                {
                    BlobContainerName = containerName,
                    BlobName = fileName,
                    Resource = "b",
                    StartsOn = DateTimeOffset.UtcNow,
                    ExpiresOn = DateTimeOffset.UtcNow.AddHours(1)
                };
                sasBuilder.SetPermissions(BlobSasPermissions.All);

                // The connection string is parsed as key=value pairs; the indexers below throw if
                // AccountName or AccountKey is absent.
                var connectionStringBuilder = new DbConnectionStringBuilder();
                connectionStringBuilder.ConnectionString = connectionString;
                var accountName = connectionStringBuilder["AccountName"].ToString();
                var accountKey = connectionStringBuilder["AccountKey"].ToString();

                var credential = new StorageSharedKeyCredential(accountName, accountKey);
                var sasQueryParams = sasBuilder.ToSasQueryParameters(credential).ToString();
                // The destination is the account's blob host, then the container, then the file
                // name, followed by the SAS query string.
                var argumentsString = 
                    "copy \"" + filePath +
                    "\" \"https://" + accountName + ".blob.core.windows.net/" + containerName + "/" + fileName + "?" + sasQueryParams + 
                    "\" --overwrite=true --from-to=LocalBlob --blob-type=BlockBlob --log-level=ERROR";

                // Output is redirected only in trace mode. It is read to the end before
                // WaitForExit, so a full output buffer cannot block the child process.
                bool redirectOutput = AppSettings.TraceMode;
                ProcessStartInfo startInfo = new ProcessStartInfo(filePathAzCopy, argumentsString)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = redirectOutput
                };
                string output;
                int exitCode;
                using (Process process = Process.Start(startInfo))
                {
                    output = redirectOutput ? process.StandardOutput.ReadToEnd() : null;
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
                if (exitCode != 0)
                {
                    errorOccurred = true;
                    // AzCopy's output is at hand only in trace mode.
                    if (redirectOutput)
                    {
                        Logger.Warn(output);
                    }
                    throw new Exception(
                        "Errore durante l'upload del file su Azure tramite AzCopy!\nVerificare il file di log.");
                }
                else
                {
                    Logger.Info("Upload del file " + fileName +
                                " su Azure tramite AzCopy eseguito correttamente.");
                }
            }
            catch (Exception ex)
            {
                // Both the missing-executable exception and the exit-code exception land here; the
                // message is logged again and rethrown with its stack intact.
                errorOccurred = true;
                Logger.Warn(ex.Message);
                // Rethrown as in the block blob method, so the caller neither archives the file
                // nor reports success.
                throw;
            }

            // Reached only when AzCopy exited with code 0.
            return errorOccurred;
        }


        private static bool UploadWithSASToken(string filePath,
            string connectionString, string containerName)
        {
            bool errorOccurred = false;

            try
            {
                var fileName = Path.GetFileName(filePath);
                
                string pathAzCopy = Path.Combine(Program.ApplicationFolder, @"AzCopy\azcopy.exe");
                if (!File.Exists(pathAzCopy))
                {
                    errorOccurred = true;
                    throw new Exception("Impossibile trovare il file \"" + pathAzCopy + "\"!");
                }

                var connectionStringBuilder = new DbConnectionStringBuilder();
                connectionStringBuilder.ConnectionString = connectionString;
                // Expects BlobEndpoint and SharedAccessSignature keys. The endpoint is joined
                // directly to the container name, so it must end with "/" for the URL to be well
                // formed.
                var blobEndPoint = connectionStringBuilder["BlobEndpoint"].ToString();
                // This SAS is taken as given, so its expiry, scope and permissions depend entirely
                // on the setting.
                var containerSASToken = connectionStringBuilder["SharedAccessSignature"].ToString();
                var argumentsString =
                    "copy \"" + filePath +
                    "\" \"" + blobEndPoint + containerName + "/" + fileName + "?" + containerSASToken +
                    "\" --overwrite=true --from-to=LocalBlob --blob-type=BlockBlob --log-level=ERROR";

                bool redirectOutput = AppSettings.TraceMode;
                ProcessStartInfo startInfo = new ProcessStartInfo(pathAzCopy, argumentsString)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = redirectOutput
                };
                string output;
                int exitCode;
                using (Process process = Process.Start(startInfo))
                {
                    output = redirectOutput ? process.StandardOutput.ReadToEnd() : null;
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
                if (exitCode != 0)
                {
                    errorOccurred = true;
                    if (redirectOutput)
                    {
                        Logger.Warn(output);
                    }
                    throw new Exception(
                        "Errore durante l'upload del file su Azure tramite AzCopy con Token SAS!\nVerificare il file di log.");
                }
                else
                {
                    Logger.Info("Upload del file " + fileName +
                                " su Azure tramite AzCopy con Token SAS eseguito correttamente.");
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
                errorOccurred = true;
                throw;
            }

            return errorOccurred;
        }

        /// <summary>
        /// Receives the cumulative bytes sent. Format 0,000 groups thousands and pads to four
        /// digits: 1234567 gives "1,234,567" and 5 gives "0,005" under a culture whose group
        /// separator is a comma.
        /// </summary>
        private class UploadProgressLogger : IProgress<long>
        {
            public void Report(long value)
            {
                Logger.Info(5, $"...{value:0,000} byte...");
            }
        }
    }
}
