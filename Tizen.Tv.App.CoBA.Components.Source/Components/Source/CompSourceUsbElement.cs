/*
 * Builds the UI JSON, raw title and display title for one USB source entry, using the parent
 * CompSourceUsb's SourceInfo. Update(state) first settles whether the source is current: an
 * explicit state is cached and a repeat is ignored, while Unknown asks SourceManager directly. It
 * then picks a preview or movable-launcher layout (with icon, current-source and power fields) or
 * a plain launcher layout. ExtractTitle reads "title" back out of the produced JSON. The
 * parameterless Update override always takes the Unknown path.
 */
using Newtonsoft.Json.Linq;
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceUsbElement : Element
    {
        /// <summary>
        /// Null when the entity is not a CompSourceUsb; every method below dereferences it.
        /// </summary>
        private CompSourceUsb parent;
        /// <summary>
        /// Last applied selection state, used by Update to skip repeated notifications with the
        /// same state.
        /// </summary>
        private CurrentSourceState currentSourceState = CurrentSourceState.Unknown;

        public string title;
        public string rawTitle;

        public CompSourceUsbElement(Entity entity) : base(entity)
        {
            parent = entity as CompSourceUsb;
            if (parent != null && parent.IsOriginalComponent() == true)
            {
                this.Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        public bool Update(CurrentSourceState currentSourceState)
        {
            SourceInfo sourceInfo = parent.SourceInfo;
            bool isCurrentSource = false;

            // With a known state, a repeat of the cached value returns false without rebuilding
            // UIJson; Unknown never short-circuits.
            if (currentSourceState != CurrentSourceState.Unknown)
            {
                if (this.currentSourceState == currentSourceState)
                {
                    FSLogger.Debug("No change on currentSourceState : " + currentSourceState.ToString());
                    return false;
                }
                isCurrentSource = currentSourceState == CurrentSourceState.Selected;
                this.currentSourceState = currentSourceState;
            }
            else
            {
                isCurrentSource = SourceManager.GetInstance().IsCurrentSource(sourceInfo);
                this.currentSourceState = isCurrentSource ? CurrentSourceState.Selected : CurrentSourceState.Unselected;
            }

            bool isMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);

            var sourceCommonData = new ResourceSource.SourceCommonData();
            // Original or movable components get the full field set; any other component gets only
            // source and title.
            if (parent.IsOriginalComponent() || isMovableState == true)
            {
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                // Prefers the USB device name and falls back to the user-edited name.
                sourceCommonData.title = sourceInfo.UsbDeviceName ?? sourceInfo.EditName ?? null;
                sourceCommonData.focused_icon = sourceInfo.IconPath ?? null;
                sourceCommonData.current_source = isCurrentSource;
                sourceCommonData.power_state = System.Convert.ToInt32((int)sourceInfo.PowerState);
                this.UIJson = isMovableState == true ? ResourceSource.SourceLauncherMovable(sourceCommonData) : ResourceSource.SourcePreview(sourceCommonData);
            }
            else
            {
                sourceCommonData.source = sourceInfo.SourceType.ToString();
                sourceCommonData.title = sourceInfo.UsbDeviceName ?? sourceInfo.EditName ?? null;
                this.UIJson = ResourceSource.SourceLauncher(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            }

            FSLogger.Debug(UIJson);

            // The raw title always uses the SourceLauncher type, whichever layout was chosen
            // above.
            rawTitle = ResourceSource.SourceRawTitle(sourceCommonData, ResourceSource.ComponentType.SourceLauncher);
            FSLogger.Debug("ID: [" + parent.ID + "]   rawTitle: [" + rawTitle + "]");

            ExtractTitle();
            return true;
        }

        public void UpdateMenu()
        {
            if (parent.IsOriginalComponent() == true)
            {
                this.Menu = SourceMenuCreator.CreateSubMenuList(parent, Menu);
            }
        }

        void ExtractTitle()
        {
            try
            {
                JObject parsed = JObject.Parse(UIJson);
                // If UIJson has no "title" key, the indexer yields null and ToString throws, which
                // the catch below handles.
                this.title = parsed["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + this.title);
            }
            catch (Exception ex)
            {
                FSLogger.Debug(String.Format("No Title : {0}", ex));
                // Falls back to the source type name, e.g. when the layout JSON cannot be parsed.
                this.title = parent.SourceInfo.SourceType.ToString();
            }
        }
        /// <summary>
        /// Passing Unknown forces a query of the current source and a full rebuild every time.
        /// </summary>
        public override void Update()
        {
            Update(CurrentSourceState.Unknown);
        }
    }
}
