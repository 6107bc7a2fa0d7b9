namespace RenlaVia.Data.Models;

public enum PaymentType
{
    Cash,
    CreditCard
}

public class PaymentInfo
{
    public PaymentType PaymentType { get; set; }
    public decimal Amount { get; set; }
    public int? CreditCardID { get; set; }
}

/// <summary>
/// A credit-card (bank) account a card payment is recorded against.
/// </summary>
public class BankAccount
{
    public int ID { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
}
