namespace MineTra
{
    using System;
    
    public class IDGenelParametreler
    {
        public Boolean StokRehberdeFiyatGoster { get; set; }
        public bool PlasiyerUygulamasi { get; set; }
        public bool Yenilikler { get; set; }
        public bool HizliSatisKilitEkraniKullan { get; set; }
        public bool DovizHareketineIsle { get; set; }
        public bool DovizKullan { get; set; }
        public bool DepoKullan { get; set; }
        public bool AnlikAramaCari { get; set; }
        public bool AnlikAramaStok { get; set; }
        public string RenkSiparis { get; set; }
        public string RenkTalep { get; set; }
        public string RenkIrsaliye { get; set; }
        public string RenkFatura { get; set; }
        public string RenkIade { get; set; }
        public string RenkKonsinye { get; set; }
        public string RenkProforma { get; set; }
        public string RenkHizliSatis { get; set; }
        public string RenkRestaurant { get; set; }
        public bool GeciciBelgeKaydi { get; set; }
        public string IkinciVeritabani { get; set; }
        public bool CepRaporlamaKullan { get; set; }
        public string EFaturaKullaniciAdi { get; set; }
        public string EFaturaKullaniciSifre { get; set; }
        public string EFaturaOrtam { get; set; }
        public string EIrsaliyeOrtam { get; set; }
        public bool EFaturaKullan { get; set; }
        public bool InteraktifKullan { get; set; }
        public bool EIrsaliyeKullan { get; set; }
        public bool EFaturaOtomatikGirisYap { get; set; }
        public string VarsayilanEFaturaSeri { get; set; }
        public string VarsayilanEArsivSeri { get; set; }
        public string VarsayilanEIrsaliyeSeri { get; set; }
        public bool EFaturaNotKisminaCariBakiyeEkle { get; set; }
    }
}
