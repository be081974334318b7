/*
 * Turns a JSON array of items into BaseModel entries and adds the ones that have a title. The id
 * given to the constructor becomes part of collectionName.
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
using LitJson;

namespace Tizen.TV.Chooser.Common
{
    public class ChooserCollection : BaseCollection
    {
        public ChooserCollection(string id = "")
        {
            collectionID = id;
            // An id of "apps" gives "collection-apps"; the default empty id leaves "collection-".
            collectionName += id;
        }

        public void SetCollection(JsonData items)
        {
            ChooserLogger.Log("[ChooserCollection] setCollection, collectionName = " + collectionName);
            parse(items);
        }

        private int parse(JsonData items)
        {
            ChooserLogger.Log("[ChooserCollection] parse, items = " + items);

            foreach (JsonData item in items)
            {
                BaseModel cellModel = new BaseModel();
                CommonFunctions.DeserializeObjectFromJson(cellModel, item);
                // If text1 is missing from the JSON it stays null, which is not equal to "", so
                // only an explicit empty title is skipped.
                if ("" != cellModel.text1)
                {
                    AddModel(cellModel);
                }
                else
                {
                    ChooserLogger.Log("[ChooserCollection] Title is empty, skip");
                }
            }

            return 0;
        }
    }


}
