/*
 * Maps launcher tile models to tile views for a grouped tile list. ResolveItemType turns a model's
 * Type string into a LauncherType, CreateViewForType builds the matching view, and three size
 * methods return unfocused, focused and selected sizes for each type. Focus handling remembers the
 * last focused view so a repeated focus event on it is ignored, and picks a text-to-speech mode
 * from the focus blocker state and whether any focus has yet been handled. The arrows shown while
 * moving an item depend on whether a neighbouring item is fixed, with sides swapped for
 * right-to-left layouts.
 */
using Tizen.TV.NUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Tile bridge for the launcher row; the generic argument is the set of view kinds the base
    /// class asks this bridge to create and size.
    /// </summary>
    class LauncherListBridge : TileViewBridge<LauncherListBridge.LauncherType>
    {
        /// <summary>
        /// One value per kind of launcher view; ResolveItemType chooses it and each switch below
        /// maps it to a view class and its sizes.
        /// </summary>
        internal enum LauncherType
        {
            External,
            Content,
            IconTitle,
            ImageTitle,
            WebAppLauncher,
            Multi,
            AD,
            Movable,
            Composite,
            Ambient,
            AmbientV2
        }

        /// <summary>
        /// Stays true until the first focus gain is handled, so only that first gain is announced
        /// with TtsPlayer.Mode.FirstPlay.
        /// </summary>
        internal bool FirstFocus { get; set; } = true;

        private readonly LauncherView launcherView;
        private readonly TileViewFactory tileViewFactory;

        /// <summary>
        /// Last view that gained focus; it is compared by reference to drop duplicate focus events
        /// and cleared on unfocus or disposal.
        /// </summary>
        private TileView focusedView = null;
        private TileView FocusedView
        {
            get => focusedView;
            set
            {
                // Assigning a CompositeTileView leaves the stored view unchanged, so a composite
                // container is never tracked and its repeated focus gains are not filtered at the
                // duplicate check.
                if(value as CompositeTileView != null)
                {
                    // do nothing
                }
                else
                {
                    focusedView = value;
                }
            }
        }

        /// <summary>
        /// The base receives the Launcher blocker type and the models, addressed elsewhere by group
        /// index and item index.
        /// </summary>
        public LauncherListBridge(LauncherView launcherView, TileViewFactory tileViewFactory, IReadOnlyList<IReadOnlyList<TileViewModel>> objects) : base(FocusBlocker.BlockType.Launcher, objects)
        {
            this.launcherView = launcherView;
            this.tileViewFactory = tileViewFactory;
        }

        /// <summary>
        /// Every LauncherType value has a case, so the exception is reached only for a value
        /// outside the enum. Composite and ambient views get this bridge, and composite views also
        /// get the launcher view's focus callback.
        /// </summary>
        protected override TileView CreateViewForType(LauncherType type)
        {
            FSLogger.Debug($"LauncherBridge.CreateViewForType {type}");
            TileView view = null;
            switch (type)
            {
                case LauncherType.External:
                    view = new ContainerTileView(tileViewFactory);
                    break;
                case LauncherType.IconTitle:
                    view = new IconTitleLauncherView(launcherView);
                    break;
                case LauncherType.ImageTitle:
                    view = new ImageTitleLauncherView(launcherView);
                    break;
                case LauncherType.Movable:
                    view = new LauncherMovableView();
                    break;
                case LauncherType.Content:
                    view = new ContentItemView(launcherView);
                    break;
                case LauncherType.WebAppLauncher:
                    view = new WebAppLauncherView(launcherView);
                    break;
                case LauncherType.Multi:
                    view = new MultiLauncherView();
                    break;
                case LauncherType.AD:
                    view = new AdsLauncherView(launcherView);
                    break;
                case LauncherType.Composite:
                    view = new CompositeTileView(this)
                    {
                        OnItemGainedFocus = launcherView.OnItemGainedFocus
                    };
                    break;
                case LauncherType.Ambient:
                    view = new AmbientLauncherView(this);
                    break;
                case LauncherType.AmbientV2:
                    view = new AmbientLauncherView(this, true);
                    break;
                default:
                    throw new Exception("Unknown launcher type " + type);
            }
            return view;
        }

        /// <summary>
        /// Forwards focus gains and losses to the view and keeps focusedView in step; a null view
        /// is logged and ignored.
        /// </summary>
        protected override void HandleFocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected)
        {
            FSLogger.Debug($"FocusChange tile={data?.Tile?.ID} focused={focused} selected={selected} firstFocus={this.FirstFocus}");
            if (view == null)
            {
                FSLogger.Error($"view is null");
                return;
            }
            if (focused)
            {
                // A second gain on the view already tracked returns early, so OnFocused and its
                // speech run once per gain.
                if (focusedView != null && view == focusedView)
                {
                    FSLogger.Debug($"Same view " + data?.Tile?.ID + " gained focus repeatedly, ignore");
                    return;
                }
                // While the launcher blocker is active the view is focused with no speech and a
                // count of 0 instead of the list's total count.
                if (FocusBlocker.IsActive(blockerType))
                {
                    view.OnFocused(data, TtsPlayer.Mode.None, 0);
                }
                else
                {
                    view.OnFocused(data, FirstFocus ? TtsPlayer.Mode.FirstPlay : TtsPlayer.Mode.Short, GetTotalCount());
                }
                FocusedView = view;
                // Cleared after any gain, including one made while blocked, so FirstPlay can be
                // used at most once.
                this.FirstFocus = false;
            }
            else
            {
                // Loss of focus always reaches the view; tracking is cleared only when this view
                // is the one being tracked.
                view.OnUnfocused(data, selected);
                if (focusedView != null && focusedView == view)
                {
                    FocusedView = null;
                }
            }
        }
        /// <summary>
        /// Lets views inside a composite tile report focus; group and item indices of -1 are passed
        /// to the base FocusChange because sub-items have no list position.
        /// </summary>
        internal void HandleSubItemFocusChange(TileView view, TileViewModel data, bool focused, bool selected = false)
        {
            FocusChange(view, data, -1, -1, focused, selected);
        }

        /// <summary>
        /// Resolution order matters: if the factory can build a ContainerTileView for the model it
        /// becomes External whatever its Type. Otherwise the Type string is matched, and an
        /// unmatched or null Type falls back to Content. For example, Type "AdsLauncher" gives AD
        /// unless the factory claims the model first. The model itself must not be null, because
        /// data.Type is read without a null check.
        /// </summary>
        protected override LauncherType ResolveItemType(TileViewModel data)
        {
            FSLogger.Debug("id=" + data.Tile?.ID + " type=" + data.Type);
            if (ContainerTileView.CanCreate(tileViewFactory, data))
            {
                return LauncherType.External;
            }
            switch (data.Type)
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
        /// Size in the resting state; ImageTitle and AD reuse the ContentItemView sizes, and the
        /// exception is reached only for a type outside the listed cases.
        /// </summary>
        protected override Size2D GetNormalViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case LauncherType.External:
                    return ContainerTileView.GetUnfocusedSize(tileViewFactory, data);
                case LauncherType.IconTitle:
                    return IconTitleLauncherView.GetUnfocusedSize(data);
                case LauncherType.Content:
                case LauncherType.ImageTitle:
                    return ContentItemView.GetUnfocusedSize();
                case LauncherType.Movable:
                    return LauncherMovableView.GetUnfocusedSize();
                case LauncherType.WebAppLauncher:
                    return WebAppLauncherView.GetUnfocusedSize(data);
                case LauncherType.Multi:
                    return MultiLauncherView.GetUnfocusedSize(data);
                case LauncherType.AD:
                    return ContentItemView.GetUnfocusedSize();
                case LauncherType.Composite:
                    return CompositeTileView.GetUnfocusedSize(data);
                case LauncherType.Ambient:
                    return AmbientLauncherView.GetUnfocusedSize(data);
                case LauncherType.AmbientV2:
                    return AmbientLauncherView.GetUnfocusedSize(data, true);
            }
            throw new Exception("Unknown launcher type " + GetItemType(data));
        }

        /// <summary>
        /// Same per-type mapping as GetNormalViewSize, for the focused state.
        /// </summary>
        protected override Size2D GetFocusedViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case LauncherType.External:
                    return ContainerTileView.GetFocusedSize(tileViewFactory, data);
                case LauncherType.IconTitle:
                    return IconTitleLauncherView.GetFocusedSize(data);
                case LauncherType.Content:
                case LauncherType.ImageTitle:
                    return ContentItemView.GetFocusedSize();
                case LauncherType.Movable:
                    return LauncherMovableView.GetFocusedSize();
                case LauncherType.WebAppLauncher:
                    return WebAppLauncherView.GetFocusedSize(data);
                case LauncherType.Multi:
                    return MultiLauncherView.GetFocusedSize(data);
                case LauncherType.AD:
                    return ContentItemView.GetFocusedSize();
                case LauncherType.Composite:
                    return CompositeTileView.GetFocusedSize(data);
                case LauncherType.Ambient:
                    return AmbientLauncherView.GetFocusedSize(data);
                case LauncherType.AmbientV2:
                    return AmbientLauncherView.GetFocusedSize(data, true);
            }
            throw new Exception("Unknown launcher type " + GetItemType(data));
        }

        /// <summary>
        /// Same per-type mapping again, for the selected state.
        /// </summary>
        protected override Size2D GetSelectedViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case LauncherType.External:
                    return ContainerTileView.GetSelectedSize(tileViewFactory, data);
                case LauncherType.IconTitle:
                    return IconTitleLauncherView.GetSelectedSize(data);
                case LauncherType.Content:
                case LauncherType.ImageTitle:
                    return ContentItemView.GetSelectedSize();
                case LauncherType.Movable:
                    return LauncherMovableView.GetSelectedSize();
                case LauncherType.WebAppLauncher:
                    return WebAppLauncherView.GetSelectedSize(data);
                case LauncherType.Multi:
                    return MultiLauncherView.GetSelectedSize(data);
                case LauncherType.AD:
                    return ContentItemView.GetSelectedSize();
                case LauncherType.Composite:
                    return CompositeTileView.GetSelectedSize(data);
                case LauncherType.Ambient:
                    return AmbientLauncherView.GetSelectedSize(data);
                case LauncherType.AmbientV2:
                    return AmbientLauncherView.GetSelectedSize(data, true);
            }
            throw new Exception("Unknown launcher type " + GetItemType(data));
        }

        /// <summary>
        /// Uses the tile's own remind view when it supplies one; if the view is not a TileView or
        /// returns null, the given view is used.
        /// </summary>
        public override Tizen.NUI.BaseComponents.View GetRemindView(int groupIndex, int itemIndex, Tizen.NUI.BaseComponents.View view)
        {
            return (view as TileView)?.GetRemindView() ?? view;
        }

        /// <summary>
        /// Composite, Ambient and AmbientV2 tiles keep their size when focused; every other type is
        /// scaled.
        /// </summary>
        public override bool IsNeedScale(int groupIndex, int itemIndex)
        {
            TileViewModel data = GetDataItem(groupIndex, itemIndex);
            LauncherType type = GetItemType(data);
            switch (type)
            {
                case LauncherType.Composite:
                case LauncherType.Ambient:
                case LauncherType.AmbientV2:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Only AfterShow is handled, making the view fully opaque; other change types leave
        /// opacity as it is.
        /// </summary>
        protected override void ItemVisibleChange(TileViewModel data, TileView view, ItemVisibleChangeType type)
        {
            switch (type)
            {
                case ItemVisibleChangeType.AfterShow:
                    view.Opacity = 1;
                    break;
            }
        }

        public override GroupDividerPosition GetGroupDividerPosition(int groupIndex)
        {
            return GroupDividerPosition.Middle;
        }

        public override bool IsGroupDividerNeedBounce(int groupIndex)
        {
            return false;
        }

        /// <summary>
        /// Only the first group shows dividers between its items.
        /// </summary>
        public override bool IsNeedItemDivider(int groupIndex)
        {
            return groupIndex == 0;
        }

        /// <summary>
        /// The tracked view is cleared before disposal so the duplicate-focus check never compares
        /// against a disposed view.
        /// </summary>
        internal override void DisposeItem(TileView view)
        {
            if (focusedView == view)
            {
                FocusedView = null;
            }
            base.DisposeItem(view);
        }

        /// <summary>
        /// Both arrows start visible and each fixed neighbour hides one. In a left-to-right layout,
        /// a fixed "Left" neighbour hides the right arrow and a fixed "Right" neighbour hides the
        /// left arrow; in right-to-left the hidden sides are the other way round. With both
        /// neighbours fixed, both flags end false in either direction.
        /// </summary>
        public override void GetMovingArrowState(int groupIndex, int itemIndex, out bool bLeftShow, out bool bRightShow)
        {
            FSLogger.Debug("GetMovingArrowState");

            //Default
            bLeftShow = true;
            bRightShow = true;

            if (launcherView.IsNextItemFixed(groupIndex, itemIndex, "Left"))
            {
                FSLogger.Debug("Left item is fixed");
                if (Tizen.TV.NUI.SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.RTL)
                {
                    bLeftShow = false;
                }
                else
                {
                    bRightShow = false;
                }
            }

            if (launcherView.IsNextItemFixed(groupIndex, itemIndex, "Right"))
            {
                FSLogger.Debug("Rigt item is fixed");
                if (Tizen.TV.NUI.SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.RTL)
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
