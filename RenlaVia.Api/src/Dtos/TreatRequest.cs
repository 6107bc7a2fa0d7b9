/*
 * Treat request body. Quantity and Description go to OfferTreatAsync, while the acting user comes
 * from the token.
 */
namespace RenlaVia.Api.Dtos;

public class TreatRequest
{
    public float Quantity { get; set; }
    public string? User { get; set; } = default!;
    public string? Description { get; set; } = default!;
}
