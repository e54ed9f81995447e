// Namespaces that files name in using lines but from which they use no type.
namespace DataScience_DotNet.Processors.Abstract { }
namespace DataScience_DotNet.Processors.Convolve { }
namespace DataScience_DotNet.Processors.Filtering { }
namespace DataScience_DotNet.Resources { }
namespace DataScience_DotNet.Common { }
namespace Common.Extensions { }

namespace Common
{
    /// <summary>
    /// Named by a using static line; no member of it is used.
    /// </summary>
    internal static class Num { }
}
