/*
 * Carries the name for a new virtual table, which may be null.
 */
namespace RenlaVia.Api.Dtos;

public class CreateVirtualTableRequest
{
    public string? Name { get; set; } = default!;
}
