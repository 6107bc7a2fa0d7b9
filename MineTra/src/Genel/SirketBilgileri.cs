/*
 * Defines plain data holders with no behaviour of their own. SirketBilgileri groups company, user
 * and branch fields together with a connection string and references to parameter and permission
 * objects. GenelParametre carries general settings as properties over private fields, and Uyarilar
 * holds four simple values. Nothing here loads or validates anything: every property starts at its
 * type default (null, false, 0 or '\0') until other code assigns it.
 */
namespace MineTra.Genel
{
    /// <summary>
    /// Every member is an auto-property with a public setter, so any holder of an instance can
    /// change values such as BaglantiCumlesi or KullaniciID after the instance is filled. The int
    /// properties read 0 and the string properties null until they are set.
    /// </summary>
    public class SirketBilgileri
    {
        public string SirketIsmi { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string SirketKodu { get; set; }
        public string KullaniciAdi { get; set; }
        public int KullaniciID { get; set; }
        public int SubeID { get; set; }
        public int SubeKodu { get; set; }
        public string SubeIsmi { get; set; }
        public int CalismaYili { get; set; }
        public IDGenelParametreler Parametreler { get; set; }
        public IDOzelParametreler ozelParametreler { get; set; }
        public string LisansKodu { get; set; }
        public string Departman { get; set; }
        public string BaglantiCumlesi { get; set; }
        /// <summary>
        /// yetki stays null until it is assigned, so code reading it must allow for null.
        /// </summary>
        public Yetki yetki { get; set; }                                 
    }
    /// <summary>
    /// Mixes auto-properties with properties over explicit private fields. Both kinds only store
    /// and return the value with no checks, so the two styles behave the same to callers.
    /// </summary>
    public class GenelParametre
    {
        public bool OivKullan { get; set; }
        /// <summary>
        /// These three values, like BakiyeOndalik below, are strings and not numbers, so any
        /// numeric use needs parsing and a null check first.
        /// </summary>
        private string _Ondalik;
        private string _OndalikFiyat;
        private string _GenelToplamOndalik;
        /// <summary>
        /// Typed as char rather than bool, unlike its neighbours; its default is '\0', so code
        /// comparing it must use character values.
        /// </summary>
        private char _StokKodunuOtomatikVer;
        private bool _BarkodKodunuOtomatikVer;
        private bool _SeriTakibi;
        private bool _Varsayilan_EksiBakiyeUyarisi;
        private bool _Varsayilan_EksiBakiyedeDurdur;
        private bool _Varsayilan_LimitAsimindaUyar;
        private bool _Varsayilan_LimitAsimindaDurdur;
        private string _Varsayilan_OlcuBirimi;
        private bool _DepoKullan;
        private bool _AlisveSatistaHizliSatisKullan;
        private bool _IkinciBirimFiyatiniVarsayilanBirimdenHesapla;
        private bool _birimBarkodSatisFiyatinaGore;
        private bool _OtvKullan;
        private string _VarsayilanDepo;
        private bool _FormulKullan;
        private string _FormulEsitlik;
        private string _FormulDegeri;
        public string VarsayilanKdvOrani { get; set; }
        public bool AltSatirdaAramayaKonumlan { get; set; }
        public bool IrsaliyeStokCariIsleEngelle { get; set; }
        public string BakiyeOndalik { get; set; }
        /// <summary>
        /// The identifier contains the non-ASCII letter ı, so it must be written exactly that way;
        /// spelling it with a plain i names a different member.
        /// </summary>
        public bool IrsaliyedeKısmiFaturalandirma { get; set; }
        private bool _HizliCariLimitKontrol;
        private bool _HizliCariLimitAsimindaDurdur;
        public bool DepoKullan
        {
            get { return _DepoKullan; }
            set { _DepoKullan = value; }
        }
        public bool HizliCariLimitKontrol
        {
            get { return _HizliCariLimitKontrol; }
            set { _HizliCariLimitKontrol = value; }
        }

        public bool HizliCariLimitAsimindaDurdur
        {
            get { return _HizliCariLimitAsimindaDurdur; }
            set { _HizliCariLimitAsimindaDurdur = value; }
        }
        public string Ondalik
        {
            get { return _Ondalik; }
            set { _Ondalik = value; }
        }
        public string OndalikFiyat
        {
            get { return _OndalikFiyat; }
            set { _OndalikFiyat = value; }
        }
        public string GenelToplamOndalik
        {
            get { return _GenelToplamOndalik; }
            set { _GenelToplamOndalik = value; }
        }
        public string VarsayilanDepo
        {
            get { return _VarsayilanDepo; }
            set { _VarsayilanDepo = value; }
        }
        public char StokKodunuOtomatikVer
        {
            get { return _StokKodunuOtomatikVer; }
            set { _StokKodunuOtomatikVer = value; }
        }
        public bool BarkodKodunuOtomatikVer
        {
            get { return _BarkodKodunuOtomatikVer; }
            set { _BarkodKodunuOtomatikVer = value; }
        }
        public bool SeriTakibi
        {
            get { return _SeriTakibi; }
            set { _SeriTakibi = value; }
        }
        public bool Varsayilan_EksiBakiyeUyarisi
        {
            get { return _Varsayilan_EksiBakiyeUyarisi; }
            set { _Varsayilan_EksiBakiyeUyarisi = value; }
        }
        public bool Varsayilan_EksiBakiyedeDurdur
        {
            get { return _Varsayilan_EksiBakiyedeDurdur; }
            set { _Varsayilan_EksiBakiyedeDurdur = value; }
        }
        public bool Varsayilan_LimitAsimindaUyar
        {
            get { return _Varsayilan_LimitAsimindaUyar; }
            set { _Varsayilan_LimitAsimindaUyar = value; }
        }
        public bool Varsayilan_LimitAsimindaDurdur
        {
            get { return _Varsayilan_LimitAsimindaDurdur; }
            set { _Varsayilan_LimitAsimindaDurdur = value; }
        }
        public string Varsayilan_OlcuBirimi
        {
            get { return _Varsayilan_OlcuBirimi; }
            set { _Varsayilan_OlcuBirimi = value; }
        }
        public bool AlisveSatistaHizliSatisKullan
        {
            get { return _AlisveSatistaHizliSatisKullan; }
            set { _AlisveSatistaHizliSatisKullan = value; }
        }
        /// <summary>
        /// Backed by _DinamikStokIsmiKullan, which is declared at the end of the class; field order
        /// in C# has no effect on this.
        /// </summary>
        public bool DinamikStokIsmiKullan
        {
            get { return _DinamikStokIsmiKullan; }
            set { _DinamikStokIsmiKullan = value; }
        }
        public bool IkinciBirimFiyatiniVarsayilanBirimdenHesapla
        {
            get { return _IkinciBirimFiyatiniVarsayilanBirimdenHesapla; }
            set { _IkinciBirimFiyatiniVarsayilanBirimdenHesapla = value; }
        }
        public bool birimBarkodSatisFiyatinaGore
        {
            get { return _birimBarkodSatisFiyatinaGore; }
            set { _birimBarkodSatisFiyatinaGore = value; }
        }
        public bool OtvKullan
        {
            get { return _OtvKullan; }
            set { _OtvKullan = value; }
        }
        public bool FormulKullan
        {
            get { return _FormulKullan; }
            set { _FormulKullan = value; }
        }
        public string FormulEsitlik
        {
            get { return _FormulEsitlik; }
            set { _FormulEsitlik = value; }
        }
        public string FormulDegeri
        {
            get { return _FormulDegeri; }
            set { _FormulDegeri = value; }
        }
        private bool _DinamikStokIsmiKullan;
    }
    /// <summary>
    /// Four auto-properties with no logic: the three int values start at 0 and the bool starts at
    /// false.
    /// </summary>
    public class Uyarilar
    {
        public bool AlinanSiparisProgramGirisindeUyar { get; set; }
        public int AlinanSiparisSaat { get; set; }
        public int AlinanSiparisGrupKodu1 { get; set; }
        public int AlinanSiparisGrupKodu2 { get; set; }
    }

}
