/*
 * Wraps a sequence of tables in one Result property.
 */
using RenlaVia.Data.Models;

namespace RenlaVia.Api.Dtos;

public class TablesResponse
{
    public IEnumerable<Table> Result { get; set; } = default!;
}
