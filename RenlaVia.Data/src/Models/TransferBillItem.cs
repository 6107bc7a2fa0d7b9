/*
 * Pairs an item's current quantity with the quantity to transfer.
 */
namespace RenlaVia.Data.Models;

public class TransferBillItem
{
    public int ID { get; set; }
    public string Name { get; set; }
    public decimal Quantity { get; set; }
    public decimal TransferQuantity { get; set; }
}
