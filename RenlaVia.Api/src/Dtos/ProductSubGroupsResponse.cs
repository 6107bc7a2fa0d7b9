/*
 * Wraps a sequence of product sub-groups in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class ProductSubGroupsResponse
{
    public IEnumerable<ProductSubGroup> Result { get; set; } = default!;
}
