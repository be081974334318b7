using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data adapter of a GridView: groups of data objects, addressed by group and item index,
    /// with the same calls as a LinearBridge (item views, their sizes, group titles, focus looks).
    /// </summary>
    public class GridBridge : LinearBridge
    {
        public GridBridge() : base()
        {
        }

        public GridBridge(List<List<object>> objects) : base(objects)
        {
        }

        public GridBridge(List<object> objects) : base(objects)
        {
        }
    }
}
