/*
 * Item update body. A Price of 0 passes validation, but negative prices are rejected with 400.
 */
namespace RenlaVia.Api.Dtos;

public class UpdateBillItemRequest
{
    public decimal Price { get; set; } = default!;
    public decimal Quantity { get; set; } = default!;
    public string? Notes { get; set; } = default!;
}
