using System;

namespace MineTra.MyClass
{
    /// <summary>
    /// A view column as sp_columns lists it. It is kept in the constraint table that a report saves,
    /// so it is serializable, and lists show it by its name.
    /// </summary>
    [Serializable]
    public class YKKolon
    {
        public string KolonIsmi { get; set; }
        public YKKolonTipi KolonTipi { get; set; }
        public int Uzunluk { get; set; }

        public override string ToString()
        {
            return KolonIsmi;
        }
    }
}
