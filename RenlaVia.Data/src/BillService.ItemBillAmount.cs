using Dapper;
using System;
using System.Threading.Tasks;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        public async Task<decimal> UpdateItemBillAmountAsync(int itemID)
        {
            var item = await GetItemAsync(itemID);

            // A missing line returns zero, so callers cannot tell it apart from a check with
            // nothing owed.
            if (item == null)
                return 0;

            // The amount is looked up by the line's MasaID and AdisyonNo, not by itemID.
            return await UpdateAmountAsync(item.MasaID, item.AdisyonNo);
        }
    }
}
