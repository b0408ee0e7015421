-- Local store template (LocalStore.template.mdb): the copy of the extracted rows and the
-- articles to leave out. Written in SQL that both Jet and SQLite read.
CREATE TABLE LocalCopy (
    TipoVendita TEXT(2),
    CodiceFattura TEXT(20),
    RigheFattura TEXT(10),
    DataFattura DATETIME,
    CodicePdV TEXT(20),
    RagionesocialePdV TEXT(100),
    PIVAPdV TEXT(16),
    CodiceFiscalePdV TEXT(16),
    Indirizzo TEXT(100),
    NumeroCivico TEXT(10),
    CAP TEXT(10),
    Comune TEXT(50),
    Provincia TEXT(5),
    Paese TEXT(20),
    StoreFormat TEXT(50),
    Producer TEXT(50),
    CodiceArticoloProducer TEXT(30),
    CodiceArticolo TEXT(30),
    DescrizioneArticolo TEXT(100),
    CodiceEAN TEXT(20),
    CategoriaProdotto TEXT(30),
    DescrizioneCategoriaProdotto TEXT(100),
    CodiceBrand TEXT(30),
    DescrizioneBrand TEXT(100),
    QuantitaVenditaTU DOUBLE,
    ImportoVendita DOUBLE
);

CREATE TABLE UnwantedArticles (
    CodiceArticolo TEXT(30)
);

CREATE VIEW vHeaderSummary AS
SELECT Count(*) AS NumeroRighe,
       Count(IIf(TipoVendita = '01', 1, Null)) AS RigheProducer,
       Count(IIf(TipoVendita = '02', 1, Null)) AS RigheCompetitor
FROM LocalCopy;

CREATE VIEW vSummary AS
SELECT Year(DataFattura) AS Anno,
       Month(DataFattura) AS Mese,
       CodiceArticoloProducer,
       CodiceArticolo,
       Count(*) AS NumeroRighe,
       Sum(QuantitaVenditaTU) AS TotaleQuantitaVenditaTU,
       Sum(ImportoVendita) AS TotaleImportoVendita
FROM LocalCopy
GROUP BY Year(DataFattura), Month(DataFattura), CodiceArticoloProducer, CodiceArticolo;
