/*
 * Asks for a table's bill items and passes a Cached flag alongside.
 */
namespace RenlaVia.Api.Dtos;

public class BillItemsRequest
{
    public int TableID { get; set; } = default!;
    public bool Cached { get; set; } = default!;
}
