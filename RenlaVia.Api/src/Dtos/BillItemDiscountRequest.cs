/*
 * Carries one discount amount for a bill item, as a double.
 */
namespace RenlaVia.Api.Dtos;

public class BillItemDiscountRequest
{
    public double DiscountAmount { get; set; } = default!;
}
