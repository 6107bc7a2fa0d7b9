/*
 * Wraps a sequence of product description strings as Result.
 */
namespace RenlaVia.Api.Dtos;

public class ProductDescriptionsResponse
{
    public IEnumerable<string> Result { get; set; } = default!;
}
