/*
 * Signature for a factory that creates a source component under a parent from an ID and
 * SourceInfo.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    internal delegate Component DelegateCreateSource(Component parent, string sourceID,
                                                        SourceInfo sourceInfo);
}
