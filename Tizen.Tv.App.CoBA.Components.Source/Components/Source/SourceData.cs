/*
 * Keeps one process-wide instance holding two string-to-string dictionaries and a flag, so code
 * that calls GetInstance reads and writes the same state.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class SourceData
    {
        /// <summary>
        /// Built once at type initialization; the private constructor blocks other instances.
        /// </summary>
        private static readonly SourceData instance = new SourceData();
        internal static SourceData GetInstance()
        {
            return instance;
        }

        internal Dictionary<string, string> MbrChangedList { get; set; } = new Dictionary<string, string>();
        internal bool ComponentIDChanged { get; set; } = false;
        /// <summary>
        /// Setters allow replacing a whole dictionary, so callers holding the old reference stop
        /// seeing updates.
        /// </summary>
        internal Dictionary<string, string> SourceCache { get; set; } = new Dictionary<string, string>();
        private SourceData()
        {

        }
        ~SourceData()
        {

        }
    }
}
