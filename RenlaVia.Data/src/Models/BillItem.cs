/*
 * Holds one line of a bill: the product and unit, quantity, price, total and discount, treat and
 * menu flags, a note, creation and update data, paid and outstanding amounts, print state with the
 * printed quantity, and VAT.
 */
namespace RenlaVia.Data.Models;

public class BillItem
{
    public int ID { get; set; }
    public int TableID { get; set; }
    public string BillNr { get; set; }
    public int ProductID { get; set; }
    public string ProductCode { get; set; }
    public string ProductName { get; set; }
    public string Uom { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// QuantityInt and the Formated strings are stored separately, and nothing in this class keeps
    /// them in step with Quantity, Total or DiscountAmount.
    /// </summary>
    public int QuantityInt { get; set; }
    public string QuantityFormated { get; set; }
    public bool Canceled { get; set; }
    public decimal Price { get; set; }
    public decimal Total { get; set; }
    public decimal Amount { get; set; }
    public string TotalFormated { get; set; }
    public decimal Discount { get; set; }
    public decimal DiscountAmount { get; set; }
    public string DiscountAmountFormated { get; set; }
    public bool IsTreat { get; set; }
    public string Description { get; set; }
    public string CreatedBy { get; set; }
    public DateTime CreateAt { get; set; }
    public DateTime UpdatedAt { get; set; }
    public string UpdatedBy { get; set; }
    public string Hour { get; set; }
    public bool Deleted { get; set; }
    public decimal PaidAmount { get; set; }
    public decimal OutstandingAmount { get; set; }
    public bool IsPrinted { get; set; }
    public decimal PrintedQuantity { get; set; }
    public decimal VAT { get; set; }
    public bool IsMenu { get; set; }
}
