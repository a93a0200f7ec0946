// Namespaces the services import for types that none of the files name yet; declared here so
// those using directives resolve.
namespace Telteno.Core.Serialization
{
}

namespace Telteno.Core.Interfaces
{
}

namespace Telteno.Core.Client.Converters
{
}
