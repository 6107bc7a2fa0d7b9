/*
 * Wraps a sequence of bill items in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class BillItemsResponse
{
    public IEnumerable<BillItem> Result { get; set; } = default!;
}
