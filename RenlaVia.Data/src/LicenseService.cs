/*
 * Loads license flags from the database into the shared settings singleton. The constructor keeps
 * a connection, and GetLicenseAsync queries rows where Deger2 is 'Y', decrypts each row's code and
 * value, and sets the matching boolean on Settings.Instance.LicenseDetails.
 */
using Dapper;
using RenlaVia.Data.Entities;
using RenlaVia.Shared.Services;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public class LicenseService
    {
        IDbConnection tr;
        public LicenseService(IDbConnection db)
        {
            tr = db;
        }
        public async Task GetLicenseAsync() 
        {
            // Each row becomes a Code/Value pair, and because the list is typed dynamic, the
            // Crypto calls below bind at runtime.
            dynamic sr = (await tr.QueryAsync("select * from Lisans(NOLOCK) Where Deger2 = 'Y'")).Select(l => new { Code = l.Kod, Value = l.Deger }).ToList();
            foreach (var a in sr) 
            {
                string kk = System.Convert.ToString(Crypto.DecryptAES(a.Code, "Modul"));
                string deger = System.Convert.ToString(Crypto.DecryptAES(a.Value, "Yetki"));
                // Codes that match no case are skipped, so their flags keep their prior values.
                // Convert.ToBoolean throws a FormatException on decrypted text other than true or
                // false.
                switch (kk) 
                {
                    case "V3M046":
                        Settings.Instance.LicenseDetails.RestaurantPDAv3 = System.Convert.ToBoolean(deger);
                        break;
                    case "FM044":
                        Settings.Instance.LicenseDetails.FlapStokFiyat = System.Convert.ToBoolean(deger);
                        break;
                    case "FM045":
                        Settings.Instance.LicenseDetails.FlapCariBakiye = System.Convert.ToBoolean(deger);
                        break;

                }
            }
            
        }
    }
}
