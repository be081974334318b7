/*
 * Converts a chooser JSON result into the grouped list that a LinearViewEx shows. CreateDataList
 * parses data[0].items into CollectionInstance and appends a "more" entry when moreResult is a
 * non-empty string; CreateFirstItemData then builds the groups from the collection. TotalItemCnt
 * and ContainMore carry state between these two steps and across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;

using Tizen.TV.NUI.MVP;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.Service.SAF;
using LitJson;
using static Tizen.TV.Chooser.Common.CommonDefines;

namespace Tizen.TV.Chooser.Common
{
    public class ChooserViewModel : ViewModelBase
    {
         public List<List<object>> DataList
        {
            get
            {
                return dataList;
            }
            set
            {
                // SetProperty raises a change notification for "DataList". CreateFirstItemData
                // adds to the field directly, which raises none.
                SetProperty(ref dataList, value, "DataList");
            }
        }

        private List<List<object>> dataList = new List<List<object>>();
        public ChooserCollection CollectionInstance = new ChooserCollection("");

        public int TotalItemCnt = 0;
        public bool ContainMore = false;

        public ChooserViewModel(ChooserBaseView view = null) : base(null)
        {
            ChooserLogger.Log("[ChooserViewModel]");
        }

        public void Fetch()
        {
            ChooserLogger.Log("Fetch");
        }

        public List<List<object>> CreateDataList(JsonData listData)
        {
            ChooserLogger.Log("");

            if (null != listData)
            {
                if (true == listData.ContainsKey("data"))
                {
                    if (null != listData["data"])
                    {
                        if ((null != listData["data"][0]) && (true == listData["data"][0].ContainsKey("items")))
                        {
                            CollectionInstance.SetCollection(listData["data"][0]["items"]);
                            // Adds the collection's whole size, which includes anything parsed on
                            // earlier calls.
                            TotalItemCnt += CollectionInstance.DataList.Count;
                        }

                        if (true == listData.ContainsKey("moreResult"))
                        {
                            if ("" != listData["moreResult"].ToString())
                            {
                                BaseModel moreModel = new BaseModel();
                                moreModel.icon = ResourcePath + "/1080/vi_content_result_n.png";
                                moreModel.text1 = listData["moreResult"].ToString();
                                // The more entry goes after all items: with 3 items they take
                                // indices 0 to 2 and the more entry takes index 3, which equals
                                // TotalItemCnt.
                                CollectionInstance.AddModel(moreModel);
                                ContainMore = true;
                            }
                        }
                    }

                }
            }

            ChooserLogger.Log("TotalItem = " + TotalItemCnt);
            ChooserLogger.Log("ContainMore = " + ContainMore.ToString());

            return CreateFirstItemData(CollectionInstance.DataList);
        }

        public List<List<object>> CreateFirstItemData(List<object> collection)
        {
            ChooserLogger.Log("collection.Count = " + collection.Count);

            // Groups are appended to the existing dataList field. An empty collection leaves it
            // unchanged, and it is returned as is.
            if (0 < collection.Count)
            {
                List<object> first = new List<object>();
                first.Add(collection[0]);
                dataList.Add(first);

                if (true == ContainMore)
                {
                    ChooserLogger.Log("Contain More, Add it too.");
                    List<object> more = new List<object>();
                    // Depends on the more entry being at index TotalItemCnt. With no items but a
                    // more entry, TotalItemCnt is 0, so both groups hold that entry.
                    more.Add(collection[TotalItemCnt]);
                    dataList.Add(more);
                }

                return dataList;
            }
                
            return dataList;
        }
    }
}
