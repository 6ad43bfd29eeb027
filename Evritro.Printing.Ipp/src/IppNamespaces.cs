// These namespaces are imported by several files but hold no types of their own.
namespace Evritro.Printing.Ipp.Exceptions
{
}

namespace Evritro.Printing.Ipp.Types
{
}
