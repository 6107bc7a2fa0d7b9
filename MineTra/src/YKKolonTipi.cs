using System;
using Microsoft.Data.SqlClient;
using System.Net.Mime;

namespace MineTra
{
    /// <summary>
    /// Kolonun Veri Tipi Enumeratoru
    /// </summary>
    public enum YKKolonTipi
    {
        /// <summary>
        /// The explicit values start at 1, so the default value 0 is not a valid column type.
        /// </summary>
        Nvarchar=1,
        Bit=2,
        Int=3,
        Decimal=4,
        Datetime=5
    }
}
