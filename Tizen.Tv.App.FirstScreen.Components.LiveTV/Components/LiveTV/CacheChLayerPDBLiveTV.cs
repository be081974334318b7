/*
 * Builds the list of child component IDs for a preview-channel layer. It asks a PreviewManager for
 * the children of the component's section and reads each child's JSON data. It keeps only the
 * children whose display window covers the current UTC time, or that have no end time. Each kept
 * child is turned into a preview-channel component ID prefixed with the LiveTV source ID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using CommLogger = Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CacheChLayerPDBLiveTV : ComponentCache
    {
        public CacheChLayerPDBLiveTV(CompChLayerPDBLiveTV component) : base(component) { }
        /// <summary>
        /// Returns false with items null when the component is not a CompChLayerPDBLiveTV or the
        /// section ID is null or empty. Otherwise it returns true with an array that may be empty,
        /// for example when the section has no children or every child is filtered out.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompChLayerPDBLiveTV component = m_component as CompChLayerPDBLiveTV;
            if (component == null)
            {
                items = null;
                return false;
            }

            string section = component.Param.SectionID;
            items = null;
            if (section == null || section.Length == 0)
            {
                CommLogger.Logger.Error("Section is null");
                return false;
            }

            PreviewManager previewManager = new PreviewManager();
            string[] childs = previewManager.Childs(section);
            CommLogger.Logger.Debug($"# of children on {section}: {childs?.Length}");
            List<string> listChildren = new List<string>();
            // The source ID is prefixed to each child ID, so the same preview child under
            // different sources or HDMI ports gives distinct component IDs.
            string sourceID = LiveTVUtil.GetLiveTVSourceID(component.Param.Source, component.Param.HdmiPort, component.Param.MbrIndex);

            int utcCurrent = LiveTVUtil.GetCurrentUTCTimeStamp();

            CommLogger.Logger.Info($"[Check children by Time] Current UTC Time : {utcCurrent}");

            if (childs != null && childs.Length > 0)
            {
                foreach (var child in childs)
                {
                    var data_json = previewManager.Data(child);
                    UIDataPreviewCh ch = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(data_json);
                    if (ch == null)
                    {
                        // Children whose data does not deserialize are dropped without a log
                        // entry.
                        continue;
                    }

                    // A missing extension or a missing display field counts as 0.
                    int utcFrom = int.Parse(ch.extension?.display_from ?? "0");
                    int utcUntil = int.Parse(ch.extension?.display_until ?? "0");

                    CommLogger.Logger.Debug($"    [utcFrom]    {utcFrom}");
                    CommLogger.Logger.Debug($"    [utcCurrent] {utcCurrent}");
                    CommLogger.Logger.Debug($"    [utcUntil]   {utcUntil}");

                    // Both bounds are exclusive: with from 100 and until 200, a current time of
                    // 150 is kept, while 100 or 200 is skipped. An until of 0 means no end, so the
                    // child is kept whatever its from value is, even a future one.
                    if ((utcFrom < utcCurrent  && utcCurrent < utcUntil) || utcUntil == 0)
                    {
                        CommLogger.Logger.Info($"    [Add  Child] {child} (title: {ch.title}, is_progress: {ch.extension?.is_progress}" +
                            $", display_from: {ch.extension?.display_from}, display_until: {ch.extension?.display_until}, remain: {utcUntil - utcCurrent})");

                        // The ID combines the preview class ID with "<sourceID>.<child>".
                        listChildren.Add(Component.ComponentID("s/livetv.preview_ch.livetv", string.Format("{0}.{1}", sourceID, child)));
                    }
                    else
                    {
                        CommLogger.Logger.Info($"    [Skip Child] {child} (title: {ch.title}, is_progress: {ch.extension?.is_progress}" +
                            $", display_from: {ch.extension?.display_from}, display_until: {ch.extension?.display_until}, remain: {utcUntil - utcCurrent})");
                    }
                }
            }

            CommLogger.Logger.Debug($"Total Children : {listChildren.Count}");

            items = listChildren.ToArray();

            CommLogger.Logger.Debug($"Children [{m_component.InstanceID}] [Count {items.Length}]");
            foreach (var child in items)
            {
                CommLogger.Logger.Debug($"Child: {child}");
            }

            return true;
        }
    }
}
