namespace MineTra
{
    public class IDOzelParametreler
    {
        public object Genel { get; set; }
        private bool _SonSatisFiyatiniGetir;
        public bool SonSatisFiyatiniGetir
        {
            get { return _SonSatisFiyatiniGetir; }
            set { _SonSatisFiyatiniGetir = value; }
        }

        private bool _TeslimCarideAltCarileriGetir;
        public bool TeslimCarideAltCarileriGetir
        {
            get { return _TeslimCarideAltCarileriGetir; }
            set { _TeslimCarideAltCarileriGetir = value; }
        }
    }
}
