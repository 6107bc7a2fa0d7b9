/*
 * Wraps a set of product variants with a count for API responses.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class ProductVariantsResponse
{
    public IEnumerable<ProductVariant> Result { get; set; } = default!;
    public int Count { get; set; } = default!;
}
