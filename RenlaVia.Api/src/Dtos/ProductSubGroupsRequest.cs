/*
 * Asks for the sub-groups of the group whose name is ParentName.
 */
namespace RenlaVia.Api.Dtos;

public class ProductSubGroupsRequest
{
    public string ParentName { get; set; } = default!;
}
