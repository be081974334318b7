/*
 * Keeps items in the inherited DataList, has a name prefix and an id that subclasses fill in, and
 * empties the list with Clear.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;
using Tizen.TV;
using Tizen.TV.NUI.MVP;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class BaseCollection : DataCollectionBase
    {
        public string collectionName = "collection-";
        public string collectionID = null;

        public void Clear()
        {
            DataList.Clear();
        }
    }
}
