using Dapper;
using RenlaVia.Data.Models;
using RenlaVia.Shared.DTOs;
using Microsoft.Data.SqlClient;

namespace RenlaVia.Data.Services
{
    public partial class BillService
    {
        private static string GetQuantityText(dynamic quantity, dynamic paidQuantity)
        {
            decimal unpaid = ((decimal?)quantity).GetValueOrDefault();
            decimal paid = ((decimal?)paidQuantity).GetValueOrDefault();

            // The quantity includes the paid part, so it is subtracted out: quantity 150.00, paidQuantity
            // 50.00 shows "100.00 (+50.00)".
            unpaid -= paid;
            string text = unpaid.ToString("#,##0.00");

            // Zero or negative paid quantities are not shown.
            if (paid > 0)
                text += $" (+{paid:#,##0.00})";

            return text;
        }
    }
}
