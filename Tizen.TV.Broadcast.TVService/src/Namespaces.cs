// Namespaces some bridges import (AVControl, DataControl, ReferenceCount) although they use no
// type of them.
namespace Tizen.TV.Broadcast.TVService.Exceptions
{
}

namespace Tizen.TV.Broadcast.TVService.MarshalHelpers
{
}
