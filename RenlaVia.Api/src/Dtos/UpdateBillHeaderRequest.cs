/*
 * Header update body. The customer must exist, and PersonCount defaults to 1 when omitted.
 */
namespace RenlaVia.Api.Dtos;

public class UpdateBillHeaderRequest
{
    public int CustomerID { get; set; } = default!;
    public string? Description { get; set; } = default!;
    public int PersonCount { get; set; } = 1;
}
