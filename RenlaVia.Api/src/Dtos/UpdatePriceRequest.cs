/*
 * Price change body. The endpoint rejects zero or negative prices with 400.
 */
namespace RenlaVia.Api.Dtos;

public class UpdatePriceRequest
{
    public decimal Price { get; set; } = default!;
}
