/*
 * Reads restaurant-module settings from the Parametreler table through Dapper on the injected
 * connection, and turns the default-customer setting into a customer ID.
 */
using Dapper;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public class ParamService
    {
        private readonly IDbConnection _db;

        public ParamService(IDbConnection db)
        {
            _db = db;
        }

        public async Task<string> GetParamAsync(string key)
        {
            // Returns null when no Restaurant row has that parameter name.
            return await _db.QueryFirstOrDefaultAsync<string>(@"
            SELECT TOP(1) Deger 
            FROM Parametreler 
            WHERE Modul = 'Restaurant' 
              AND ParametreAdi = @Key", new { Key = key });
        }

        public async Task<string> GetDefaultCustomerName()
        {
            return await GetParamAsync("VarsayilanCari");
        }

        public async Task<int?> GetDefaultCustomerID()
        {
            var value = await GetDefaultCustomerName();

            // The setting may match either the customer code or the name; if it is missing, @Value
            // is null, no row matches, and the result is null.
            return await _db.QueryFirstOrDefaultAsync<int?>(@"
            SELECT TOP(1) CariID 
            FROM Cariler 
            WHERE CariKod = @Value 
               OR CariIsim = @Value", new { Value = value });
        }

        public async Task<int> GetIdleTableMinutes()
        {
            string value = await GetParamAsync("RestaurantSonIslemDakika");
            // A missing, non-numeric, zero or negative value falls back to 1440, so "30" gives 30
            // but "-5" gives 1440.
            if (!int.TryParse(value, out int minutes) || minutes <= 0)
                minutes = 1440;

            return minutes;
        }
    }
}
