/*
 * Plain data carriers for source events: one holds the source info map with added, removed,
 * modified and MBR-changed entries, the other names the current source.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public class SourceListChangedEventArgs
    {
        public Dictionary<string,SourceInfo> sourceInfoList;
        public List<string> addedList;
        public List<string> removedList;
        public List<string> modifiedList;
        public Dictionary<string, string> mbrChangedList;
    }

    public class CurrentSourceEventArgs
    {
        public string sourceID;
    }
}
