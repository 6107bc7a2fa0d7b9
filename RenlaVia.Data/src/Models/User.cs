/*
 * Holds a user's ID, login name, first and last name, and company code.
 */
namespace RenlaVia.Data.Models;

public class User
{
    public int Uid { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string CompanyCode { get; set; }
}
