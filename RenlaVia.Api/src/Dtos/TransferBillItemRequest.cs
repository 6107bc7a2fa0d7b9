/*
 * Request body listing bill items to transfer. Items defaults to an empty array rather than null.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class TransferBillItemRequest
{
    // Don't mark as nullable, since minimun one item should be selected for transfer.
    public IEnumerable<TransferBillItem> Items { get; set; } = Array.Empty<TransferBillItem>();
}
