/*
 * Wraps a sequence of customers in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class CustomersResponse
{
    public IEnumerable<Customer> Result { get; set; } = default!;
}
