/*
 * Wraps a sequence of products in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class ProductsResponse
{
    public IEnumerable<Product> Result { get; set; } = default!;
}
