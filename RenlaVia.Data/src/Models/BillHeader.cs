/*
 * Holds one bill's header. It covers the bill number and table, the customer's details and
 * discount, the number of people and the creation data. It also holds status flags (canceled,
 * deleted, printed, approved, waiter called, bill requested), the total and remaining amounts, and
 * the waiter fee.
 */
namespace RenlaVia.Data.Models;

public class BillHeader
{
    public int BillID { get; set; }
    public string BillNr { get; set; }
    public int TableID { get; set; }
    public string TableName { get; set; }
    public int? CustomerID { get; set; }
    public string CustomerCode { get; set; }
    public string CustomerName { get; set; }
    public string CustomerAddress { get; set; }
    public decimal CustomerDiscount { get; set; }
    public string Description { get; set; }
    public int NumberOfPeople { get; set; }
    public DateTime? CreatedAt { get; set; }
    public string CreatedBy { get; set; }
    public bool Canceled { get; set; }
    public bool Deleted { get; set; }
    public decimal Total { get; set; }
    public decimal Remaining { get; set; }
    public bool Printed { get; set; }
    public decimal WaiterFee { get; set; }
    public bool WaiterCalled { get; set; }
    public bool BillRequested { get; set; }
    public bool Approved { get; set; }
    /// <summary>
    /// Both counts are nullable, so an unknown count stays null instead of becoming 0.
    /// </summary>
    public int? ItemCount { get; set; }
    public int? PrintItemCount { get; set; }
}
