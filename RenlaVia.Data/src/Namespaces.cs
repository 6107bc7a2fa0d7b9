// Namespaces that some files name in using lines but that hold no types.
namespace RenlaVia.Data.Entities { }
namespace RenlaVia.Shared.Requests { }
namespace RenlaVia.Shared.Results { }
namespace RenlaVia.Shared.Results.Service { }
namespace RenlaVia.Shared.DTOs { }
namespace RenlaVia.Shared.Constants { }
