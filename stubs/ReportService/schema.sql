-- Stand-in for the Oracle tables that the ANALYZEBATCH query reads, with only the columns it reads.
-- Dates are CHAR(8) yyyyMMdd, as the query compares them.
CREATE TABLE IF NOT EXISTS WBBST (
    WBBMANDANT   CHAR(2),
    WBBRWKRS     CHAR(2),
    WBBRWLFD     CHAR(6),
    WBBPOS       CHAR(3),
    WBBDPART     CHAR(10),
    WBBART       CHAR(20),
    WBBFARBE     CHAR(10),
    WBBVAR       CHAR(3),
    WBBWAKZ      CHAR(1),
    WBBVERSANDKZ CHAR(1)
);
CREATE TABLE IF NOT EXISTS WBBEW (
    WBEWMANDANT CHAR(2),
    WBEWRWKRS   CHAR(2),
    WBEWRWLFD   CHAR(6),
    WBEWPOS     CHAR(3),
    WBEWBUCHDAT CHAR(8),
    WBEWMTR     NUMERIC,
    WBEWLO      CHAR(2),
    WBEWBS      CHAR(2),
    WBEWFC      CHAR(8),
    WBEWLB      CHAR(2)
);
CREATE TABLE IF NOT EXISTS BABST (
    BMMANDANT CHAR(2),
    BMLEER    CHAR(1),
    BMBEM     CHAR(40)
);
