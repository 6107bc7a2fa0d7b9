/*
 * Wraps a sequence of product groups in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class ProductGroupsResponse
{
    public IEnumerable<ProductGroup> Result { get; set; } = default!;
}
