-- Stand-in for the ERP's restaurant database (SQL Server): the tables, view, functions and stored procedures that 002 calls.
-- Unquoted names fold to lower case; the stand-in library reads their spelling back from this text. Procedures are
-- functions named like them, their parameters named like the callers' without @; bit is boolean.

CREATE TABLE Parametreler (ParametreID serial PRIMARY KEY, Modul varchar(50), ParametreAdi varchar(100), Deger varchar(500));
CREATE TABLE GrupKodlari (GrupKodID serial PRIMARY KEY, Tur varchar(50), GrupKod varchar(100), GrupIsim varchar(200), Aciklama1 varchar(500));

CREATE TABLE Cariler (CariID serial PRIMARY KEY, CariKod varchar(50), CariIsim varchar(200), VergiDairesi varchar(100), VergiNumarasi varchar(50),
  Telefon1 varchar(50), Il varchar(50), Ilce varchar(50), Ulke varchar(50), Iskonto1 numeric(18,4) NOT NULL DEFAULT 0);
-- customer account movements, read by CariBakiye
CREATE TABLE CariHareketleri (ID serial PRIMARY KEY, CariID int NOT NULL, Tarih timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
  Borc numeric(18,4) NOT NULL DEFAULT 0, Alacak numeric(18,4) NOT NULL DEFAULT 0);

CREATE TABLE Stoklar (StokID serial PRIMARY KEY, StokKod varchar(50), StokIsim varchar(200), Barkod varchar(50), OlcuBirimi varchar(20),
  AnaStokID int, Menu boolean NOT NULL DEFAULT false, TeraziUrunu boolean NOT NULL DEFAULT false, ReceteAnaMamulu boolean NOT NULL DEFAULT false,
  KdvSatis numeric(18,4) NOT NULL DEFAULT 0, Durumu boolean NOT NULL DEFAULT true, Hizmet boolean NOT NULL DEFAULT false, Silindi boolean NOT NULL DEFAULT false);
CREATE TABLE StokBirim (ID serial PRIMARY KEY, StokID int NOT NULL, BirimKodu varchar(20), Barkod varchar(50));
-- sale prices are Tip 'S'; the product lists read Tutar, the barcode lookup reads Fiyat
CREATE TABLE StokFiyatlar (ID serial PRIMARY KEY, StokID int NOT NULL, BirimKodu varchar(20), Tip varchar(1) NOT NULL DEFAULT 'S', Sira int NOT NULL DEFAULT 0,
  Fiyat numeric(18,4), Tutar numeric(18,4));
-- stock movements (in positive, out negative), read by StokBakiye
CREATE TABLE StokHareketleri (ID serial PRIMARY KEY, StokID int NOT NULL, Tarih timestamp NOT NULL DEFAULT LOCALTIMESTAMP, Miktar numeric(18,4) NOT NULL DEFAULT 0);

CREATE FUNCTION StokBakiye(stokid int) RETURNS numeric LANGUAGE sql STABLE AS
  'SELECT COALESCE(SUM(H.Miktar), 0)::numeric(18,4) FROM StokHareketleri H WHERE H.StokID = $1';
CREATE FUNCTION CariBakiye(cariid int) RETURNS numeric LANGUAGE sql STABLE AS
  'SELECT COALESCE(SUM(H.Borc - H.Alacak), 0)::numeric(18,4) FROM CariHareketleri H WHERE H.CariID = $1';
CREATE VIEW vw_Stoklar AS SELECT S.StokID, S.StokKod, S.StokIsim, S.OlcuBirimi, StokBakiye(S.StokID)::numeric(18,4) AS Bakiye FROM Stoklar S;

-- quick-sale product list (Sira orders it; KategoriID is a GrupKodlari 'RestaurantUrunKategori'/'...Alt' row)
CREATE TABLE RestaurantUrunListesi (ID serial PRIMARY KEY, KategoriID int, UrunID int NOT NULL, Birim varchar(20), Yazici varchar(100), Sira int NOT NULL DEFAULT 0);
-- menus: a product group holds the menu's main stock (AnaStok) and its components; KalemAlt lists each component's options
CREATE TABLE RestaurantUrunGrubuKalem (ID serial PRIMARY KEY, UrunGrupID int NOT NULL, StokID int NOT NULL, AnaStok boolean NOT NULL DEFAULT false,
  StokIsim varchar(200), Birim varchar(20), Miktar numeric(18,4) NOT NULL DEFAULT 1);
CREATE TABLE RestaurantUrunGrubuKalemAlt (ID serial PRIMARY KEY, UrunGrupID int NOT NULL, UstStokID int NOT NULL, StokID int NOT NULL,
  StokIsim varchar(200), Birim varchar(20), Fiyat numeric(18,4), Miktar numeric(18,4) NOT NULL DEFAULT 1);

-- Tip 'M' table, 'S' virtual table (Gecici: gone when its bill closes); AdisyonID is the open bill
CREATE TABLE RestaurantMasalar (ID serial PRIMARY KEY, MasaAdi varchar(100), GrupKodID int, Tip varchar(1) NOT NULL DEFAULT 'M',
  Dolu boolean NOT NULL DEFAULT false, AdisyonID int, Gecici boolean NOT NULL DEFAULT false, Silindi boolean NOT NULL DEFAULT false);
-- bill header: Tutar is the lines' total, Bakiye what remains to pay (p_RestaurantAdisyonTutarGuncellePDA)
CREATE TABLE RestaurantAdisyonUst (ID serial PRIMARY KEY, MasaID int NOT NULL, AdisyonNo varchar(20) NOT NULL,
  CariID int, CariKod varchar(50), CariIsim varchar(200), CariAdres varchar(500), Aciklama varchar(500), KisiSayisi int NOT NULL DEFAULT 1,
  KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP, KayitYapanKullanici varchar(50),
  Acik boolean NOT NULL DEFAULT true, IptalEdildi boolean NOT NULL DEFAULT false, Silindi boolean NOT NULL DEFAULT false,
  Tutar numeric(18,4) NOT NULL DEFAULT 0, Bakiye numeric(18,4) NOT NULL DEFAULT 0, Garsoniye numeric(18,4) NOT NULL DEFAULT 0,
  Yazdirildi boolean NOT NULL DEFAULT false, GarsonCagirildi boolean NOT NULL DEFAULT false, HesapIstendi boolean NOT NULL DEFAULT false,
  Onaylandi boolean NOT NULL DEFAULT false, MesajBildirim boolean NOT NULL DEFAULT false);
-- bill line: Indirim is a percentage (100 = treat), IndirimTutari an amount off; a moved line is Aktarildi (and Silindi)
CREATE TABLE RestaurantAdisyonKalem (ID serial PRIMARY KEY, MasaID int NOT NULL, AdisyonNo varchar(20) NOT NULL,
  StokID int, StokKod varchar(50), StokIsim varchar(200), Birim varchar(20),
  Miktar numeric(18,4) NOT NULL DEFAULT 0, Fiyat numeric(18,4) NOT NULL DEFAULT 0, Tutar numeric(18,4) NOT NULL DEFAULT 0,
  Indirim numeric(18,4) NOT NULL DEFAULT 0, IndirimTutari numeric(18,4) NOT NULL DEFAULT 0,
  IndirimliTutar numeric(18,4) GENERATED ALWAYS AS (CASE WHEN Indirim >= 100 THEN 0 ELSE Tutar - IndirimTutari END) STORED,
  CariIskontoTutari numeric(18,4) NOT NULL DEFAULT 0, OdenenMiktar numeric(18,4) NOT NULL DEFAULT 0, YazdirilanMiktar numeric(18,4) NOT NULL DEFAULT 0,
  Mars boolean NOT NULL DEFAULT false, Aciklama varchar(500), IkramAciklamasi varchar(500), SilmeAciklamasi varchar(500),
  KayitYapanKullanici varchar(50), KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
  DuzenlemeYapanKullanici varchar(50), DuzenlemeTarihi timestamp DEFAULT LOCALTIMESTAMP,
  Silindi boolean NOT NULL DEFAULT false, Aktarildi boolean NOT NULL DEFAULT false);
-- a menu line's components (KalemAltID: RestaurantUrunGrubuKalem row; KalemAltIDDegisen: the option chosen instead)
CREATE TABLE RestaurantAdisyonKalemAlt (ID serial PRIMARY KEY, MasaID int, AdisyonNo varchar(20), KalemID int NOT NULL, KalemAltID int,
  KalemAltIDDegisen int, Tip varchar(20), Aktif boolean NOT NULL DEFAULT true, Yazdirildi boolean NOT NULL DEFAULT false);
-- payments: rows against the bill (KalemID NULL) or against a line (KalemID, Miktar: the quantity paid)
CREATE TABLE RestaurantOdemeKaydet (ID serial PRIMARY KEY, MasaID int, AdisyonNo varchar(20), KalemID int, Miktar numeric(18,4),
  Tutar numeric(18,2) NOT NULL DEFAULT 0, OdemeTipi int NOT NULL DEFAULT 0, BankaHesapID int, CariID int,
  KayitYapanKullanici varchar(50), KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP);
-- HesapTuru 'KrediKarti': the accounts card payments go to
CREATE TABLE BankaHesaplari (ID serial PRIMARY KEY, HesapKodu varchar(50), HesapAdi varchar(200), HesapTuru varchar(50));
CREATE TABLE RestaurantMesajlar (ID serial PRIMARY KEY, MasaID int, AdisyonNo varchar(20), Mesaj varchar(4000), KullaniciAdi varchar(50),
  KayitTarihi timestamp NOT NULL DEFAULT LOCALTIMESTAMP);

-- the last bill number given (p_RestaurantYeniAdisyonAc counts on from it)
INSERT INTO Parametreler (Modul, ParametreAdi, Deger) VALUES ('Restaurant', 'AdisyonBaslangic', '0');

-- Opens a bill on a table with the next bill number and marks the table occupied.
CREATE FUNCTION p_RestaurantYeniAdisyonAc(masaid int, cariid int DEFAULT NULL, carikod varchar DEFAULT NULL, cariisim varchar DEFAULT NULL,
  aciklama varchar DEFAULT NULL, kisisayisi int DEFAULT 1, kayityapankullanici varchar DEFAULT NULL)
RETURNS TABLE ("ID" int, "AdisyonNo" varchar) LANGUAGE plpgsql AS $$
DECLARE no varchar; yeni int;
BEGIN
  UPDATE Parametreler P SET Deger = (P.Deger::int + 1)::varchar WHERE P.Modul = 'Restaurant' AND P.ParametreAdi = 'AdisyonBaslangic' RETURNING P.Deger INTO no;
  IF no IS NULL THEN RAISE EXCEPTION 'Adisyon no icin parametre bulunamadi.'; END IF;
  INSERT INTO RestaurantAdisyonUst (MasaID, AdisyonNo, CariID, CariKod, CariIsim, Aciklama, KisiSayisi, KayitYapanKullanici)
    VALUES ($1, no, $2, $3, $4, $5, COALESCE($6, 1), $7) RETURNING RestaurantAdisyonUst.ID INTO yeni;
  UPDATE RestaurantMasalar M SET Dolu = true, AdisyonID = yeni WHERE M.ID = $1;
  RETURN QUERY SELECT yeni, no;
END $$;

-- Recalculates a bill's header: Tutar the lines, Bakiye what remains after discounts, treats and payments (returned).
CREATE FUNCTION p_RestaurantAdisyonTutarGuncellePDA(tableid int, billnr varchar) RETURNS numeric LANGUAGE plpgsql AS $$
DECLARE toplam numeric; kalan numeric;
BEGIN
  SELECT COALESCE(SUM(K.Tutar), 0), COALESCE(SUM(K.Tutar - K.IndirimTutari) FILTER (WHERE K.Indirim < 100), 0) INTO toplam, kalan
    FROM RestaurantAdisyonKalem K WHERE K.MasaID = $1 AND K.AdisyonNo = $2 AND NOT K.Silindi AND NOT K.Aktarildi;
  kalan := kalan - (SELECT COALESCE(SUM(O.Tutar), 0) FROM RestaurantOdemeKaydet O WHERE O.MasaID = $1 AND O.AdisyonNo = $2);
  UPDATE RestaurantAdisyonUst U SET Tutar = toplam, Bakiye = kalan WHERE U.MasaID = $1 AND U.AdisyonNo = $2;
  RETURN kalan;
END $$;

-- Splits miktar off a line into a new line (amounts and printed quantity shared out) and returns the new line's ID.
CREATE FUNCTION RestaurantKalemBol(kalemid int, miktar numeric) RETURNS int LANGUAGE plpgsql AS $$
DECLARE r RestaurantAdisyonKalem; pay numeric; yeni int;
BEGIN
  SELECT * INTO r FROM RestaurantAdisyonKalem K WHERE K.ID = $1;
  pay := CASE WHEN r.Miktar = 0 THEN 1 ELSE $2 / r.Miktar END;
  INSERT INTO RestaurantAdisyonKalem (MasaID, AdisyonNo, StokID, StokKod, StokIsim, Birim, Miktar, Fiyat, Tutar, Indirim, IndirimTutari,
      CariIskontoTutari, YazdirilanMiktar, Mars, Aciklama, IkramAciklamasi, KayitYapanKullanici, KayitTarihi, DuzenlemeYapanKullanici, DuzenlemeTarihi)
    VALUES (r.MasaID, r.AdisyonNo, r.StokID, r.StokKod, r.StokIsim, r.Birim, $2, r.Fiyat, round(r.Tutar * pay, 4), r.Indirim, round(r.IndirimTutari * pay, 4),
      round(r.CariIskontoTutari * pay, 4), LEAST(r.YazdirilanMiktar, $2), r.Mars, r.Aciklama, r.IkramAciklamasi, r.KayitYapanKullanici, r.KayitTarihi,
      r.DuzenlemeYapanKullanici, r.DuzenlemeTarihi)
    RETURNING RestaurantAdisyonKalem.ID INTO yeni;
  UPDATE RestaurantAdisyonKalem K SET Miktar = K.Miktar - N.Miktar, Tutar = K.Tutar - N.Tutar, IndirimTutari = K.IndirimTutari - N.IndirimTutari,
      CariIskontoTutari = K.CariIskontoTutari - N.CariIskontoTutari, YazdirilanMiktar = K.YazdirilanMiktar - N.YazdirilanMiktar
    FROM RestaurantAdisyonKalem N WHERE K.ID = $1 AND N.ID = yeni;
  RETURN yeni;
END $$;

-- Adds a line to a bill and returns its ID; with KumuleEt the quantity joins an unprinted line of the same product, unit, price and note.
CREATE FUNCTION p_RestaurantAdisyonKalemEkle(masaid int, adisyonno varchar, stokid int, stokkod varchar DEFAULT NULL, stokisim varchar DEFAULT NULL,
  birim varchar DEFAULT NULL, miktar numeric DEFAULT 1, fiyat numeric DEFAULT 0, tutar numeric DEFAULT NULL, indirim numeric DEFAULT 0,
  aciklama varchar DEFAULT NULL, kayityapankullanici varchar DEFAULT NULL, kumuleet boolean DEFAULT false, orderindex int DEFAULT NULL,
  parentindex int DEFAULT NULL, indirimtutari numeric DEFAULT 0)
RETURNS int LANGUAGE plpgsql AS $$
DECLARE kalem int;
BEGIN
  IF kumuleet THEN
    SELECT K.ID INTO kalem FROM RestaurantAdisyonKalem K
      WHERE K.MasaID = $1 AND K.AdisyonNo = $2 AND K.StokID = $3 AND K.Birim IS NOT DISTINCT FROM $6 AND K.Fiyat = COALESCE($8, 0)
        AND K.Indirim = COALESCE($10, 0) AND COALESCE(K.Aciklama, '') = COALESCE($11, '') AND K.YazdirilanMiktar = 0 AND NOT K.Silindi AND NOT K.Aktarildi
      ORDER BY K.ID LIMIT 1;
  END IF;
  IF kalem IS NOT NULL THEN
    UPDATE RestaurantAdisyonKalem K SET Miktar = K.Miktar + COALESCE($7, 1), Tutar = K.Tutar + COALESCE($9, COALESCE($8, 0) * COALESCE($7, 1)),
        IndirimTutari = K.IndirimTutari + COALESCE($16, 0), DuzenlemeYapanKullanici = $12, DuzenlemeTarihi = LOCALTIMESTAMP
      WHERE K.ID = kalem;
  ELSE
    INSERT INTO RestaurantAdisyonKalem (MasaID, AdisyonNo, StokID, StokKod, StokIsim, Birim, Miktar, Fiyat, Tutar, Indirim, IndirimTutari, Aciklama,
        KayitYapanKullanici, DuzenlemeYapanKullanici)
      VALUES ($1, $2, $3, $4, $5, $6, COALESCE($7, 1), COALESCE($8, 0), COALESCE($9, COALESCE($8, 0) * COALESCE($7, 1)), COALESCE($10, 0), COALESCE($16, 0), $11, $12, $12)
      RETURNING RestaurantAdisyonKalem.ID INTO kalem;
  END IF;
  RETURN kalem;
END $$;

-- Sets a line's price; its amount follows.
CREATE FUNCTION p_RestaurantAdisyonFiyatDegistir(id int, price numeric) RETURNS int LANGUAGE sql AS $$
  UPDATE RestaurantAdisyonKalem K SET Fiyat = $2, Tutar = $2 * K.Miktar, DuzenlemeTarihi = LOCALTIMESTAMP WHERE K.ID = $1 RETURNING K.ID $$;

-- Deletes quantity of a line (all of it when none or not less than the line is given): the deleted part becomes a deleted line with the reason.
-- decreasestock is taken and not used: no stock is moved for restaurant lines here.
CREATE FUNCTION p_RestaurantAdisyonKalemSil(id int, "user" varchar DEFAULT NULL, description varchar DEFAULT NULL, decreasestock varchar DEFAULT NULL,
  quantity numeric DEFAULT NULL) RETURNS int LANGUAGE plpgsql AS $$
DECLARE kalem int := $1;
BEGIN
  IF $5 > 0 AND $5 < (SELECT K.Miktar FROM RestaurantAdisyonKalem K WHERE K.ID = $1) THEN kalem := RestaurantKalemBol($1, $5); END IF;
  UPDATE RestaurantAdisyonKalem K SET Silindi = true, SilmeAciklamasi = $3, DuzenlemeYapanKullanici = $2, DuzenlemeTarihi = LOCALTIMESTAMP WHERE K.ID = kalem;
  RETURN kalem;
END $$;

-- Treats quantity of a line (all of it when none or not less than the line is given): Indirim 100; the bill is recalculated.
CREATE FUNCTION p_RestaurantAdisyonKalemIkram(id int, quantity float8 DEFAULT NULL, "user" varchar DEFAULT NULL, description varchar DEFAULT NULL)
RETURNS int LANGUAGE plpgsql AS $$
DECLARE kalem int := $1; r RestaurantAdisyonKalem;
BEGIN
  IF $2 > 0 AND $2 < (SELECT K.Miktar FROM RestaurantAdisyonKalem K WHERE K.ID = $1) THEN kalem := RestaurantKalemBol($1, $2::numeric); END IF;
  UPDATE RestaurantAdisyonKalem K SET Indirim = 100, IkramAciklamasi = $4, DuzenlemeYapanKullanici = $3, DuzenlemeTarihi = LOCALTIMESTAMP
    WHERE K.ID = kalem RETURNING * INTO r;
  PERFORM p_RestaurantAdisyonTutarGuncellePDA(r.MasaID, r.AdisyonNo);
  RETURN kalem;
END $$;

-- Takes a treat back (Indirim 0); the bill is recalculated.
CREATE FUNCTION p_RestaurantAdisyonIkramGeriAl(id int, "user" varchar DEFAULT NULL, donustarihi varchar DEFAULT NULL) RETURNS int LANGUAGE plpgsql AS $$
DECLARE r RestaurantAdisyonKalem;
BEGIN
  UPDATE RestaurantAdisyonKalem K SET Indirim = 0, IkramAciklamasi = NULL, DuzenlemeYapanKullanici = $2, DuzenlemeTarihi = COALESCE($3::timestamp, LOCALTIMESTAMP)
    WHERE K.ID = $1 RETURNING * INTO r;
  PERFORM p_RestaurantAdisyonTutarGuncellePDA(r.MasaID, r.AdisyonNo);
  RETURN $1;
END $$;

-- Closes a bill and frees its table (a virtual table goes away with it).
CREATE FUNCTION p_RestaurantAdisyonKapat(tableid int, billnr varchar) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  UPDATE RestaurantAdisyonUst U SET Acik = false WHERE U.MasaID = $1 AND U.AdisyonNo = $2;
  UPDATE RestaurantMasalar M SET Dolu = false, AdisyonID = NULL, Silindi = M.Silindi OR M.Gecici
    WHERE M.ID = $1 AND (M.AdisyonID IS NULL OR M.AdisyonID IN (SELECT U.ID FROM RestaurantAdisyonUst U WHERE U.MasaID = $1 AND U.AdisyonNo = $2));
  RETURN $1;
END $$;

-- Moves a bill's payments to another bill.
CREATE FUNCTION p_RestaurantAdisyonOdemeAktar("from" int, frombillnr varchar, "to" int, tobillnr varchar) RETURNS int LANGUAGE sql AS $$
  WITH m AS (UPDATE RestaurantOdemeKaydet O SET MasaID = $3, AdisyonNo = $4 WHERE O.MasaID = $1 AND O.AdisyonNo = $2 RETURNING 1)
  SELECT count(*)::int FROM m $$;

-- Moves transferquantity of a line (at most all of it) to a table's bill as a new line and returns its ID; a line moved whole is marked moved.
CREATE FUNCTION p_RestaurantMasaAktarKalemYeni(id int, transferquantity numeric, "user" varchar DEFAULT NULL, "to" int DEFAULT NULL, billnr varchar DEFAULT NULL)
RETURNS int LANGUAGE plpgsql AS $$
DECLARE yeni int;
BEGIN
  yeni := RestaurantKalemBol($1, LEAST($2, (SELECT K.Miktar FROM RestaurantAdisyonKalem K WHERE K.ID = $1)));
  UPDATE RestaurantAdisyonKalem K SET MasaID = $4, AdisyonNo = $5, DuzenlemeYapanKullanici = $3, DuzenlemeTarihi = LOCALTIMESTAMP WHERE K.ID = yeni;
  IF (SELECT K.Miktar FROM RestaurantAdisyonKalem K WHERE K.ID = $1) <= 0 THEN
    UPDATE RestaurantAdisyonKalem K SET Aktarildi = true, Silindi = true, DuzenlemeYapanKullanici = $3, DuzenlemeTarihi = LOCALTIMESTAMP WHERE K.ID = $1;
    UPDATE RestaurantAdisyonKalemAlt A SET KalemID = yeni, MasaID = $4, AdisyonNo = $5 WHERE A.KalemID = $1;
  END IF;
  RETURN yeni;
END $$;

-- Carries a moved line's payments over to its new line.
CREATE FUNCTION p_RestaurantOdenenKalemleriAktar(kalemid int, kalemyeniid int) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  UPDATE RestaurantAdisyonKalem K SET OdenenMiktar = K.OdenenMiktar + E.OdenenMiktar FROM RestaurantAdisyonKalem E WHERE K.ID = $2 AND E.ID = $1;
  UPDATE RestaurantAdisyonKalem K SET OdenenMiktar = 0 WHERE K.ID = $1;
  UPDATE RestaurantOdemeKaydet O SET KalemID = $2 WHERE O.KalemID = $1;
  RETURN $2;
END $$;

-- Kitchen and bill printing state.
CREATE FUNCTION p_RestaurantAdisyonAdisyonYazdirildiSetEt(tableid int, billnr varchar) RETURNS int LANGUAGE sql AS $$
  UPDATE RestaurantAdisyonUst U SET Yazdirildi = true WHERE U.MasaID = $1 AND U.AdisyonNo = $2 RETURNING U.ID $$;

-- the bill's lines and menu options count as sent to the kitchen
CREATE FUNCTION p_RestaurantAdisyonYazdirilanMiktarSetEtme(tableid int, billnr varchar) RETURNS int LANGUAGE plpgsql AS $$
BEGIN
  UPDATE RestaurantAdisyonKalem K SET YazdirilanMiktar = K.Miktar WHERE K.MasaID = $1 AND K.AdisyonNo = $2 AND NOT K.Silindi AND K.YazdirilanMiktar < K.Miktar;
  UPDATE RestaurantAdisyonKalemAlt A SET Yazdirildi = true WHERE A.MasaID = $1 AND A.AdisyonNo = $2;
  RETURN 0;
END $$;

-- how many lines have a quantity not yet sent to the kitchen
CREATE FUNCTION p_RestaurantAdisyonAdisyonMutfagaYazKontrol(tableid int, billnr varchar) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT count(*)::int FROM RestaurantAdisyonKalem K
  WHERE K.MasaID = $1 AND K.AdisyonNo = $2 AND NOT K.Silindi AND NOT K.Aktarildi AND K.Miktar > K.YazdirilanMiktar $$;

-- how many menu options of live lines were changed and not yet sent to the kitchen
CREATE FUNCTION p_RestaurantAdisyonAdisyonMutfagaYazKalemAltKontrol(tableid int, billnr varchar) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT count(*)::int FROM RestaurantAdisyonKalemAlt A JOIN RestaurantAdisyonKalem K ON K.ID = A.KalemID
  WHERE A.MasaID = $1 AND A.AdisyonNo = $2 AND A.Aktif AND NOT A.Yazdirildi AND NOT K.Silindi $$;

-- everything on the bill goes to the kitchen again; returns the number of lines
CREATE FUNCTION p_RestaurantAdisyonAdisyonMutfagaTekrarYaz(tableid int, billnr varchar) RETURNS int LANGUAGE plpgsql AS $$
DECLARE n int;
BEGIN
  UPDATE RestaurantAdisyonKalem K SET YazdirilanMiktar = 0 WHERE K.MasaID = $1 AND K.AdisyonNo = $2 AND NOT K.Silindi AND NOT K.Aktarildi;
  GET DIAGNOSTICS n = ROW_COUNT;
  UPDATE RestaurantAdisyonKalemAlt A SET Yazdirildi = false WHERE A.MasaID = $1 AND A.AdisyonNo = $2;
  RETURN n;
END $$;

-- A product's (stock ID's) units with their sale prices, as "unit / price": its base unit first, then its other units.
CREATE FUNCTION p_HizliSatisUrunListesiBirimGetir(hizlisatisurunid int) RETURNS TABLE ("OlcuBirimi" varchar) LANGUAGE sql STABLE AS $$
  SELECT (B.Birim || ' / ' || COALESCE((SELECT F.Tutar FROM StokFiyatlar F WHERE F.StokID = $1 AND F.BirimKodu = B.Birim AND F.Tip = 'S'
    ORDER BY F.Sira LIMIT 1), 0)::numeric(18,2))::varchar
  FROM (SELECT S.OlcuBirimi AS Birim, 0 AS Sira, 0 AS ID FROM Stoklar S WHERE S.StokID = $1 AND S.OlcuBirimi IS NOT NULL
        UNION ALL SELECT SB.BirimKodu, 1, SB.ID FROM StokBirim SB JOIN Stoklar S ON S.StokID = SB.StokID
        WHERE SB.StokID = $1 AND SB.BirimKodu IS DISTINCT FROM S.OlcuBirimi) B
  ORDER BY B.Sira, B.ID $$;
