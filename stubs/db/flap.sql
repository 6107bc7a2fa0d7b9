-- Stand-in for the ERP's system ("Flap") database (SQL Server): users, the phones' permissions and the licence rows that 002 reads.
CREATE TABLE Kullanici (ID serial PRIMARY KEY, KullaniciAdi varchar(50) NOT NULL, Parola varchar(100), Adi varchar(100), Soyadi varchar(100),
  Aktif boolean NOT NULL DEFAULT true);
-- one row per user name; SetPermissionAsync inserts a row with one permission set
CREATE TABLE MobilYetkiler (ID serial PRIMARY KEY, Uid int, KullaniciAdi varchar(50) NOT NULL,
  MobilKullanici boolean NOT NULL DEFAULT false, IptalEdebilsin boolean NOT NULL DEFAULT false, YazdirilaniIptalEdebilsin boolean NOT NULL DEFAULT false,
  MasaIptalEdebilsin boolean NOT NULL DEFAULT false, FiyatDegistirebilsin boolean NOT NULL DEFAULT false, HesapAlabilsin boolean NOT NULL DEFAULT false,
  IndirimYapabilsin boolean NOT NULL DEFAULT false, IkramYapabilsin boolean NOT NULL DEFAULT false, HesapYazdirabilsin boolean NOT NULL DEFAULT false,
  MasaAktarabilsin boolean NOT NULL DEFAULT false, MiktarGorebilsin boolean NOT NULL DEFAULT false,
  TumMasalaraMudehaleEdebilsin boolean NOT NULL DEFAULT false, TekrarYazdirabilsin boolean NOT NULL DEFAULT false);
-- licence rows: Kod and Deger are encrypted, Deger2 'Y' marks a row in force
CREATE TABLE Lisans (ID serial PRIMARY KEY, Kod varchar(500), Deger varchar(500), Deger2 varchar(10));
