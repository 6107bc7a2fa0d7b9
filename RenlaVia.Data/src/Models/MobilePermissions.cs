/*
 * Lists one user's permissions, keyed by user ID and company code. They cover cancelling items,
 * printed items or tables, changing prices, collecting payments, discounts, treats, printing,
 * transfers, viewing quantities, managing all tables and reprinting.
 */
namespace RenlaVia.Data.Models;

public class MobilePermissions
{
    public int Uid { get; set; }
    public string CompanyCode { get; set; }
    public bool IsMobileUser { get; set; }
    public bool AllowCancel { get; set; }
    public bool AllowCancelPrinted { get; set; }
    public bool AllowCancelTable { get; set; }
    public bool AllowChangePrice { get; set; }
    public bool AllowCollectPayment { get; set; }
    public bool AllowDiscount { get; set; }
    public bool AllowOfferTreat { get; set; }
    public bool AllowPrintCheck { get; set; }
    public bool AllowTransferTable { get; set; }
    public bool AllowViewQuantity { get; set; }
    public bool AllowManageAllTables { get; set; }
    public bool AllowReprint { get; set; }
}
