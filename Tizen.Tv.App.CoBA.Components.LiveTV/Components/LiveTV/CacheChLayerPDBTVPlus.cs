/*
 * Builds the child list for a TV Plus preview-channel layer. It reads each child of the owning
 * component's section from a PreviewManager and keeps it only if the child's action_play_url has
 * service data in the TVServiceManager singleton. Kept children become component IDs under the TV
 * Plus preview-channel class, with the child key prefixed by "TVPlus.".
 */
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CacheChLayerPDBTVPlus : Tizen.TV.Service.CoBA.Core.ComponentCache
    {
        public CacheChLayerPDBTVPlus(CompChLayerPDBTVPlus component) : base(component)
        {
        }

        /// <summary>
        /// The null-conditional turns a missing owner, or one that is not a CompChLayerPDBTVPlus,
        /// into a null section. So that case, like an empty section, returns false with null items.
        /// Otherwise it returns true, possibly with an empty array.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompChLayerPDBTVPlus component = m_component as CompChLayerPDBTVPlus;
            string SecName = component?.Param.SectionID;
            items = null;
            if (null == SecName || 0 == SecName.Length)
            {
                FSLogger.Error("Section is null");
                return false;
            }

            Tizen.TV.Service.CoBA.Core.PreviewManager pm = new Tizen.TV.Service.CoBA.Core.PreviewManager();
            TVServiceManager svm = Tizen.TV.Service.CoBA.Common.Singleton<TVServiceManager>.GetInstance();
            string[] childs = pm.Childs(SecName);

            FSLogger.Info($"# of children on {SecName}: {childs?.Length}");

            List<string> list = new List<string>();
            if (null != childs)
            {
                foreach(string child in childs)
                {
                    // A child with no stored data, unparseable JSON or an empty play URL is logged
                    // and skipped, and the rest of the list is still built.
                    string jsonData = pm.Data(child);
                    if (null == jsonData)
                    {
                        FSLogger.Error("pm.Data is null " + child);
                        continue;
                    }

                    FSLogger.Debug(jsonData);

                    UIDataPreviewCh ch = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(jsonData);
                    if (null == ch || string.IsNullOrEmpty(ch.action_play_url))
                    {
                        FSLogger.Error("Invalid service ID");
                        continue;
                    }
                                            
                    // Only add a component whose service data exists.
                    if (null != svm.GetServiceData(ch.action_play_url))
                    {
                        list.Add(Tizen.TV.Service.CoBA.Core.Component.ComponentID("s/livetv.preview_ch.tvplus", "TVPlus." + child));

                        FSLogger.Info("Add Child: " + child);
                    }
                    else
                    {
                        FSLogger.Info("Skip Child: " + child + " because of service data ("+ch.action_play_url+") isn't found.");
                    }
                }
            }

            FSLogger.Info("Total Children : " + list.Count);
            items = list.ToArray();

            return true;
        }
    }
}
