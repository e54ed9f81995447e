// Namespaces that files import but from which no type is used.
namespace NIRS_brineLix_Framework.Models.Quantities { }
namespace NIRS_brineLix_Framework.Models.Components.Decoding { }
