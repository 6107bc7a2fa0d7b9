/*
 * Carries a payment amount for a table, an IsCash flag and a CreditCardID that may be null.
 */
namespace RenlaVia.Api.Dtos;

public class PaymentRequest
{
    public int TableID { get; set; } = default!;
    public decimal Amount { get; set; } = default!;
    public bool IsCash { get; set; } = default!;
    public int? CreditCardID { get; set; } = default!;
}
