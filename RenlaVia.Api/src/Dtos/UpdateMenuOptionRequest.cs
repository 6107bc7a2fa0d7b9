/*
 * Identifies the bill item, product group, menu option and sub-item that UpdateMenuOptionAsync
 * receives, in that order.
 */
namespace RenlaVia.Api.Dtos;

public class UpdateMenuOptionRequest
{
    public int ItemID { get; set; } = default!;
    public int ProductGroupID { get; set; } = default!;
    public int MenuOptionID { get; set; } = default!;
    public int SubItemID { get; set; } = default!;
    public decimal Price { get; set; } = default!;
}
