/*
 * Builds the UI JSON for one USB source tile from the owning CompSourceUsb's SourceInfo, and
 * caches whether that source is selected so that repeated updates can be skipped. The constructor
 * and UpdateMenu attach a sub-menu only when the parent reports IsOriginalComponent. Update picks
 * one of three JSON builders, depending on whether the parent is original and whether it is
 * movable. It then derives rawTitle and title from the same data.
 */
using System;
using Newtonsoft.Json.Linq;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    /// <summary>
    /// Base component source element
    /// </summary>
    class CompSourceUsbElement : Element
    {
        /// <summary>
        /// Null when the entity is not a CompSourceUsb; Update and UpdateMenu read it directly, so
        /// they require a CompSourceUsb entity.
        /// </summary>
        private CompSourceUsb parent;
        public string title;
        public string rawTitle;
        /// <summary>
        /// Starts as Unknown, so the first call with Selected or Unselected never matches the cache
        /// and always builds.
        /// </summary>
        private ECurrentSourceState currentSourceState = ECurrentSourceState.Unknown;

        /// <summary>
        /// Constructor of CompSourceUsbElement
        /// </summary>
        public CompSourceUsbElement(Entity entity) : base(entity, null)
        {
            parent = entity as CompSourceUsb;
            if (parent != null)
            {
                if (parent.IsOriginalComponent())
                {
                    Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
                }
            }
        }

        /// <summary>
        /// Update source bar
        /// </summary>
        public bool Update(ECurrentSourceState currentSourceState)
        {
            var sourceInfo = parent.SourceInfo;
            var isCurrentSource = false;

            // Unknown forces a fresh lookup from SourceManager, so the cached state is always
            // refreshed; any other value is trusted as given.
            if (currentSourceState == ECurrentSourceState.Unknown)
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = (isCurrentSource == true) ? ECurrentSourceState.Selected : ECurrentSourceState.Unselected;
            }
            else
            {
                // Example: if the cache holds Selected and Selected arrives, this returns false
                // and UIJson, rawTitle and title keep their old values. If Unselected arrives
                // instead, the method rebuilds and returns true.
                if (this.currentSourceState == currentSourceState)
                {
                    Logger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }

                isCurrentSource = (currentSourceState == ECurrentSourceState.Selected) ? true : false;
                this.currentSourceState = currentSourceState;
            }

            var isMovable = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            var data = new SourceCommonData();
            // Original or movable components get the full data: icon, current-source flag and
            // power state. A movable state takes precedence over the preview layout. Otherwise
            // only the source type and title reach the launcher layout.
            if (parent.IsOriginalComponent() || isMovable)
            {
                data.source = sourceInfo.SourceType.ToString();
                // Uses UsbDeviceName first, then EditName; the title stays null when both are
                // null.
                data.title = sourceInfo.UsbDeviceName ?? sourceInfo.EditName ?? null;
                data.focused_icon = sourceInfo.IconPath ?? null;
                data.current_source = isCurrentSource;
                data.power_state = Convert.ToInt32(sourceInfo.PowerState);

                if (isMovable)
                {
                    UIJson = SourceLauncherMovable(data);
                }
                else
                {
                    UIJson = SourcePreview(data);
                }
            }
            else
            {
                data.source = this.parent.SourceInfo.SourceType.ToString();
                data.title = sourceInfo.UsbDeviceName ?? sourceInfo.EditName ?? null;
                UIJson = SourceLauncher(data, EComponentType.SourceLauncher);
            }
            Logger.Debug(UIJson);

            // Always built with the SourceLauncher type, whichever layout produced UIJson.
            rawTitle = SourceRawTitle(data, EComponentType.SourceLauncher);
            Logger.Debug(string.Format("ID: [{0}]   rawTitle: [{1}]", parent.ID, rawTitle));
            ExtractTitle();
            return true;
        }

        /// <summary>
        /// Rebuilds the sub-menu from the current Menu for original components only; for other
        /// components Menu is left as it is.
        /// </summary>
        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent())
            {
                Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        /// <summary>
        /// Extract Title
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                // If UIJson fails to parse, or has no "title" key (the indexer yields null and
                // ToString throws), the catch falls back to the source type name.
                JObject jObject = JObject.Parse(UIJson);
                title = jObject["title"].ToString();
                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));
                title = parent.SourceInfo.SourceType.ToString();
            }
        }

        /// <summary>
        /// Update source bar
        /// </summary>
        public override void Update()
        {
            // Unknown makes the current-source state be looked up again, so this call always
            // rebuilds.
            Update(ECurrentSourceState.Unknown);
        }
    }
}
