/*
 * Builds the child list for a LiveTV preview-channel layer. It reads the child keys of the owning
 * component's section from a PreviewManager and deserialises each child's data. It keeps the
 * children whose display window contains the current UTC time, or that have no end time, and turns
 * each one into a component ID under the LiveTV preview-channel class. The source ID joined to
 * each child comes from the owner's Source, HDMI port and MBR index, so the owner's Param must
 * already be parsed.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CacheChLayerPDBLiveTV : Tizen.TV.Service.CoBA.Core.ComponentCache
    {
        public CacheChLayerPDBLiveTV(CompChLayerPDBLiveTV component) : base(component)
        {
        }

        /// <summary>
        /// Returns false with null items when the owner is not a CompChLayerPDBLiveTV or has no
        /// section. Otherwise it returns true, with an empty array when the section has no children
        /// or none pass the time check.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            CompChLayerPDBLiveTV component = m_component as CompChLayerPDBLiveTV;
            if (null == component)
            {
                items = null;
                return false;
            }

            string SecName = component.Param.SectionID;
            items = null;

            if (null == SecName || 0 == SecName.Length)
            {
                FSLogger.Error("Section is null");
                return false;
            }

            Tizen.TV.Service.CoBA.Core.PreviewManager pm = new Tizen.TV.Service.CoBA.Core.PreviewManager();
            string[] childs = pm.Childs(SecName);
            FSLogger.Debug($"# of children on {SecName}: {childs?.Length}");

            List<string> list = new List<string>();
            string sourceId = LiveTVUtil.GetLiveTVSourceID(component.Param.Source, component.Param.HdmiPort, component.Param.MbrIndex);

            int currentTime = LiveTVUtil.GetCurrentUTCTimeStamp();
            FSLogger.Info($"[Check children by Time] Current UTC Time : {currentTime}");
            if (null != childs)
            {
                foreach (string child in childs)
                {
                    // Children whose data does not deserialise are skipped without a log line.
                    UIDataPreviewCh ch = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(pm.Data(child));
                    if (null == ch)
                        continue;

                    // A missing extension or field counts as 0. A value that is not an integer
                    // makes int.Parse throw out of GetItems.
                    int utcFrom = int.Parse(ch.extension?.display_from ?? "0");
                    int utcUntil = int.Parse(ch.extension?.display_until ?? "0");
                    FSLogger.Debug($"    [utcFrom]    {utcFrom}");                                        
                    FSLogger.Debug($"    [utcCurrent] {currentTime}");
                    FSLogger.Debug($"    [utcUntil]   {utcUntil}");

                    // skip old program
                    if ((utcFrom < currentTime && currentTime < utcUntil) || utcUntil == 0)
                    {
                        // A child reaches here only if the current time is strictly between from
                        // and until, or until is 0. For example, from 100 and until 200 keeps it
                        // at time 150 but skips it at 100 or 200, while until 0 keeps it at any
                        // time.
                        FSLogger.Info("    [Add  Child] " + child + " (title: " + ch.title + ", is_progress: " + ch.extension?.is_progress + $", display_from: {ch.extension?.display_from}, display_until: {ch.extension?.display_until}, remain: {utcUntil-currentTime})");
                        // The instance ID joins the source ID and the child key with a dot.
                        list.Add(Tizen.TV.Service.CoBA.Core.Component.ComponentID("s/livetv.preview_ch.livetv", sourceId + "." + child));
                    }
                    else
                    {
                        FSLogger.Info("    [Skip Child] " + child + " (title: " + ch.title + ", is_progress: " + ch.extension?.is_progress + $", display_from: {ch.extension?.display_from}, display_until: {ch.extension?.display_until}, remain: {utcUntil-currentTime})");
                    }
                }
            }

            FSLogger.Debug("Total Children : " + list.Count);
            items = list.ToArray();

            FSLogger.Debug($"Children [{component.InstanceID}] [Count {items.Length}]");
            foreach (string child in items)
            {
                FSLogger.Debug($"Child: {child}");
            }
            return true;
        }
    }
}
