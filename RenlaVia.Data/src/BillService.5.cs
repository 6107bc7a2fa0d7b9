using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.DTOs;
using Microsoft.Data.SqlClient;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        private static string GetQuantityText(dynamic val1, dynamic val2)
        {
            decimal num = ((decimal?)val1).GetValueOrDefault();
            decimal num2 = ((decimal?)val2).GetValueOrDefault();

            // Total includes the extra, so it is subtracted out: val1 150.00, val2 50.00 shows
            // "100.00 (+50.00)".
            num -= num2;
            string e = num.ToString("#,##0.00");

            // Zero or negative extras are not shown.
            if (num2 > 0)
                e += $" (+{num2:#,##0.00})";

            return e;
        }
    }
}
