-- Local checks database (LocalChecks.mdb): one row per problem found by a run, marked with
-- the hash of that run. Written in SQL that both Jet and SQLite read.
CREATE TABLE ErrorCheck (
    IdCheck TEXT(10),
    CheckDescription TEXT(255),
    Data TEXT(30),
    CheckDetails MEMO,
    Hash TEXT(64)
);
