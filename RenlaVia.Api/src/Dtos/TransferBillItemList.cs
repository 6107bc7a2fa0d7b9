/*
 * Lists items to transfer. Items starts as an empty array, so it is not null by default.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class TransferBillItemList
{
    public IEnumerable<TransferBillItem> Items { get; set; } = Array.Empty<TransferBillItem>();
}
