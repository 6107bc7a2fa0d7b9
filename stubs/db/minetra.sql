-- Stand-in for the ERP's own objects in the restaurant database that the MineTra library (006) calls:
-- free reports, documents (layout settings), required fields, the DB status table and the error table.
-- PostgreSQL functions named like the SQL Server procedures, parameters named like theirs without @.

-- Free reports (FrmSerbestRapor). Deleting sets Silindi.
CREATE TABLE SerbestRapor (
  ID serial PRIMARY KEY,
  RaporIsmi varchar(200) NOT NULL,
  ViewIsmi varchar(200) NOT NULL,
  Kolon text,
  Toplam text,
  Kisit bytea,
  OlusanSorgu text,
  KayitYapanKullanici varchar(100),
  KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
  Silindi boolean NOT NULL DEFAULT false
);

-- The user's reports, by name.
CREATE FUNCTION p_SerbestRaporlariGetir(Kullanici text)
RETURNS TABLE ("ID" int, "RaporIsmi" text) LANGUAGE sql STABLE AS $$
  SELECT r.ID, r.RaporIsmi::text FROM SerbestRapor r
  WHERE r.KayitYapanKullanici = p_SerbestRaporlariGetir.Kullanici AND NOT r.Silindi
  ORDER BY r.RaporIsmi, r.ID $$;

CREATE FUNCTION p_SerbestRaporGetir(ID int)
RETURNS TABLE ("ID" int, "RaporIsmi" text, "ViewIsmi" text, "Kolon" text, "Toplam" text, "Kisit" bytea, "OlusanSorgu" text)
LANGUAGE sql STABLE AS $$
  SELECT r.ID, r.RaporIsmi::text, r.ViewIsmi::text, r.Kolon, r.Toplam, r.Kisit, r.OlusanSorgu FROM SerbestRapor r
  WHERE r.ID = p_SerbestRaporGetir.ID AND NOT r.Silindi $$;

-- Inserts when ID is not positive, else updates that report (its name stays the one given at
-- creation); returns the report's ID.
CREATE FUNCTION p_SerbestRaporKaydet(ID int, RaporIsmi text, ViewIsmi text, Kolon text, Toplam text, Kisit bytea,
  OlusanSorgu text, KayitYapanKullanici text)
RETURNS int LANGUAGE plpgsql AS $$
DECLARE yeni int;
BEGIN
  IF $1 <= 0 THEN
    INSERT INTO SerbestRapor (RaporIsmi, ViewIsmi, Kolon, Toplam, Kisit, OlusanSorgu, KayitYapanKullanici)
    VALUES ($2, $3, $4, $5, $6, $7, $8) RETURNING SerbestRapor.ID INTO yeni;
    RETURN yeni;
  END IF;
  UPDATE SerbestRapor r SET ViewIsmi = $3, Kolon = $4, Toplam = $5, Kisit = $6, OlusanSorgu = $7,
    KayitYapanKullanici = $8, KayitTarihi = LOCALTIMESTAMP
  WHERE r.ID = $1;
  RETURN $1;
END $$;

-- Documents attached to records (ID is the owner record; -3 marks layout settings). One row per
-- owner, user, form (BelgeTuru), module and control name (BelgeIsmi).
CREATE TABLE Belgeler (
  BelgeID serial PRIMARY KEY,
  ID int NOT NULL,
  KayitYapanKullanici int NOT NULL,
  BelgeTuru varchar(200) NOT NULL,
  BelgeIsmi varchar(200) NOT NULL,
  Modul varchar(200) NOT NULL,
  Aciklama text,
  Belge bytea,
  KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP
);

-- BelgeID positive updates that row; otherwise the row with the same keys is updated, or a new one
-- inserted. Returns the BelgeID.
CREATE FUNCTION p_BelgeKaydet(BelgeID int, KayitYapanKullanici int, BelgeTuru text, BelgeIsmi text, Aciklama text,
  Modul text, ID int, Belge bytea DEFAULT NULL)
RETURNS int LANGUAGE plpgsql AS $$
DECLARE bid int := $1;
BEGIN
  IF bid IS NULL OR bid <= 0 THEN
    SELECT b.BelgeID INTO bid FROM Belgeler b
    WHERE b.ID = $7 AND b.KayitYapanKullanici = $2 AND b.BelgeTuru = $3 AND b.BelgeIsmi = $4 AND b.Modul = $6;
  END IF;
  IF bid IS NULL THEN
    INSERT INTO Belgeler (ID, KayitYapanKullanici, BelgeTuru, BelgeIsmi, Modul, Aciklama, Belge)
    VALUES ($7, $2, $3, $4, $6, $5, $8) RETURNING Belgeler.BelgeID INTO bid;
  ELSE
    UPDATE Belgeler b SET Aciklama = $5, Belge = $8, KayitTarihi = LOCALTIMESTAMP WHERE b.BelgeID = bid;
  END IF;
  RETURN bid;
END $$;

CREATE FUNCTION p_GridAyari(KayitYapanKullanici int, BelgeTuru text, BelgeIsmi text, Modul text, ID int)
RETURNS TABLE ("Aciklama" text) LANGUAGE sql STABLE AS $$
  SELECT b.Aciklama FROM Belgeler b
  WHERE b.ID = $5 AND b.KayitYapanKullanici = $1 AND b.BelgeTuru = $2 AND b.BelgeIsmi = $3 AND b.Modul = $4
  ORDER BY b.BelgeID $$;

-- Fields a module's forms must not leave empty, by control name.
CREATE TABLE ZorunluAlanlar (
  ID serial PRIMARY KEY,
  Modul varchar(200) NOT NULL,
  KontrolIsmi varchar(200) NOT NULL
);

CREATE FUNCTION p_ZorunluAlanGetir(Modul text)
RETURNS TABLE ("KontrolIsmi" text) LANGUAGE sql STABLE AS $$
  SELECT z.KontrolIsmi::text FROM ZorunluAlanlar z WHERE z.Modul = $1 ORDER BY z.ID $$;

-- Database update steps applied, by ID.
CREATE TABLE Z_DB_STATUS (
  ID uuid PRIMARY KEY,
  Code varchar(200),
  Status varchar(50),
  StatusLog text,
  AppliedOn timestamp,
  AppliedToVersion varchar(50),
  Disabled boolean
);

-- Errors the library logs (YKHata.Kaydet).
CREATE TABLE Hatalar (
  ID serial PRIMARY KEY,
  Tarih varchar(50),
  Form varchar(500),
  Metot varchar(200),
  Versiyon varchar(50),
  Mesaj text,
  Detay text,
  KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP
);
