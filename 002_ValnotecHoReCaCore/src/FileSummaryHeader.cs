/*
 * Holds the summary values for an export file, set once in the constructor and read by FileBuilder
 * for the file's first line. MeseAnnoDa and MeseAnnoA are derived from DataDa and DataA with
 * format yyyyMM: four digits of year, then two of month.
 */
using System;

namespace Valnotec.HoReCa.Core
{
    internal class FileSummaryHeader
    {
        internal FileSummaryHeader(DateTime dataEstrazione, string nomeFile, int numeroRighe, int righeProducer, int righeCompetitor, 
                                                                                    DateTime dataDa, DateTime dataA, string codiceWHS, string ragioneSocialeWHS, string tipoWHS)
        {
            this.DataEstrazione = dataEstrazione;
            this.NomeFile = nomeFile;
            this.NumeroRighe = numeroRighe;
            this.RigheProducer = righeProducer;
            this.RigheCompetitor = righeCompetitor;
            this.DataDa = dataDa;
            this.DataA = dataA;
            this.CodiceWHS = codiceWHS;
            this.RagioneSocialeWHS = ragioneSocialeWHS;
            this.TipoWHS = tipoWHS;
        }

        public DateTime DataEstrazione { get; }

        public string MeseAnnoDa => this.DataDa.ToString("yyyyMM");

        public string MeseAnnoA => this.DataA.ToString("yyyyMM");

        public string NomeFile { get; }

        public int NumeroRighe { get; }

        public int RigheProducer { get; }

        public int RigheCompetitor { get; }

        public DateTime DataDa { get; }

        public DateTime DataA { get; }

        public string CodiceWHS { get; }

        public string RagioneSocialeWHS { get; }

        public string TipoWHS { get; }
    }
}
