/*
 * Carries one item to add to a table's bill: product, quantity, unit, price, total, discount,
 * creation time, note and menu flag. The default! initializers give each type's default value (0,
 * false, null, DateTime.MinValue), and nothing here checks the values.
 */
namespace RenlaVia.Api.Dtos;

public class AddBillItemRequest
{
    public int TableID { get; set; } = default!;
    public string? BillNr { get; set; } = default!;
    public int ProductID { get; set; } = default!;
    public string? ProductCode { get; set; } = default!;
    public string? ProductName { get; set; } = default!;
    public decimal Quantity { get; set; } = default!;
    public string? Uom { get; set; } = default!;
    public decimal Price { get; set; } = default!;
    public decimal Total { get; set; } = default!;
    public decimal Discount { get; set; } = default!;
    public DateTime CreateAt { get; set; } = default!;
    public string? Description { get; set; } = default!;
    public bool IsMenu { get; set; } = default!;
}
