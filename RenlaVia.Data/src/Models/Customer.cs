/*
 * Holds a customer's code, name, tax details, phone, location and balance. BalanceFormated is a
 * separately stored text form of the balance.
 */
namespace RenlaVia.Data.Models;

public class Customer
{
    public int ID { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string TaxOffice { get; set; }
    public string TaxNumber { get; set; }
    public string Phone { get; set; }
    public string city { get; set; }
    public string district { get; set; }
    public string country { get; set; }
    public decimal Balance { get; set; }
    public string BalanceFormated { get; set; }
}
