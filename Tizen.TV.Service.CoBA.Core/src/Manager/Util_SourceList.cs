/*
 * Carries event payloads: the full source list keyed by string, added, removed and modified keys,
 * MBR-changed pairs, and a current source ID with its service type.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public class SourceListChangedEventArgs
    {
        public Dictionary<string, SourceInfo> sourceInfoList;
        public List<string> addedList;
        public List<string> removedList;
        public List<string> modifiedList;
        public Dictionary<string, string> mbrChangedList;
    }

    public class CurrentSourceEventArgs
    {
        public string sourceID;
        public string sourceServiceType;
    }
}
