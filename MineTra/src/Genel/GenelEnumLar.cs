/*
 * Declares four enums with no logic; only GrupKoduTur fixes every number explicitly, while the
 * other three number their members by declaration order.
 */
namespace MineTra.Genel
{
    /// <summary>
    /// Values are fixed explicitly, so reordering these lines keeps each member's number; a new
    /// member needs its own unused value, the next free one being 40.
    /// </summary>
    public enum GrupKoduTur
    {
        /// <summary>
        /// Values run from 1 to 39 with no gaps and none at zero, so an uninitialized GrupKoduTur
        /// field holds 0, which names no member and for which Enum.IsDefined returns false.
        /// </summary>
        GrupKodu1 = 1,
        GrupKodu2 = 2,
        GrupKodu3 = 3,
        GrupKodu4 = 4,
        GrupKodu5 = 5,
        GrupKodu6 = 6,
        PlasiyerGrupKodu = 7,
        StokMarka = 8,
        StokModel = 9,
        StokRenk = 10,
        StokBeden = 11,
        StokKalite = 12,        
        CariGrupKodu1 = 13,
        CariGrupKodu2 = 14,
        CariGrupKodu3 = 15,
        CariGrupKodu4 = 16,
        CariGrupKodu5 = 17,
        CariGrupKodu6 = 18,
        FaturaGrupKodu1 = 19,
        FaturaGrupKodu2 = 20,
        HizmetGrupKodu1 = 21,
        HizmetGrupKodu2 = 22,
        HizmetGrupKodu3 = 23,
        KasaGrupKodu1 = 24,
        MasrafFisiGrupKodu1 = 25,
        BankaHareketGrupKodu1 = 26,
        BankaHEVGRupKodu1 = 27,
        RandevuGrupKodu = 28,
        HizliSatis_Kategori = 29,
        CariHareketiGrupKodu1 = 30,
        CekSenet = 31,
        StokHareketGrupKodu1 = 32,
        RestaurantMasaKategori = 33,
        RestaurantUrunKategori = 34,
        RestaurantUrunAciklamalari = 35,
        RestaurantUrunKategoriAlt = 36,
        RestaurantMasaIcKategori = 37,
        DepoTransferKodu = 38,
        RestaurantMasaAciklama = 39

    }

    /// <summary>
    /// Implicit values 0 to 3 in declaration order, so Cari is also the default value of an
    /// uninitialized ModulTipi.
    /// </summary>
    public enum ModulTipi
    {
        Cari,
        CariHareketi,
        Stok,
        StokHareketi
    }

    /// <summary>
    /// TL is 0 and Doviz is 1, so TL is the default value.
    /// </summary>
    public enum KasaIslemSirasi
    {
        TL,
        Doviz
    }

    /// <summary>
    /// Only GenelAyarlar has an explicit value; each later member is one more than the one before
    /// it, for example CariKarti is 5 after the five entries above it. Inserting or removing a
    /// member shifts the number of every member that follows, so any value kept as a number would
    /// then resolve to a different member, while appending at the end avoids that.
    /// </summary>
    public enum MenuIslem
    {
        GenelAyarlar=0,
        ProgramBilgisi,
        KullaniciAyarlari,
        FaturaAktarimAyarlari,
        SubeFaturaCek,

        CariKarti,
        CariListesi,
        MusteriListesi,

        CariHareketleri,
        CariHareketListesi,
        CariVirman,

        CariHizliBul,
        CariNotlar,

        StokKarti,
        ModelKarti,
        StokListesi,
        ModelListesi,
        StokHareketi,
        StokBirlestirme,
        StokEtiketBasimi,
        StokSayim,
        HizmetKaydi,
        StokAylikHaftalikRaporu,
        KritikStokRaporu,
        DetayliKritikStokRaporu,

        DovizTanimlama,
        KurGirisi,

        KasaTanimlama,
        KasaHareketleri,
        KasaHareketListesi,
        KasaTransferi,

        SatisFaturasi,
        AlisFaturasi,
        SatisIrsaliyesi,
        AlisIrsaliyesi,
        
        AlinanSiparis,
        VerilenSiparis,
        
        CekSenetGirisi,
        BankaTanimlama,

        ServisKayit1,
        ServisKayit2,
        FisDurumTanimlama,
        ServisRandevuKaydi,

        DepoTanimlama,
        PlasiyerKayit,

        MasrafFisi,
        MasrafFisListesi,

        HizmetListesi,
        StokHareketListesi,
        FaturaListesi,
        IrsaliyeListesi,

        HesapListesi,
        BankaHavale,
        BankaHareketi,

        OzelAlanTanimlama,
        Dizayn,

        ServisFisiListesi,
        ServisRandevuListesi,

        CariRehber,
        StokRehber,

        OturumuKapat,

        Kisayol,
        HizliSatis,
        SeriBakiyeRaporu,
        StokFiyatListesi,
        
        CekSenet,
        CekSenetListesi,
        HizliSatisUrunListesi,

        MusteriSiparisi, 
        SaticiSiparisi,
        SiparisListesi,
        TalepTeklifListesi,
        
        AmbarCikis,
        AmbarGiris,
        AmbarListesi,

        DepoTransferi,
        DepoTransferListesi,

        Kredi,
        CariHareketDokumu,
        CariYaslandirmaRaporu,
        CariGenelBorCAlacakRaporu,
        BABSRaporu,

        StokListeFiyatlari,
        AmbarGirisCikisListesi,
        /// <summary>
        /// The leading-comma layout from here on does not change numbering; each member still takes
        /// the previous value plus one.
        /// </summary>
        StokMaliyetOlusturma
        , StokHareketDokumu
        ,StokSatisRaporu
        ,IslemGormeyenStokRaporu
        ,StokGenelKarlilikRaporu
        ,StokEnvanterRaporu
        ,HizmeRaporu
        ,DepoKayit
        ,DepolarArasiTransfer
        ,KasaGenelDurumRaporu
        ,KasaDefteri
        ,FaturaDokumRaporu
        ,StokBazliFaturaRaporu
        ,FaturasiKesilmisIrsaliyeRaporu
        ,KdvDurumRaporu
        ,TeslimDetayliSiparisRaporu
        ,Restaurant
        ,GunSonuRaporu
        ,GunSonuRaporuAyrintili
        ,GunSonuRaporu2
        ,BankaHareketDokumu
        ,ReCeteKaydi,
        SerbesturetimSonuKaydi
        ,ReCeteListesi,
        FaturaKdvDurumRaporu
        ,StokSayimRaporu
        ,StokKarlilikRaporuGercek
        ,GenelStokKarlilikRaporu
        ,IslemGosmeyenCariRaporu
        ,RouteListesi,
        Talep,
        Teklif,
        FinansalIslemMerkezi,
        IslemRaporu,
        GrafikselIslemRaporu
        ,CariFinansalAnaliz,
        StokFinansalAnaliz
        ,SMSGonderim
        ,SMSListe,
        TopluIrsaliyeFaturalastirma
        ,TaksitliSatis,
        TaksitAlacakRaporu,
        TaksitBorcRaporu
        ,RenkBedenBoyutListesi,
        RenkBedenBoyutGruplari,
        /// <summary>
        /// Last member; appending after it leaves every existing value unchanged.
        /// </summary>
        StokFiyatDegisenler
    }

    

}
