/*
 * Reads customer rows from the Cariler table through Dapper and maps them onto Customer objects.
 * The list, single-record and balance lookups each run one query on the shared connection. The
 * default lookup first gets a configured ID from ParamService and then reuses GetAsync. Rows come
 * back as dynamic objects, so a wrong column name fails only when it is read at runtime.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using RenlaVia.Data.Models;

namespace RenlaVia.Data.Services
{
    public class CustomerService
    {
        /// <summary>
        /// The caller supplies the connection, and every method here uses it without opening or
        /// disposing it.
        /// </summary>
        private IDbConnection _db;
        public CustomerService(IDbConnection db)
        {
            _db = db;
        }

        public async Task<IEnumerable<Customer>> GetListAsync()
        {
            var customers = await _db.QueryAsync(@"
            SELECT 
                CariID, 
                CariKod, 
                CariIsim
            FROM Cariler (NOLOCK)
            ORDER BY CariIsim");
            // Select is deferred, so each Customer is built when the result is enumerated, not
            // inside this method.
            return customers.Select(c => new Customer
            {
                ID = c.CariID,
                Code = c.CariKod,
                Name = c.CariIsim
            });
        }

        public async Task<Customer?> GetAsync(int customerID)
        {
            var row = await _db.QueryFirstOrDefaultAsync(@"
            SELECT 
                CariID, 
                CariKod, 
                CariIsim,
                VergiDairesi,
                VergiNumarasi,
                Telefon1,
                Il,
                Ilce, 
                Ulke
            FROM Cariler (NOLOCK)
            WHERE CariID = @CariID", new { CariID = customerID });
            // An unknown ID gives null rather than an exception.
            if (row == null) return null;
            return new Customer
            {
                ID = row.CariID,
                Code = row.CariKod,
                Name = row.CariIsim,
                TaxOffice = row.VergiDairesi,
                TaxNumber = row.VergiNumarasi,
                Phone = row.Telefon1,
                city = row.Il,
                district = row.Ilce,
                country = row.Ulke
            };

        }
        public async Task<Customer?> GetDefaultAsync()
        {
            // ParamService is built on the same connection each time this is called.
            var paramService = new ParamService(_db);
            var customerID = await paramService.GetDefaultCustomerID();
            // A missing default ID becomes 0, so the lookup runs with CariID 0 and returns null
            // unless a row with that ID exists.
            return await GetAsync(customerID ?? 0);
        }

        public async Task<Customer?> FindBalanceAsync(string customerCode)
        {
            // dbo.CariBakiye computes the balance on the server. If several rows share a code,
            // only the first one returned is used.
            var customer = await _db.QueryFirstOrDefaultAsync(@"
            SELECT 
	             C.CariID, C.CariKod, C.CariIsim, dbo.CariBakiye(C.CariID) AS Bakiye
	        FROM Cariler AS C(NOLOCK)
	        WHERE C.CariKod = @CariKodu", new { CariKodu = customerCode });


            if (customer == null) return null;

            // Replace removes the minus sign, so -1234.5 and 1234.5 give the same text, such as
            // 1,234.50 TL under an en-US culture. Balance keeps the sign.
            return new Customer
            {
                ID = customer.CariID,
                Code = customer.CariKod,
                Name = customer.CariIsim,
                Balance = customer.Bakiye,
                BalanceFormated = customer.Bakiye.ToString("#,##0.00 TL").Replace("-", "")
            };

        }

    }
}
