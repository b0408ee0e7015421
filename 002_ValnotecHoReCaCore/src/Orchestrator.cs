/*
 * Runs one export cycle for sales data. Start reads rows for a month interval from a data source
 * connector and copies them into the LocalCopy table of a local store, masking configured fields
 * and skipping excluded articles. It then runs period checks, writes a text file, uploads it and
 * archives it, and afterwards runs field checks whose findings go into an ErrorCheck table reached
 * over OleDb. Start returns null on success or a user-facing message on any other outcome. A hash
 * of the run's timestamp tags every ErrorCheck row written in one run. The other public methods
 * read the local store or ErrorCheck back for display or Excel export.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Data;
using Valnotec.HoReCa.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Valnotec.HoReCa.Core
{
    public static class Orchestrator
    {
        /// <summary>
        /// Process-wide default uploader that Start uses whenever no custom uploader is passed. It
        /// is shared by every caller until SetFileUploader replaces it.
        /// </summary>
        static IFileUploader _fileUploader = new DefaultFileUploader();

        /// <summary>
        /// Replaces the default uploader for all later Start calls. A null argument is rejected, so
        /// the field never becomes null through this path.
        /// </summary>
        public static void SetFileUploader(IFileUploader uploader)
        {
            _fileUploader = uploader ?? throw new ArgumentNullException(nameof(uploader));
        }

        /// <summary>
        /// Runs a full cycle with the month offsets from configuration, with upload enabled and the
        /// default uploader. The message returned by the other overload is discarded.
        /// </summary>
        public static void Start(string callerVersion)
        {
            Start(AppSettings.MonthOffsetBegin, AppSettings.MonthOffsetEnd, callerVersion, false, null);
        }

        /// <summary>
        /// Offsets count months relative to now. With begin -3 and end -1, the interval runs from
        /// the start of the month three months back to the end of the previous month, as
        /// BeginOfMonth and EndOfMonth compute them. Returns null on success, otherwise a message
        /// describing why the cycle stopped. When importOnly is true, the data is loaded and
        /// period-checked, but no text file, upload, archive or field checks happen.
        /// </summary>
        public static string Start(int monthOffsetBegin, int monthOffsetEnd, string callerVersion, bool importOnly = false, IFileUploader customUploader = null)
        {
            Logger.Info(Program.ApplicationName + " started");
            // Declared outside the try so the finally block can close it on every exit path,
            // including the early returns.
            IDataSourceConnector dataSourceConnector = null;

            try
            {
                dataSourceConnector = DataSourceConnectorFactory.CreateDataSourceConnector();

                DateTime currentDateTime = DateTime.Now;

                DateTime? inizioMeseIntervallo = currentDateTime.AddMonths(monthOffsetBegin).BeginOfMonth();
                DateTime? fineMeseIntervallo = currentDateTime.AddMonths(monthOffsetEnd).EndOfMonth();

                // Taken once per run and passed to both CheckInterval and CheckFields. Because
                // both hash the same string, all ErrorCheck rows of one run share one hash, and
                // the queries that read them back filter on it.
                string timestamp = DateTime.Now.ToString();
                
                // Both values are always set at this point, so this is a plain date comparison
                // that rejects a begin offset landing after the end offset.
                if (inizioMeseIntervallo > fineMeseIntervallo)
                {
                    return "Controllare le date dell'intervallo!";
                }
                // This debug override runs after the interval check, so it cannot be rejected. It
                // widens the range to every date from year 1900 up to now.
                if (AppSettings.GetOptionalSetting("DebugMonthOffsetMode") == "ALL")
                {
                    inizioMeseIntervallo = new DateTime(1900, 1, 1);
                    fineMeseIntervallo = DateTime.Now;
                }

                Logger.Info(2, "Richiesta dati al connector");

                if (dataSourceConnector != null)
                {
                    // The reader and everything built on it are released when this block ends,
                    // including on the early returns inside it.
                    using (var reader = dataSourceConnector.ExecuteReader(inizioMeseIntervallo, fineMeseIntervallo))
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                string codiceWHS = AppSettings.CodiceWHS;

                                // The file name holds the WHS code and a 14-digit local timestamp.
                                // For code ABC it becomes WHS_ABC_1_ followed by yyyyMMddHHmmss
                                // and .txt, placed in the work folder.
                                string filePath = Path.Combine(
                                    Program.WorkFolder,
                                    string.Format("WHS_{0}_1_{1:yyyyMMddHHmmss}.txt", codiceWHS, DateTime.Now)
                                );
                                
                                using (var localStore = LocalStoreFactory.GetLocalStore())
                                {
                                    // The order of these calls matters. The rows are copied first,
                                    // and the connector reader is closed once it is fully
                                    // consumed. Excluded articles are then purged from the stored
                                    // copy, and only after that is the period checked, against the
                                    // cleaned data.
                                    SaveToLocalStore(reader, localStore);
                                    reader.Close();
                                    RemoveUnwantedArticles(localStore);
                                    // A true result means CheckInterval found dates outside the
                                    // selected months, found selected months with no invoices, or
                                    // had no interval at all. The run stops before any text file
                                    // is written, even in importOnly mode.
                                    if (CheckInterval(inizioMeseIntervallo, fineMeseIntervallo, timestamp))
                                    {
                                        return "Il file non è stato spedito. Verificare che ci sia congruenza fra il periodo (mesi) contenuti nel file e l'intervallo selezionato sullo schedulatore.";
                                    }
                                    if (!importOnly)
                                    {
                                        // The file is built from the local store while it is still
                                        // open. This explains why creation sits inside the using
                                        // block and the upload sits outside it.
                                        CreateTextFile(localStore, inizioMeseIntervallo.Value, fineMeseIntervallo.Value, filePath);
                                    }
                                }

                                if (!importOnly)
                                {
                                    // A per-call uploader takes precedence over the process-wide
                                    // default.
                                    IFileUploader fileUploader = customUploader ?? _fileUploader;

                                    Logger.Info(4, "File caricato (\"" + Path.GetFileName(filePath) + "\")");
                                    try
                                    {
                                        // If the upload throws, the freshly written file is
                                        // deleted and the exception message becomes the return
                                        // value. Field checks are skipped in that case.
                                        fileUploader.Upload(filePath, callerVersion);
                                    }
                                    catch (Exception uploadEx)
                                    {
                                        // Remove the text file
                                        File.Delete(filePath);
                                        return uploadEx.Message;
                                    }
                                    // After a successful upload, the file is moved into the sent
                                    // archive. If no archive folder is configured, or the file is
                                    // already gone, the local copy is deleted instead.
                                    if (!MoveToFileSentArchive(filePath))
                                    {
                                        // Remove the text file
                                        File.Delete(filePath);

                                    }
                                }


                            }
                            else
                            {
                                // A reader with no rows means the interval yielded nothing to
                                // send, so no file is produced.
                                return "Il file non è stato spedito. Verificare la struttura del tracciato ed inviare nuovamente il file.";
                            }
                        }
                        else
                        {                          
                            // The connector returned no reader at all for the interval.
                            return "Manca il file dei dati da estrarre!";
                        }
                    }
                    //Controllo eventuali errori provenienti dall Valnotec ErrorChecker

                    if (!importOnly && CheckFields(timestamp))
                    {
                        return "Il file è stato spedito ma risultano alcune modifiche da apportare. Vedere le informazioni del riepilogo errori.";
                    }
                }
                else
                {
                    // The factory gave no connector, so nothing was read.
                    return "Problema del connettore.";
                }
            }
            finally
            {
                // The connector is closed here on every exit, whether Start returns normally,
                // returns early or throws.
                if (dataSourceConnector != null)
                {
                    dataSourceConnector.Close();
                }
                Logger.Info(Program.ApplicationName + " closed");
            }
            // Null tells the caller the cycle completed with no message to show.
            return null;
        }

        /// <summary>
        /// Inserts 94_A and 94_B findings into ErrorCheck, then reports whether any 94_* row exists
        /// under this run's hash. Only month and year of the two dates are used. If either date is
        /// missing, it returns true without running any check. Any exception is logged and yields
        /// false, which lets Start continue.
        /// </summary>
        private static bool CheckInterval(DateTime? inizioMeseIntervallo, DateTime? fineMeseIntervallo, string timestamp)
        {
            string localStorePath = AppSettings.LocalStorePathString;
            string localStoreConnectionString = AppSettings.LocalStoreConnectionString;
            string localChecksConnectionString = AppSettings.LocalChecksConnectionString;

            // Kept as the result on the normal path. It becomes true only when a 94_* row is found
            // for this run's hash.
            bool rowPresent = false;

            try
            {
                using (var localChecksConnection = new OleDbConnection(localChecksConnectionString))
                {
                    localChecksConnection.Open();

                    string generatedHash = string.Empty;
                    // The hash is the lowercase hex SHA-256 of the timestamp string. It tags every
                    // row inserted here so the later existence query sees only this run.
                    using (SHA256 shaHash = SHA256.Create())
                    {
                        generatedHash = GetHash(shaHash, timestamp);
                    }

                    if (inizioMeseIntervallo.HasValue && fineMeseIntervallo.HasValue)
                    {
                        int inizioMese = inizioMeseIntervallo.Value.Month;
                        int inizioAnno = inizioMeseIntervallo.Value.Year;
                        int fineMese = fineMeseIntervallo.Value.Month;
                        int fineAnno = fineMeseIntervallo.Value.Year;

                        // The literals use month-day-year order for the # date syntax of the
                        // Access SQL below. For begin month 3 and end month 5 of a 30-day-plus
                        // year, the bounds are 03-01-yyyy and 05-31-yyyy. DaysInMonth makes
                        // February and leap years come out right.
                        string dataMinIntervallo = inizioMese.ToString("D2") + "-01-" + inizioAnno.ToString();
                        int ultimoGiornoDelMeseFineIntervallo = DateTime.DaysInMonth(fineAnno, fineMese);
                        string dataMaxIntervallo = fineMese.ToString("D2") + "-" + ultimoGiornoDelMeseFineIntervallo.ToString("D2") + "-" + fineAnno.ToString();
                       
                        //CONTROLLO FATTURA FUORI DAL PERIODO DI RIFERIMENTO
                        var notInRangeSaleDate = new StringBuilder();
                        // 94_A adds one row per distinct invoice line whose DataFattura, converted
                        // with CDate, falls before the first day of the begin month or after the
                        // last day of the end month. LocalCopy is read from the local store file
                        // through the IN clause.
                        notInRangeSaleDate.Append(
                            "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                            "SELECT DISTINCT '94_A' AS IdCheck, 'I mesi indicati nello schedulatore non coincidono con i mesi presenti nel file.' AS CheckDescription, Format('" + timestamp + "', 'DD/MM/YYYY HH:NN:SS') AS [Data], 'Data Fattura non compresa nel periodo specificato nell''header: ' & 'CodiceFattura: ' & [CodiceFattura] & ' Riga n°:' & [RigheFattura] & ' DataFattura: ' & [DataFattura] AS CheckDetails, \n" +
                            "'" + generatedHash + "' AS Hash \n" +
                            "FROM LocalCopy IN '" + localStorePath + "'\n" +
                            "WHERE CDate([DataFattura]) < #" + dataMinIntervallo + "# OR CDate([DataFattura]) > #" + dataMaxIntervallo + "# \n "
                        );

                        ExecuteQuery(notInRangeSaleDate.ToString(), localChecksConnection);


                        //CONTROLLO FATTURE MANCANTI PER MESE
                        List<string> listaMesiAnni = getListaMesiAnni(inizioMese, inizioAnno, fineMese, fineAnno);
                        // getListaMesiAnni returns null when the end year precedes the begin year,
                        // and that case skips the missing-month check entirely.
                        if (listaMesiAnni != null && listaMesiAnni.Count > 0)
                        {
                            try
                            {
                                // AnnoMeseSelezionati is created in the local store database
                                // rather than the checks database, because the 94_B query joins it
                                // with LocalCopy through the same file path. Any failure while
                                // creating or filling it is only logged, and 94_B still runs.
                                using (var localSelectedPeriodConnection = new OleDbConnection(localStoreConnectionString))
                                {
                                    localSelectedPeriodConnection.Open();

                                    //Creazione di una tabella contenente i mesi e gli anni del periodo selezionato 
                                    ExecuteQuery("CREATE TABLE AnnoMeseSelezionati (AnnoMese TEXT(6))", localSelectedPeriodConnection);

                                    foreach (string annoMese in listaMesiAnni)
                                    {
                                        // Each value is a six-digit yyyymm number such as 202403,
                                        // written into the TEXT(6) column.
                                        ExecuteQuery("INSERT INTO AnnoMeseSelezionati (AnnoMese) VALUES  (" + annoMese + ") \n", localSelectedPeriodConnection);
                                    }
                                    localSelectedPeriodConnection.Close();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Warn("Error: " + ex.Message);
                            }

                            var missingMonthInSaleDate = new StringBuilder();
                            // 94_B left-joins each selected yyyymm to LocalCopy rows whose
                            // DataFattura formats to the same yyyymm. Months with no matching
                            // invoice keep a null DataFattura and become one finding each. For
                            // example, selecting 03, 04 and 05 when only March and May have
                            // invoices reports 04.
                            missingMonthInSaleDate.Append(
                                "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                                "SELECT DISTINCT '94_B' AS IdCheck, 'I mesi indicati nello schedulatore non coincidono con i mesi presenti nel file.' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Periodi mancanti nel file: ' &AnnoMese AS CheckDetails, '" + generatedHash + "' AS Hash \n" +
                                "FROM( \n" +
                                    "SELECT * FROM \n" +
                                        "AnnoMeseSelezionati IN '" + localStorePath + "'\n" +
                                ")T1 \n" +
                                    "LEFT JOIN ( \n" +
                                        "SELECT * \n" +
                                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                                    ")T2  ON T1.AnnoMese = Format(T2.DataFattura,'yyyymm') \n" +
                                    "WHERE T2.DataFattura IS NULL;"
                            );


                            ExecuteQuery(missingMonthInSaleDate.ToString(), localChecksConnection);

                        }


                    }
                    else
                    {
                        // With no complete interval there is nothing to compare, so the run is
                        // treated as failing the period check.
                        return rowPresent = true;
                    }

                    //INIZIO CHECK PER LIVELLO SEVERITY PER IL RIPORTO DELL'ERRORE 
                    var existsCheck = new StringBuilder();
                    // The filter matches only the period checks of this run, so findings left by
                    // earlier runs do not count.
                    existsCheck.Append(
                        "SELECT IdCheck, CheckDescription,Data, CheckDetails \n" +
                        "FROM ErrorCheck \n" +
                        "WHERE IdCheck LIKE '94_%' \n" +
                        "AND Hash = '" + generatedHash + "' \n"
                    );

                    using (var localChecksQuery = new OleDbCommand(existsCheck.ToString(), localChecksConnection))
                    {
                        // Returning from inside the using blocks still disposes the command and
                        // the connection.
                        if (localChecksQuery.ExecuteReader().HasRows) { return rowPresent = true; }
                    }


                    localChecksConnection.Close();
                }
            }
            catch(Exception ex)
            {
                Logger.Warn("Error: " + ex.Message);
            }

            // False here means either no period findings or an exception that was logged above.
            return rowPresent;
        }
        /// <summary>
        /// Each byte is written as two lowercase hex digits. A SHA-256 digest therefore becomes a
        /// 64-character string, which is the form stored in the Hash column.
        /// </summary>
        static string GetHash(HashAlgorithm hashAlgorithm, string input)
        {
            // Convert the input string to a byte array and compute the hash.
            byte[] data = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            var sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Recomputes the hash of the input and compares the hex strings ordinally while ignoring
        /// case. Uppercase and lowercase hex of the same digest are therefore equal.
        /// </summary>
        static bool VerifyHash(HashAlgorithm hashAlgorithm, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetHash(hashAlgorithm, input);

            // Create a StringComparer an compare the hashes.
            return StringComparer.OrdinalIgnoreCase.Compare(hashOfInput, hash) == 0;
        }

        /// <summary>
        /// Runs each field check as an INSERT ... SELECT DISTINCT into ErrorCheck, tagging the rows
        /// with the check id, the formatted run timestamp and this run's hash. It then returns true
        /// if any row carries that hash. Because Start has already returned whenever 94_* rows
        /// exist, the rows found here come from these field checks. Any exception stops the
        /// remaining checks, is logged, and yields false.
        /// </summary>
        private static bool CheckFields(string timestamp)
        {
            bool rowPresent = false;

            string localStorePath = AppSettings.LocalStorePathString;
            string localChecksConnectionString = AppSettings.LocalChecksConnectionString;
            string generatedHash = string.Empty;

            using (SHA256 shaHash = SHA256.Create())
            {
                generatedHash = GetHash(shaHash, timestamp);
            }

            try
            {
                using (var localChecksConnection = new OleDbConnection(localChecksConnectionString))
                {
                    localChecksConnection.Open();

                    //IDCheck 14
                    var checkTipoVendita = new StringBuilder();
                    // Check 14 flags lines whose TipoVendita is blank, null or anything other than
                    // the two accepted codes 01 and 02.
                    checkTipoVendita.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription, Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '14' AS IdCheck, 'Il campo TipoVendita deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura AS CheckDetails,  \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE ((TipoVendita IN ('', ' ') OR TipoVendita IS NULL) OR (TipoVendita NOT IN ('01', '02')));"
                    );
                    ExecuteQuery(checkTipoVendita.ToString(), localChecksConnection);

                    //IDCheck 16
                    var checkQuantitaVenditaTU = new StringBuilder();
                    // Check 16 flags lines with a missing or non-positive QuantitaVenditaTU, so
                    // zero counts as an error.
                    checkQuantitaVenditaTU.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '16' AS IdCheck, 'Il campo QuantitaVenditaTU deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE QuantitaVenditaTU IS NULL OR QuantitaVenditaTU <= 0;"
                    );
                    ExecuteQuery(checkQuantitaVenditaTU.ToString(), localChecksConnection);

                    //IDCheck 20
                    var codicePDV = new StringBuilder();
                    codicePDV.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '20' AS IdCheck, 'Il campo CodicePdV deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (CodicePdV IN ('', ' ') OR CodicePdV IS NULL);"
                    );
                    ExecuteQuery(codicePDV.ToString(), localChecksConnection);

                    //IDCheck 21
                    var checkPaese = new StringBuilder();
                    // Checks 21 and 22 report the store code rather than the invoice line.
                    // DISTINCT then collapses them to one row per store with the problem.
                    checkPaese.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '21' AS IdCheck, 'Il campo Paese deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'CodicePDV: '&CodicePDV AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (Paese IN ('', ' ') OR Paese IS NULL)"
                    );
                    ExecuteQuery(checkPaese.ToString(), localChecksConnection);

                    //IDCheck 22
                    var checkProvincia = new StringBuilder();
                    // Provincia is required only for Italian stores. This means Paese values IT,
                    // ITA or ITALIA, or a null Paese.
                    checkProvincia.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '22' AS IdCheck, 'Il campo Provincia deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'CodicePDV: '&CodicePDV AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE ((Provincia IN ('', ' ') OR Provincia IS NULL) \n" +
                        "AND (Paese IN ('IT', 'ITA', 'ITALIA') OR Paese IS NULL));"
                    );
                    ExecuteQuery(checkProvincia.ToString(), localChecksConnection);


                    //IDCheck 50
                    var checkCategoriaProdotto = new StringBuilder();
                    checkCategoriaProdotto.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '50' AS IdCheck, 'Il campo CategoriaProdotto deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (CategoriaProdotto IN ('', ' ') OR CategoriaProdotto IS NULL);"
                    );
                    ExecuteQuery(checkCategoriaProdotto.ToString(), localChecksConnection);

                    //IDCheck 52
                    var checkCodiceArticolo = new StringBuilder();
                    checkCodiceArticolo.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '52' AS IdCheck, 'Il campo CodiceArticolo deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (CodiceArticolo IN ('', ' ') OR CodiceArticolo IS NULL);"
                    );
                    ExecuteQuery(checkCodiceArticolo.ToString(), localChecksConnection);

                    //IDCheck 53
                    var checkDescrizioneArticolo = new StringBuilder();
                    checkDescrizioneArticolo.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '53' AS IdCheck, 'Il campo DescrizioneArticolo deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Fattura n° '&CodiceFattura&' ,Riga fattura n° '&RigheFattura&' , Codice Articolo:'&CodiceArticolo AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (DescrizioneArticolo IN ('', ' ') OR DescrizioneArticolo IS NULL);"
                    );
                    ExecuteQuery(checkDescrizioneArticolo.ToString(), localChecksConnection);

                    //IDCheck 65
                    var checkCAP_Provincia = new StringBuilder();
                    // Check 65 first takes distinct (CodicePdV, CAP, Provincia) triples and counts
                    // them per store, where COUNT skips nulls. A store with triples (P1, C1, MI)
                    // and (P1, C2, MI) gets Conteggio_CAP 2 and is flagged. Every distinct
                    // combination of that store is then listed.
                    checkCAP_Provincia.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '65' AS IdCheck, 'I record con lo stesso CodicePdv devono avere lo stesso CAP e Provincia' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data],'CodicePDV: '&CodicePDV&' ,Provincia: '&Provincia&' , CAP:'&CAP AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE CodicePdV IN \n" +
                        "( \n" +
                        "	SELECT CodicePdV \n" +
                        "	FROM( \n" +
                        "		SELECT CodicePdV,  COUNT(CAP) as Conteggio_CAP, COUNT(Provincia) as Conteggio_Provincia \n" +
                        "		FROM (select distinct CodicePdV, CAP, Provincia  from LocalCopy IN '" + localStorePath + "') as cd \n" +
                        "		Group By cd.CodicePdV \n" +
                        "	)T \n" +
                        "	WHERE Conteggio_CAP>1 OR Conteggio_Provincia>1 \n" +
                        ")"
                    );
                    ExecuteQuery(checkCAP_Provincia.ToString(), localChecksConnection);

                    //IDCheck 90
                    var checkStoreFormat = new StringBuilder();
                    checkStoreFormat.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '90' AS IdCheck, 'Il campo StoreFormat deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'CodicePDV: '&CodicePDV AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE (StoreFormat IN ('', ' ') OR StoreFormat IS NULL);"
                    );
                    ExecuteQuery(checkStoreFormat.ToString(), localChecksConnection);

                    //IDCheck 91
                    var checkTipoVenditaDoppiaPresenza = new StringBuilder();
                    // Check 91 counts distinct non-null TipoVendita values per CodiceArticolo. An
                    // article sold as both 01 and 02 yields a count of 2 and one finding.
                    checkTipoVenditaDoppiaPresenza.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '91' AS IdCheck, 'Differenti valori di Tipo Vendita per lo stesso Codice Articolo' AS CheckDescription, Format('" + timestamp + "',  'DD/MM/YYYY HH:NN:SS') AS Data, 'CodiceArticolo con doppio Tipo Vendita: '&CodiceArticolo AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM( \n" +
                        "	SELECT CodiceArticolo,Conteggio \n" +
                        "	FROM( \n" +
                        "		SELECT CodiceArticolo,  COUNT(TipoVendita) as Conteggio \n" +
                        "		FROM (select distinct CodiceArticolo, TipoVendita from LocalCopy IN '" + localStorePath + "') as cd \n" +
                        "		Group By cd.CodiceArticolo \n" +
                        "	)T \n" +
                        "	WHERE Conteggio>1 \n" +
                        ")T2"
                    );
                    ExecuteQuery(checkTipoVenditaDoppiaPresenza.ToString(), localChecksConnection);

                    //IDCheck 95
                    var checkCAP = new StringBuilder();
                    // Like check 22, CAP is required only when Paese is an Italian value or null.
                    checkCAP.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        "SELECT DISTINCT '95' AS IdCheck, 'Il campo CAP deve essere valorizzato' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'CodicePDV: '&CodicePDV AS CheckDetails, \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE ((CAP IN ('', ' ') OR CAP IS NULL) AND (Paese IN ('IT', 'ITA', 'ITALIA') OR Paese IS NULL));"
                    );
                    ExecuteQuery(checkCAP.ToString(), localChecksConnection);

                    //IDCheck 96
                    var checkFatturaERiga = new StringBuilder();
                    // Check 96 identifies lines by their invoice month in yyyymm form, since the
                    // invoice code or line number that would name them is itself missing.
                    checkFatturaERiga.Append(
                        "INSERT INTO ErrorCheck (IdCheck, CheckDescription,Data, CheckDetails, Hash) \n" +
                        " SELECT DISTINCT '96' AS IdCheck, 'I campi CodiceFattura e/o RigheFattura devono essere valorizzati' AS CheckDescription, Format('" + timestamp + "','DD/MM/YYYY HH:NN:SS') AS [Data], 'Campo CodiceFattura e/o RigheFattura mancante per il mese:' & Format(DataFattura,'yyyymm') AS CheckDetails , \n" +
                        "'" + generatedHash + "' AS Hash \n" +
                        "FROM LocalCopy IN '" + localStorePath + "'\n" +
                        "WHERE ((CodiceFattura IN( '' , ' ') OR CodiceFattura IS NULL)) \n" +
                        "OR ((RigheFattura IN( '' , ' ') OR RigheFattura IS NULL)) ;"
                    );
                    ExecuteQuery(checkFatturaERiga.ToString(), localChecksConnection);

                    //VERIFICA ERRORI SULLA TABELLA ERRORCHECK
                    var existsCheck = new StringBuilder();
                    // All findings of this run count here, unlike CheckInterval, which filters on
                    // 94_* ids.
                    existsCheck.Append(
                        "SELECT * \n" +
                        "FROM ErrorCheck \n" +
                        "WHERE Hash = '" + generatedHash + "' \n"
                    );

                    using (var localChecksQuery = new OleDbCommand(existsCheck.ToString(), localChecksConnection))
                    {
                        if (localChecksQuery.ExecuteReader().HasRows) { rowPresent = true; }
                    }


                    localChecksConnection.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Error: " + ex.Message);
            }

            return rowPresent;

        }

        /// <summary>
        /// Builds the yyyymm strings for every month from the begin month to the end month,
        /// inclusive. Months 11 of year Y through 2 of Y+1 give Y11, Y12, (Y+1)01 and (Y+1)02.
        /// Equal years with equal months give one entry. Equal years with the begin month after the
        /// end month give an empty list. An end year before the begin year is logged and returns
        /// null.
        /// </summary>
        private static List<string> getListaMesiAnni(int inizioMese, int inizioAnno, int fineMese, int fineAnno)
        {
            bool exitLoop = false;
            var listaMesiAnni = new List<string>();

            //CASO: ANNO INIZIO E FINE SONO UGUALI
            if (inizioAnno == fineAnno)
            {
                // When the months are equal this branch is skipped, and the else adds the single
                // month. When the begin month is greater than the end month, the loop below adds
                // nothing.
                if (inizioMese != fineMese && inizioMese <= 12 && fineMese <= 12)
                {
                    while (inizioMese <= fineMese)
                    {
                        listaMesiAnni.Add(inizioAnno.ToString() + inizioMese.ToString("D2"));
                        inizioMese++;
                    }
                }
                else
                {
                    listaMesiAnni.Add(inizioAnno.ToString() + inizioMese.ToString("D2"));
                }

                return listaMesiAnni;
            }

            //CASO: ANNI DIVERSI
            else if (fineAnno > inizioAnno)
            {
                // Walks month by month, wrapping from 12 to 1 and moving to the next year. Since
                // the month is reset to 1 at the wrap, the inner loop ends only through the break
                // at the end month, which also ends the outer loop.
                while (inizioAnno <= fineAnno && exitLoop == false)
                {
                    if (inizioMese <= 12 && fineMese <= 12)
                    {
                        while (inizioMese <= 12)
                        {
                            listaMesiAnni.Add(inizioAnno.ToString() + inizioMese.ToString("D2"));

                            if (inizioMese == fineMese && inizioAnno == fineAnno)
                            {
                                exitLoop = true;
                                break;
                            }
                            else
                            {
                                if (inizioMese == 12)
                                {
                                    inizioMese = 1;
                                    inizioAnno++;
                                }
                                else { inizioMese++; }
                            }
                        }
                    }
                    else
                    {
                        // Reached only with a month above 12, which DateTime months never are. It
                        // records the begin month and stops.
                        listaMesiAnni.Add(inizioAnno.ToString() + inizioMese.ToString("D2"));
                        exitLoop = true;
                    }
                }



                return listaMesiAnni;
            }
            else
            {
                Logger.Warn("Errore sulle date dell'intervallo.");
                return null;
            }

        }
        /// <summary>
        /// Runs one statement on an already open connection and disposes the command. Errors are
        /// not caught here, so they reach the caller's try block and stop its remaining statements.
        /// </summary>
        private static void ExecuteQuery(string query, OleDbConnection connection)
        {
            using (var localChecksQuery = new OleDbCommand(query, connection))
            { localChecksQuery.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Extension for DbDataReader that turns a database null into an empty string. Any other
        /// value is read with GetString.
        /// </summary>
        public static String SafeGetString(this DbDataReader reader, int colIndex)
        {
            if (!reader.IsDBNull(colIndex))
                return reader.GetString(colIndex);
            return string.Empty;
        }

        /// <summary>
        /// Reloads UnwantedArticles from the ArticoliEsclusi.txt list and deletes matching
        /// LocalCopy rows. If the file is absent or holds only blank lines, the table ends up empty
        /// and LocalCopy is left as it is.
        /// </summary>
        private static void RemoveUnwantedArticles(ILocalStore localStore)
        {
            // Clear the table
            localStore.ExecuteNonQuery("delete from UnwantedArticles;");

            var excludedArticlesFile = Path.Combine(Program.ApplicationFolder, @"Configuration\ArticoliEsclusi.txt");   
            int count = 0;
            if (File.Exists(excludedArticlesFile))
            {
                foreach (var line in File.ReadAllLines(excludedArticlesFile))
                {
                    // Remove leading and trailing spaces
                    var trimmedCode = line?.Trim();

                    if (trimmedCode?.Length > 0)
                    {
                        // Each code is trimmed and its single quotes are doubled, so a code like
                        // O'1 is stored as the literal O'1.
                        localStore.ExecuteNonQuery($"insert into UnwantedArticles(CodiceArticolo) values('{trimmedCode.Replace("'", "''")}');");
                        ++count;
                    }
                }
                // The purge runs only when at least one code was inserted.
                if (count > 0)
                {
                    // Delete rows from main table
                    localStore.ExecuteNonQuery(
"delete lc from LocalCopy as lc where exists (select * from UnwantedArticles as ua where lc.CodiceArticolo = ua.CodiceArticolo);");
                }
            }
        }

        /// <summary>
        /// Returns true only after the file has been moved into the archive folder under its own
        /// name. It returns false without touching the file when no archive folder is configured,
        /// with a warning logged only when the file does not exist. Start deletes the file on a
        /// false result.
        /// </summary>
        private static bool MoveToFileSentArchive(string filePath)
        {
            string fileSentArchive = AppSettings.FileSentArchive;
            if(string.IsNullOrWhiteSpace(fileSentArchive))
            {
                return false;
            }

            if(!File.Exists(filePath))
            {
                Logger.Warn("File non archiviato perché (\"" + Path.GetFileName(filePath) + "\") non esiste!");
                return false;
            }
            string destinationPath = Path.Combine(fileSentArchive,Path.GetFileName(filePath));
            File.Move(filePath, destinationPath);
            Logger.Info(4, "File archiviato (\"" + Path.GetFileName(filePath) + "\")");
            return true;
        }

        /// <summary>
        /// Empties the local store, then inserts every reader row through one prepared command
        /// whose parameters are named after the reader's columns. Articles listed in
        /// ArticoliEsclusi.txt are skipped, and configured columns are masked. The reader must
        /// expose every column named below, since GetOrdinal is called for each one.
        /// </summary>
        private static void SaveToLocalStore(DbDataReader reader, ILocalStore localStore)
        {
            localStore.ClearStore();

            Logger.Info(4, "Inizio salvataggio dati nel DB locale");
            if (!reader.HasRows)
                Logger.Info(4, "Righe processate: 0");

            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            int rowCount = 0;
            int columnCount = reader.FieldCount;

            string parameterNameFormat = localStore.ParameterNameFormat;
            var command = localStore.CreateInsertCommand();
            var parameters = command.Parameters;
            command.Prepare();

            string obfuscationString = AppSettings.ObfuscationString;
            // Columns not assigned below keep the enum's default value and are copied unchanged,
            // unless that default is one of the two masking modes tested in the loop.
            var obfuscationModePerField = new ObfuscationMode[reader.FieldCount];
            obfuscationModePerField.Initialize();

            obfuscationModePerField[reader.GetOrdinal("RagionesocialePdV")] = AppSettings.ObfuscationAnagraficaPV;
            obfuscationModePerField[reader.GetOrdinal("PIVAPdV")] = AppSettings.ObfuscationAnagraficaPV;
            obfuscationModePerField[reader.GetOrdinal("CodiceFiscalePdV")] = AppSettings.ObfuscationAnagraficaPV;
            obfuscationModePerField[reader.GetOrdinal("Indirizzo")] = AppSettings.ObfuscationIndirizzoPV;
            obfuscationModePerField[reader.GetOrdinal("NumeroCivico")] = AppSettings.ObfuscationIndirizzoPV;
            obfuscationModePerField[reader.GetOrdinal("Comune")] = AppSettings.ObfuscationIndirizzoPV;
            obfuscationModePerField[reader.GetOrdinal("CAP")] = AppSettings.ObfuscationIndirizzoPV;
            obfuscationModePerField[reader.GetOrdinal("Producer")] = AppSettings.ObfuscationArticoloProduttore;
            obfuscationModePerField[reader.GetOrdinal("CodiceArticoloProducer")] = AppSettings.ObfuscationArticoloProduttore;
            obfuscationModePerField[reader.GetOrdinal("CodiceBrand")] = AppSettings.ObfuscationArticoloProduttore;
            obfuscationModePerField[reader.GetOrdinal("DescrizioneBrand")] = AppSettings.ObfuscationArticoloProduttore;
            obfuscationModePerField[reader.GetOrdinal("CodiceArticolo")] = AppSettings.ObfuscationArticoloWHS;
            obfuscationModePerField[reader.GetOrdinal("DescrizioneArticolo")] = AppSettings.ObfuscationArticoloWHS;
            obfuscationModePerField[reader.GetOrdinal("CodiceEAN")] = AppSettings.ObfuscationCodiceEAN;
            int importoVenditaPosition = reader.GetOrdinal("ImportoVendita");
            obfuscationModePerField[importoVenditaPosition] = AppSettings.ObfuscationImportoVendita; // DEVE ESSERE NULL ALTRIMENTI SI FA CASINO
            int tipoVenditaPosition = reader.GetOrdinal("TipoVendita");
            // Excluded articles are skipped here, while their codes are still unmasked: once
            // masked, RemoveUnwantedArticles could no longer match them.
            int codiceArticoloPosition = reader.GetOrdinal("CodiceArticolo");
            var excludedArticlesFile = Path.Combine(Program.ApplicationFolder, @"Configuration\ArticoliEsclusi.txt");
            // Uses the same trimming and blank-line rule as RemoveUnwantedArticles, with a
            // case-insensitive match on the code.
            var excludedArticles = new HashSet<string>(File.Exists(excludedArticlesFile) ? File.ReadAllLines(excludedArticlesFile).Select(line => line.Trim()).Where(code => code.Length > 0) : new string[0], StringComparer.OrdinalIgnoreCase);

            while (reader.Read())
            {
                // Convert.ToString turns a database null into an empty string. The set never holds
                // empty codes, so such rows are kept.
                if (excludedArticles.Contains(Convert.ToString(reader.GetValue(codiceArticoloPosition))))
                    continue;

                // True only when TipoVendita is the string 01. Lines of that type keep columns
                // whose mode is NotProducer unmasked.
                bool tipoVendita_IsNS = object.Equals(reader.GetValue(tipoVenditaPosition), "01");

                for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    // The parameter name is ParameterNameFormat applied to the column name. It
                    // must match a parameter already present in the insert command.
                    var parameterName = string.Format(parameterNameFormat, reader.GetName(columnIndex));
                    var originalFieldValue = reader.GetValue(columnIndex);
                    var obfuscationMode = obfuscationModePerField[columnIndex];

                    // Mode All masks the value on every row, and NotProducer masks it only when
                    // TipoVendita is not 01. A masked ImportoVendita becomes a database null, and
                    // any other masked column becomes @ followed by the configured mask string.
                    if (obfuscationMode == ObfuscationMode.All ||
                        (obfuscationMode == ObfuscationMode.NotProducer && !tipoVendita_IsNS)
                        )
                    {
                        if (columnIndex == importoVenditaPosition)
                            parameters[parameterName].Value = DBNull.Value;
                        else
                            parameters[parameterName].Value = "@" + obfuscationString;
                    }
                    else
                    {
                        parameters[parameterName].Value = originalFieldValue;
                    }
                }

                command.ExecuteNonQuery();

                ++rowCount;
            }
            stopWatch.Stop();
            var ts = stopWatch.Elapsed;
            // Formats the elapsed time as hours:minutes:seconds.hundredths. For example, 1 minute
            // and 5.234 seconds gives 00:01:05.23.
            string elapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);

            Logger.Info(4, $"Processate {rowCount} righe in {elapsedTime}");
        }

        /// <summary>
        /// Builds the header from the first row of the summary query, which supplies the total,
        /// producer and competitor line counts, plus the interval and the WHS settings from
        /// configuration. It then streams the detail rows into the target file through the file
        /// builder.
        /// </summary>
        private static void CreateTextFile(ILocalStore localStore, DateTime dateMin, DateTime dateMax, string targetFilePath)
        {
            Logger.Info(4, "Inizio generazione file di testo");

            FileSummaryHeader sHeader = null;
            using (var reader = localStore.ExecuteSummaryHeaderReader())
            {
                reader.Read();
                sHeader = new FileSummaryHeader(DateTime.Now, Path.GetFileName(targetFilePath),
                    reader.GetInt32("NumeroRighe"), reader.GetInt32("RigheProducer"), reader.GetInt32("RigheCompetitor"),
                    dateMin, dateMax,
                    AppSettings.CodiceWHS, AppSettings.RagioneSocialeWHS,
                    AppSettings.TipoWHS
                );
            }

            using (var reader = localStore.ExecuteContentDetailsReader())
            {

                IFileBuilder fileBuilder = FileBuilder.CreateInstance();

                fileBuilder.WriteToFile(sHeader, reader, targetFilePath, false);
            }
            Logger.Info(4, "File creato (\"" + Path.GetFileName(targetFilePath) + "\")");
        }

        /// <summary>
        /// Returns 0 when the local store has no detail rows. Otherwise it returns whatever
        /// ExcelBuilder.CreateFile returns for the written file.
        /// </summary>
        public static int ExportToExcel(string filePath)
        {
            using (var localStore = LocalStoreFactory.GetLocalStore())
            {
                using (var reader = localStore.ExecuteContentDetailsReader())
                {
                    if (!reader.HasRows)
                        return 0;

                    return ExcelBuilder.CreateFile(reader, filePath);
                }
            }
        }

        public static System.Data.IDataReader GetSummaryReader()
        {
            using (var localStore = LocalStoreFactory.GetLocalStore())
            {
                // The local store is disposed when this method returns, so the reader must not
                // depend on it staying open.
                return localStore.ExecuteSummaryReader(true /* we want a reader that remains valid even if we close the localstore*/);
            }
        }

        /// <summary>
        /// The connection stays open so the returned reader stays usable, and closes with it. On
        /// failure the error is logged and null is returned.
        /// </summary>
        public static System.Data.IDataReader GetSummaryChecksReader()
        {
            string localChecksConnectionString = AppSettings.LocalChecksConnectionString;

            // Reads every finding of every run, not only the latest hash, ordered by the Data
            // column and then by IdCheck.
            string queryString = "SELECT IdCheck, CheckDescription, Data, CheckDetails, Hash FROM ErrorCheck ORDER BY Data, IdCheck";
            // This connection is not in a using block because the returned reader owns it.
            // CloseConnection closes it when the caller closes the reader.
            var localChecksConnection = new OleDbConnection(localChecksConnectionString);

            try
            {
                OleDbCommand command = new OleDbCommand(queryString, localChecksConnection);
                localChecksConnection.Open();

                return command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                Logger.Warn("Error: " + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Passing false asks for a reader tied to the open local store. It is consumed before the
        /// store is disposed.
        /// </summary>
        public static int ExportSummaryToExcel(string filePath)
        {
            using (var localStore = LocalStoreFactory.GetLocalStore())
            {
                using (var reader = localStore.ExecuteSummaryReader(false))
                {
                    if (!reader.HasRows)
                        return 0;

                    return ExcelBuilder.CreateFile(reader, filePath);
                }
            }
        }


        /// <summary>
        /// Exports every ErrorCheck row of every run, unordered. It returns 0 both when the table
        /// is empty and when any step fails, the failure being logged.
        /// </summary>
        public static int ExportSummaryChecksToExcel(string filePath)
        {
            string localChecksConnectionString = AppSettings.LocalChecksConnectionString;

            string queryString = "SELECT IdCheck, CheckDescription, Data, CheckDetails, Hash FROM ErrorCheck";
            var localChecksConnection = new OleDbConnection(localChecksConnectionString);

            try
            {
                OleDbCommand command = new OleDbCommand(queryString, localChecksConnection);
                localChecksConnection.Open();

                OleDbDataReader reader = command.ExecuteReader();
               
                if (!reader.HasRows)
                    return 0;

                return ExcelBuilder.CreateFile(reader, filePath);
            
            }
            catch (Exception ex)
            {
                Logger.Warn("Error: " + ex.Message);
                return 0;
            }
            finally
            {
                // Closing the connection also closes the reader.
                localChecksConnection.Close();
            }
        }
    }
}
