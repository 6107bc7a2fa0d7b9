/*
 * Wraps a sequence of bank accounts in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class BankAccountsResponse
{
    public IEnumerable<BankAccount> Result { get; set; } = default!;
}
