using Dapper;
using System;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        public async Task<decimal> GetLastPaidAmount(int itemID)
        {
            var lastBill = await GetItemAsync(itemID);

            // A missing bill returns zero, so callers cannot tell it apart from a check with
            // nothing owed.
            if (lastBill == null)
                return 0;

            // The amount is looked up by the bill's MasaID and AdisyonNo, not by itemID.
            var remaningBillAmount = await UpdateAmountAsync(lastBill.MasaID, lastBill.AdisyonNo);

            return remaningBillAmount;
        }
    }
}
