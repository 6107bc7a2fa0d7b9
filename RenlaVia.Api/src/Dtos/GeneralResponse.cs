/*
 * Wraps any single value of type T, given to the primary constructor, as Result.
 */
namespace RenlaVia.Api.Dtos;

public class GeneralResponse<T>(T result)
{
    public T Result { get; set; } = result;
}
