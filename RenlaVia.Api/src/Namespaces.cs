// A namespace ProductController and TableController name in using lines only (an empty one in another assembly is not seen).
namespace RenlaVia.Data.Dtos { }
