/*
 * Builds and sizes the launcher list's tile views and reacts to their focus changes.
 * ResolveItemType turns each TileViewModel into a LauncherType, and CreateViewForType and the
 * three size getters switch on that type through GetItemType, so all four must cover the same enum
 * values. HandleFocusChange keeps the last focused non-composite tile in focusedView. Unfocus and
 * DisposeItem clear it, and it is used to ignore repeated focus on the same tile. FirstFocus picks
 * the TTS mode for the first focus only. The remaining overrides set fixed layout rules for
 * dividers, scaling, reminder views and move arrows.
 */
using System;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Tile adapter for the launcher row; the generic argument makes every per-item type decision
    /// use the nested LauncherType enum.
    /// </summary>
    class LauncherListBridge : TileViewBridge<LauncherListBridge.LauncherType>
    {
        /// <summary>
        /// Kinds of launcher tile; ResolveItemType maps model type strings onto these, and each
        /// value needs a case in CreateViewForType and in all three size getters, whose default
        /// branches throw.
        /// </summary>
        internal enum LauncherType
        {
            External = 0,
            Content,
            IconTitle,
            ImageTitle,
            WebAppLauncher,
            Multi,
            AD,
            Movable,
            Composite,
            Ambient,
            AmbientV2,
        };

        /// <summary>
        /// Passed to most launcher views and asked by GetMovingArrowState whether a neighbouring
        /// item is fixed.
        /// </summary>
        private readonly LauncherView launcherView;
        /// <summary>
        /// Used both to decide whether a model becomes an External container tile and to size such
        /// tiles.
        /// </summary>
        private readonly TileViewFactory tileViewFactory;

        // The last view that receives focus change event in the launcher list.
        // Note that the pane view (CompositeView) will never be the value of
        // this property, because it is never focused.
        private TileView focusedView = null;
        /// <summary>
        /// True until the first focus gain that gets past the repeat check, so only that first
        /// focus reads with TtsPlayer.Mode.FirstPlay; later ones use Short.
        /// </summary>
        internal bool FirstFocus { get; set; } = true;

        /// <summary>
        /// Write access to focusedView that drops composite views; null is still accepted, because
        /// null is not a CompositeTileView.
        /// </summary>
        private TileView FocusedView
        {
            get { return focusedView; }
            set
            {
                if(!(value is CompositeTileView))
                    focusedView = value;
            }
        }

        /// <summary>
        /// objects holds one list of tile models per group; the base receives the Launcher blocker
        /// type, which HandleFocusChange later checks through blockerType.
        /// </summary>
        public LauncherListBridge(
            LauncherView launcherView,
            TileViewFactory tileViewFactory,
            IReadOnlyList<IReadOnlyList<TileViewModel>> objects
        ) : base(FocusBlocker.BlockType.Launcher, objects)
        {
            this.launcherView = launcherView;
            this.tileViewFactory = tileViewFactory;
        }

        /// <summary>
        /// Builds an empty view for a launcher type; the model is bound later through
        /// OnFocused/OnUnfocused and other base calls. Composite and ambient views receive this
        /// bridge.
        /// </summary>
        protected override TileView CreateViewForType(LauncherType type)
        {
            Logger.Debug($"LauncherBridge.CreateViewForType {type}");

            TileView item = null;
            switch (type)
            {
                case LauncherType.External:
                    item = new ContainerTileView(tileViewFactory);
                    break;
                case LauncherType.IconTitle:
                    item = new IconTitleLauncherView(launcherView);
                    break;
                case LauncherType.ImageTitle:
                    item = new ImageTitleLauncherView(launcherView);
                    break;
                case LauncherType.Movable:
                    item = new LauncherMovableView();
                    break;
                case LauncherType.Content:
                    item = new ContentItemView(launcherView);
                    break;
                case LauncherType.WebAppLauncher:
                    item = new WebAppLauncherView(launcherView);
                    break;
                case LauncherType.Multi:
                    item = new MultiLauncherView();
                    break;
                case LauncherType.AD:
                    item = new AdsLauncherView(launcherView);
                    break;
                case LauncherType.Composite:
                    // The composite pane forwards item focus to launcherView.OnItemGainedFocus
                    // instead of being focused itself.
                    item = new CompositeTileView(this)
                    {
                        OnItemGainedFocus = launcherView.OnItemGainedFocus,
                    };
                    break;
                case LauncherType.Ambient:
                    // The bool separates the first ambient launcher variant (false) from
                    // AmbientLauncherV2 (true) within the same view class.
                    item = new AmbientLauncherView(this, false);
                    break;
                case LauncherType.AmbientV2:
                    item = new AmbientLauncherView(this, true);
                    break;
                // Reached only if the enum gains a value without a matching case here.
                default:
                    throw new Exception("Unknown launcher type " + type);
            }

            return item;
        }

        /// <summary>
        /// Passes focus and unfocus on to the tile view and keeps focusedView current; the group
        /// and item indexes are not read here.
        /// </summary>
        protected override void HandleFocusChange(
            TileView view,
            TileViewModel data,
            int groupIndex,
            int itemIndex,
            bool focused,
            bool selected
        )
        {
            Logger.Debug($"FocusChange tile={data?.Tile?.ID} focused={focused} selected={selected} firstFocus={FirstFocus}");

            if(view == null)
            {
                // A null view is only logged, so focusedView and FirstFocus stay unchanged.
                Logger.Error("view is null");
            }
            else if(focused && (focusedView != null) && (view == focusedView))
            {
                // Some launcher tile such as ContentItemView always gains focus even when app is in background.
                // It is the cause of duplicated log "HOME SCREEN VISIBLE END".
                // So we blocks such situation (same tile gains focus repeatedly).
                Logger.Debug($"Same view {data?.Tile?.ID} gained focus repeatedly, ignore");
            }
            else
            {
                if(focused)
                {
                    // While the Launcher focus blocker is active the tile still gets focus, but
                    // with TTS mode None and a total count of 0, so nothing is announced.
                    if(FocusBlocker.IsActive(blockerType))
                    {
                        view.OnFocused(data, TtsPlayer.Mode.None, 0);
                    }
                    else
                    {
                        // Example: the first allowed focus plays FirstPlay with the list's total
                        // count, then FirstFocus becomes false, so the next tile gets Short.
                        view.OnFocused(
                            data,
                            FirstFocus ? TtsPlayer.Mode.FirstPlay : TtsPlayer.Mode.Short,
                            GetTotalCount()
                        );
                    }

                    // Goes through the property, so focusing a CompositeTileView leaves the
                    // previous tile in focusedView.
                    FocusedView = view;
                    FirstFocus = false;
                }
                else
                {
                    view.OnUnfocused(data, selected);
                    // Clears focusedView only when this view is the one stored, so an unfocus
                    // event arriving after another tile gained focus does not erase the newer
                    // tile.
                    if((focusedView != null) && (focusedView == view))
                    {
                        FocusedView = null;
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for focus changes on views that are not addressed by group and item index;
        /// -1 fills both index slots, which HandleFocusChange ignores anyway.
        /// </summary>
        internal void HandleSubItemFocusChange(
            TileView view,
            TileViewModel data,
            bool focused,
            bool selected = false
        )
        {
            FocusChange(view, data, -1, -1, focused, selected);
        }

        /// <summary>
        /// Container check comes first, so a model the factory can build becomes External whatever
        /// its Type string says.
        /// </summary>
        protected override LauncherType ResolveItemType(TileViewModel data)
        {
            Logger.Debug($"id={data?.Tile?.ID} type={data?.Type}");
            if(ContainerTileView.CanCreate(tileViewFactory, data))
            {
                return LauncherType.External;
            }

            // Type strings are matched exactly, including case; any other value, including null,
            // falls through to Content.
            switch(data.Type)
            {
                case "MultiTileView":
                    return LauncherType.Multi;
                case "IconTitleLauncher":
                    return LauncherType.IconTitle;
                case "ImageTitleLauncher":
                    return LauncherType.ImageTitle;
                case "SourceLauncherIcon":
                    return LauncherType.Content;
                case "SourceLauncherMovable":
                    return LauncherType.Movable;
                case "WebAppLauncher":
                    return LauncherType.WebAppLauncher;
                case "AdsLauncher":
                    return LauncherType.AD;
                case "CompositeTileView":
                    return LauncherType.Composite;
                case "AmbientLauncher":
                    return LauncherType.Ambient;
                case "AmbientLauncherV2":
                    return LauncherType.AmbientV2;
            }

            return LauncherType.Content;
        }

        /// <summary>
        /// Unfocused size per type. IconTitle, ImageTitle, AD and Content all share
        /// ContentItemView's size, and both ambient variants share one size. Only External,
        /// WebAppLauncher and Multi read the model here.
        /// </summary>
        protected override Size2D GetNormalViewSize(TileViewModel data)
        {
            Size2D size = null;

            switch(GetItemType(data))
            {
                case LauncherType.External:
                    size = ContainerTileView.GetUnfocusedSize(tileViewFactory, data);
                    break;
                case LauncherType.IconTitle:
                    size = ContentItemView.GetUnfocusedSize();
                    break;
                case LauncherType.ImageTitle:
                    size = ContentItemView.GetUnfocusedSize();
                    break;
                case LauncherType.Movable:
                    size = LauncherMovableView.GetUnfocusedSize();
                    break;
                case LauncherType.Content:
                    size = ContentItemView.GetUnfocusedSize();
                    break;
                case LauncherType.WebAppLauncher:
                    size = WebAppLauncherView.GetUnfocusedSize(data);
                    break;
                case LauncherType.Multi:
                    size = MultiLauncherView.GetUnfocusedSize(data);
                    break;
                case LauncherType.AD:
                    size = ContentItemView.GetUnfocusedSize();
                    break;
                case LauncherType.Composite:
                    size = CompositeTileView.GetUnfocusedSize();
                    break;
                case LauncherType.Ambient:
                case LauncherType.AmbientV2:
                    size = AmbientLauncherView.GetUnfocusedSize();
                    break;
                default:
                    throw new Exception("Unknown launcher type " + GetItemType(data));
            }

            return size;
        }

        /// <summary>
        /// Focused size per type, with the same sharing as the unfocused case; here Composite also
        /// reads the model.
        /// </summary>
        protected override Size2D GetFocusedViewSize(TileViewModel data)
        {
            Size2D size = null;

            switch(GetItemType(data))
            {
                case LauncherType.External:
                    size = ContainerTileView.GetFocusedSize(tileViewFactory, data);
                    break;
                case LauncherType.IconTitle:
                    size = ContentItemView.GetFocusedSize();
                    break;
                case LauncherType.ImageTitle:
                    size = ContentItemView.GetFocusedSize();
                    break;
                case LauncherType.Movable:
                    size = LauncherMovableView.GetFocusedSize();
                    break;
                case LauncherType.Content:
                    size = ContentItemView.GetFocusedSize();
                    break;
                case LauncherType.WebAppLauncher:
                    size = WebAppLauncherView.GetFocusedSize(data);
                    break;
                case LauncherType.Multi:
                    size = MultiLauncherView.GetFocusedSize(data);
                    break;
                case LauncherType.AD:
                    size = ContentItemView.GetFocusedSize();
                    break;
                case LauncherType.Composite:
                    size = CompositeTileView.GetFocusedSize(data);
                    break;
                case LauncherType.Ambient:
                case LauncherType.AmbientV2:
                    size = AmbientLauncherView.GetFocusedSize();
                    break;
                default:
                    throw new Exception("Unknown launcher type " + GetItemType(data));
            }

            return size;
        }

        /// <summary>
        /// Selected size per type; it mirrors GetFocusedViewSize and calls each view class's
        /// GetSelectedSize instead.
        /// </summary>
        protected override Size2D GetSelectedViewSize(TileViewModel data)
        {
            Size2D size = null;
            
            switch(GetItemType(data))
            {
                case LauncherType.External:
                    size = ContainerTileView.GetSelectedSize(tileViewFactory, data);
                    break;
                case LauncherType.IconTitle:
                    size = ContentItemView.GetSelectedSize();
                    break;
                case LauncherType.ImageTitle:
                    size = ContentItemView.GetSelectedSize();
                    break;
                case LauncherType.Movable:
                    size = LauncherMovableView.GetSelectedSize();
                    break;
                case LauncherType.Content:
                    size =ContentItemView.GetSelectedSize();
                    break;
                case LauncherType.WebAppLauncher:
                    size = WebAppLauncherView.GetSelectedSize(data);
                    break;
                case LauncherType.Multi:
                    size = MultiLauncherView.GetSelectedSize(data);
                    break;
                case LauncherType.AD:
                    size = ContentItemView.GetSelectedSize();
                    break;
                case LauncherType.Composite:
                    size = CompositeTileView.GetSelectedSize(data);
                    break;
                case LauncherType.Ambient:
                case LauncherType.AmbientV2:
                    size = AmbientLauncherView.GetSelectedSize();
                    break;
                default:
                    throw new Exception("Unknown launcher type " + GetItemType(data));
            }

            return size;
        }

        /// <summary>
        /// Falls back to the given view when it is not a TileView or when the tile returns no
        /// reminder view.
        /// </summary>
        public override View GetRemindView(int groupIndex, int itemIndex, View view)
        {
            return (view as TileView)?.GetRemindView() ?? view;
        }

        /// <summary>
        /// Composite and both ambient launchers return false here, so the list does not scale them;
        /// every other type returns true.
        /// </summary>
        public override bool IsNeedScale(int groupIndex, int itemIndex)
        {
            var data = GetDataItem(groupIndex, itemIndex);
            LauncherType type = GetItemType(data);
            switch(type)
            {
                case LauncherType.Composite:
                case LauncherType.Ambient:
                case LauncherType.AmbientV2:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Only ContentChangeInvisible is handled; every other change type leaves the view alone.
        /// </summary>
        protected override void ItemVisibleChange(TileViewModel data, TileView view, LinearBridge.ItemVisibleChangeType type)
        {
            switch(type)
            {
                // For App AD poster, visibility animation won't happen after poster change,
                // so set visibility manually
                case LinearBridge.ItemVisibleChangeType.ContentChangeInvisible:
                    view.Opacity = 1f;
                    break;
                default:
                    break;
            }

            return;
        }

        public override GroupDividerPosition GetGroupDividerPosition(int groupIndex)
        {
            // Every group puts its divider at the bottom, whatever the index.
            return GroupDividerPosition.Bottom;
        }

        public override bool IsGroupDividerNeedBounce(int groupIndex)
        {
            // Divider bounce is turned off for every group.
            return false;
        }

        public override bool IsNeedItemDivider(int groupIndex)
        {
            // Only the first group (index 0) gets dividers between its items.
            return groupIndex == 0;
        }

        /// <summary>
        /// Clears focusedView before base disposal so the field does not go on referring to a
        /// disposed view.
        /// </summary>
        internal override void DisposeItem(TileView view)
        {
            if(focusedView == view)
            {
                FocusedView = null;
            }
            base.DisposeItem(view);
        }

        /// <summary>
        /// Sets whether the move arrows beside a tile are shown.
        /// </summary>
        public override void GetMovingArrowState(int groupIndex, int itemIndex, out bool bLeftShow, out bool bRightShow)
        {
            Logger.Debug($"GetMovingArrowState");

            // arrows are always visible to make it clear that user can move focus between launchers.
            bLeftShow = true;
            bRightShow = true;

            // A fixed neighbour on the "Left" side hides the left arrow in RTL and the right arrow
            // otherwise; the "Right" check below does the opposite, so two fixed neighbours hide
            // both arrows.
            if(launcherView.IsNextItemFixed(groupIndex, itemIndex, "Left"))
            {
                Logger.Debug($"Left item is fixed");
                if(SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    bLeftShow = false;
                }
                else
                {
                    bRightShow = false;
                }
            }
            if(launcherView.IsNextItemFixed(groupIndex, itemIndex, "Right"))
            {
                Logger.Debug($"Rigt item is fixed");
                if(SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    bRightShow = false;
                }
                else
                {
                    bLeftShow = false;
                }
            }
        }
    }
}
