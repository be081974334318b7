/*
 * Keeps one shared object holding two string maps and a flag, which every caller reaches through
 * GetInstance.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class SourceData
    {
        internal static SourceData GetInstance()
        {
            return instance;
        }

        internal Dictionary<string, string> MbrChangedList { get; set; } = new Dictionary<string, string>();
        internal bool ComponentIDChanged { get; set; } = false;

        internal Dictionary<string, string> SourceCache { get; set; } = new Dictionary<string, string>();

        private SourceData()
        {

        }

        ~SourceData()
        {
        }

        /// <summary>
        /// Built once during type initialization; the private constructor blocks other instances,
        /// so every caller sees the same maps.
        /// </summary>
        private static readonly SourceData instance = new SourceData();
    }
}
