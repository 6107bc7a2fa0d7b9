/*
 * MenuOption is one product with a unit, a quantity and an optional price. MenuOptionGroup ties a
 * product to an item, a sub-item, a parent product and a product group, also with an optional
 * price.
 */
namespace RenlaVia.Data.Models;

public class MenuOption
{
    public int ID { get; set; }
    public int ProductID { get; set; }
    public string ProductName { get; set; }
    public string Uom { get; set; }
    public decimal? Price { get; set; }
    public decimal Quantity { get; set; }
}

public class MenuOptionGroup
{
    public int ItemID { get; set; }
    public int SubItemID { get; set; }
    public string ProductName { get; set; }
    public string Uom { get; set; }
    public decimal Quantity { get; set; }
    public decimal? Price { get; set; }
    public int ParentProductID { get; set; }
    public int ProductGroupID { get; set; }
}
