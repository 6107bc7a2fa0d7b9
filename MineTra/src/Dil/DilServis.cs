/*
 * Holds nine settable string properties and no logic; every value, whatever its property name
 * suggests, is kept as plain text with no parsing or checks.
 */
namespace MineTra.Dil
{
    public class DilServis
    {
        public string PlakaNo { get; set; }
        public string IMEINumarasi { get; set; }
        public string SeriNumarasi { get; set; }
        public string SatinAlmaTarihi { get; set; }
        public string BitisTarihi { get; set; }
        public string IslemSonrasiGarantiDurumu { get; set; }
        public string Aksesuar { get; set; }
        public string UrunileIlgiliSikayet { get; set; }
        public string FizikselDurumuPersonelGorusu { get; set; }
    }
}
