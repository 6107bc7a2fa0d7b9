/*
 * Holds catalog data. Product has a code, name, unit, price with its text form, a menu flag and an
 * optional quantity. ProductGroup says whether it has sub-groups, ProductSubGroup points to its
 * parent by name, and ProductVariant is a named price.
 */
namespace RenlaVia.Data.Models;

public class Product
{
    public int ID { get; set; }
    /// <summary>
    /// ID and ProductID are separate values, and ProductParentID may be null.
    /// </summary>
    public int ProductID { get; set; }
    public int? ProductParentID { get; set; }
    public string ProductCode { get; set; }
    public string ProductName { get; set; }
    public string Uom { get; set; }
    public decimal Price { get; set; }
    public string PriceFormated { get; set; }
    public bool IsMenu { get; set; }
    public decimal? Quantity { get; set; }
    public string QuantityText { get; set; }
}

public class ProductGroup
{
    public int ID { get; set; }
    public string Name { get; set; }
    public bool HasSubGroups { get; set; }
}

public class ProductSubGroup
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string ParentName { get; set; }
}

public class ProductVariant
{
    public string Name { get; set; }
    public decimal Price { get; set; }
    public string PriceFormated { get; set; }
}
