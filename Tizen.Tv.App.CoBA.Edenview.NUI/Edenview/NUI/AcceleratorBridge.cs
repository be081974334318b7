/*
 * Turns accelerator tile data into on-screen tile views for the base TileViewBridge.
 * ResolveItemType maps each data item's Type string to an AcceleratorType. The size methods and
 * CreateViewForType switch on that type to pick a size for each visual state and to get a view,
 * either from the recycler or newly built. When AnimateCreate is set, BindData queues new views at
 * zero opacity, and DiffFinished fades them in as one batch before re-measuring the last item.
 * Per-group first-focus flags decide how much the focused tile speaks. SetViewRecycler must run
 * before any view is created or disposed.
 */
using Tizen.TV.NUI;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;
using InternetImageView = Tizen.Tv.App.CoBA.Edenview.InternetImageView;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// The generic argument makes AcceleratorType the key for view creation, recycling and sizing.
    /// </summary>
    internal class AcceleratorBridge : TileViewBridge<AcceleratorBridge.AcceleratorType>
    {
        private readonly AcceleratorPageView acceleratorPageView;
        /// <summary>
        /// Set through SetViewRecycler rather than the constructor, so it is null until then.
        /// CreateViewForType and DisposeItem use it without a null check.
        /// </summary>
        private Recycler<AcceleratorType, TileView> recycler;
        private readonly TileViewFactory tileViewFactory;
        internal event Action AcceleratorPageVisibilityChanged;

        internal event Action<bool> AcceleratorVisibilityChanged;

        internal event Action FocusedItemSelected;

        /// <summary>
        /// Read when each view is bound, not when DiffFinished runs. Turning it on only affects
        /// views bound afterwards.
        /// </summary>
        public bool AnimateCreate
        {
            get; set;
        }

        /// <summary>
        /// One animation object is reused for every fade-in batch. DiffFinished stops and clears it
        /// before adding the next batch.
        /// </summary>
        private AnimationExtension createAnimation = new AnimationExtension(150);
        /// <summary>
        /// Bound views still waiting for their fade-in. Because it is a set, a view bound twice
        /// before DiffFinished is animated once. DisposeItem removes entries so a disposed view is
        /// never animated.
        /// </summary>
        private readonly HashSet<TileView> animateCreateViews = new HashSet<TileView>();

        public AcceleratorBridge(AcceleratorPageView acceleratorPageView, TileViewFactory tileViewFactory, IReadOnlyList<IReadOnlyList<TileViewModel>> viewData, IReadOnlyList<TileViewModel> groupList) :
            base(FocusBlocker.BlockType.Accelerator, viewData, groupList)
        {
            this.acceleratorPageView = acceleratorPageView;
            this.tileViewFactory = tileViewFactory;
        }

        /// <summary>
        /// Releases the shared fade-in animation and nulls the field. DiffFinished must not find
        /// queued views after this call.
        /// </summary>
        public void Dispose()
        {
            createAnimation.Clear();
            createAnimation.Dispose();
            createAnimation = null;
        }

        /// <summary>
        /// Must be called before the base class asks for or disposes any view.
        /// </summary>
        internal void SetViewRecycler(Recycler<AcceleratorType, TileView> recycler)
        {
            this.recycler = recycler;
        }

        /// <summary>
        /// Default is what ResolveItemType returns for an unrecognised Type string, and it gets an
        /// AdvancedImageView. Empty is produced for the "Replace" type.
        /// </summary>
        public enum AcceleratorType
        {
            //Only for error usage. DO NOT CREATE
            Default = 0,
            External = 1, // for those items whose type is unknown in EdenView, EdenView don't need to know its subview/style

            // for those items EdenView need to add style to its subviews
            SourcePreview,
            SettingPreview,

            // for those new add style and add some bg to their views
            SearchEmptyPreview,
            LiveTVRecommendedChPreview,
            LiveTVFunctionPreview,
            LiveTVDefaultChPreview,
            MusicPreview,
            InternetPreview,
            SetupPreview,
            ImageTextPreview,
            ImagePreview,
            ImageTitlePreview,
            VideoPreview,
            DescriptionPreview,

            // virtual type
            Empty
        }

        /// <summary>
        /// Unscaled group title height. Both the title's height and its vertical offset scale it by
        /// GUIDef.FONT_ENLARGE_RATIO.
        /// </summary>
        private static readonly int GroupTitleHeight = 46;

        /// <summary>
        /// Builds a fresh view for a type inside a CheckTime scope labelled with that type. Every
        /// enum member except Default has its own case; Default falls through to AdvancedImageView.
        /// </summary>
        private TileView CreateNewView(AcceleratorType type)
        {
            using (new CheckTime($"Creating item for type:{type}"))
            {
                switch (type)
                {
                    case AcceleratorType.External:
                        return new ContainerTileView(tileViewFactory);
                    case AcceleratorType.SourcePreview:
                        return new SourceIconView();
                    case AcceleratorType.SettingPreview:
                        return new SettingIconView();
                    case AcceleratorType.LiveTVFunctionPreview:
                        return new FunctionIconView();
                    case AcceleratorType.LiveTVDefaultChPreview:
                        return new LiveTVDefaultChView();
                    case AcceleratorType.SearchEmptyPreview:
                        return new AcceleratorTextView();
                    case AcceleratorType.InternetPreview:
                        return new InternetImageView();
                    case AcceleratorType.MusicPreview:
                        return new MusicItemView();
                    case AcceleratorType.LiveTVRecommendedChPreview:
                        return new LiveTVRecommendedChPreview();
                    case AcceleratorType.SetupPreview:
                        return new SetupPreviewView();
                    case AcceleratorType.ImageTextPreview:
                        return new WebAppImageView();
                    case AcceleratorType.ImagePreview:
                        return new AcceleratorImageView();
                    case AcceleratorType.ImageTitlePreview:
                        return new ImageTitlePreviewView();
                    case AcceleratorType.Empty:
                        return new EmptyTileView();
                    case AcceleratorType.VideoPreview:
                        return new VideoTileView();
                    case AcceleratorType.DescriptionPreview:
                        return new DescriptionView();
                    default:
                        return new AdvancedImageView();
                }
            }
        }

        /// <summary>
        /// Called after a data diff has been applied. StopFinal first jumps any batch still running
        /// to its end values, so those views finish at full opacity. The old targets are then
        /// cleared and each queued view gets its own ease-out to opacity 1. The title and last-item
        /// widths are refreshed whether or not anything was animated.
        /// </summary>
        internal void DiffFinished()
        {
			if (animateCreateViews.Any())
			{
				createAnimation.Stop(Animation.EndActions.StopFinal);
				createAnimation.Clear();
				foreach (var v in animateCreateViews)
				{
					createAnimation.AnimateTo(v, nameof(View.Opacity), 1f,
											  new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut));
				}
				// The queue is emptied before Play so that views bound after this point start a
				// new batch.
				animateCreateViews.Clear();
				createAnimation.Play();
			}
			UpdateGroupTitleWidth();
            UpdateLastItemWidth();
		}

        /// <summary>
        /// Only the very last item, and only when it is a SearchEmptyPreview, is refreshed. Its
        /// size depends on the widths of every tile before it and on the list width, both of which
        /// can change with a diff. An empty bridge or an empty last group returns early.
        /// </summary>
        private void UpdateLastItemWidth()
        {
            var groupIndex = GetGroupCount() - 1;
            if (groupIndex < 0)
            {
                return;
            }

            var itemIndex = GetItemCount(groupIndex) - 1;
            if (itemIndex < 0)
            {
                return;
            }

            var data = GetDataItem(groupIndex, itemIndex);
            if ((AcceleratorType)data.TileViewType == AcceleratorType.SearchEmptyPreview)
            {
                acceleratorPageView.NeedUpdateItem(groupIndex, itemIndex, data);
            }
        }

        /// <summary>
        /// A view taken from the recycler keeps the TileType it was stamped with. It only needs
        /// Show to become visible again. A new view is stamped with its type so DisposeItem can
        /// later file it under the same key. Both paths attach the view to this bridge.
        /// </summary>
        protected override TileView CreateViewForType(AcceleratorType type)
        {
            var view = recycler.Obtain(type);
            if (view == null)
            {
                FSLogger.Debug($"Create a new tile view for type {type}, create animate = {AnimateCreate}");
                view = CreateNewView(type);
                view.TileType = type;
            }
            else
            {
                FSLogger.Debug($"Reuse old tile view for type {type}, create animate = {AnimateCreate}");
                view.Show();
            }
            view.AttachToBridge(this);
            return view;
        }

        /// <summary>
        /// There are three speech cases. While the focus blocker for this bridge's block type is
        /// active, the tile is focused with TTS mode None. Otherwise, the first focus in a group
        /// plays the index with the group's item count and group item, then clears that group's
        /// flag. Later focuses in the same group use Short. Every other group's flag is then set
        /// back to true. For example, moving from group 0 into group 1 reads group 1's index once,
        /// and returning to group 0 reads its index again.
        /// </summary>
        protected override void HandleFocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected)
        {
            FSLogger.Debug($"FocusChange tile={data?.Tile?.ID} focused={focused} selected={selected}");
            if (focused)
            {
                if (FocusBlocker.IsActive(blockerType))
                {
                    view.OnFocused(data, TtsPlayer.Mode.None, 0, null, null);
                }
                else
                {
                    if (GetFirstFocusOnGroup(groupIndex))
                    {
                        var count = GetItemCount(groupIndex);
                        view.OnFocused(data, TtsPlayer.Mode.PlayIndex, count, GetGroupItem(groupIndex), null);
                        SetFirstFocusOnGroup(groupIndex, false);
                    }
                    else
                    {
                        view.OnFocused(data, TtsPlayer.Mode.Short, 0, null, null);
                    }
                    // set first focus flag to true for other group
                    var groupCount = GetGroupCount();
                    for (var index = 0; index < groupCount; index++)
                    {
                        if (groupIndex != index)
                        {
                            SetFirstFocusOnGroup(index, true);
                        }
                    }
                }

            }
            else
            {
                view.OnUnfocused(data, selected);
            }
        }

        /// <summary>
        /// The container check runs first, so any data that ContainerTileView can build becomes
        /// External whatever its Type string is. Several strings map to differently named members,
        /// for example "AdsPreview" to VideoPreview and "SourceLauncherPreview" to
        /// LiveTVFunctionPreview.
        /// </summary>
        protected override AcceleratorType ResolveItemType(TileViewModel data)
        {
            FSLogger.Debug("id=" + data.Tile?.ID + " type=" + data.Type);
            if (ContainerTileView.CanCreate(tileViewFactory, data))
            {
                return AcceleratorType.External;
            }
            
            switch (data.Type)
            {
                case "Replace":
                    return AcceleratorType.Empty;
                case "SourcePreview":
                    return AcceleratorType.SourcePreview;
                case "SettingPreview":
                    return AcceleratorType.SettingPreview;
                case "SearchEmptyPreview":
                    return AcceleratorType.SearchEmptyPreview;
                case "LiveTVRecommendedChPreview":
                    return AcceleratorType.LiveTVRecommendedChPreview;
                case "SourceLauncherPreview":
                    return AcceleratorType.LiveTVFunctionPreview;
                case "LiveTVDefaultChPreview":
                    return AcceleratorType.LiveTVDefaultChPreview;
                case "InternetPreview":
                    return AcceleratorType.InternetPreview;
                case "SetupPreview":
                    return AcceleratorType.SetupPreview;
                case "AdsPreview":
                    return AcceleratorType.VideoPreview;
                case "ImagePreview":
                    return AcceleratorType.ImagePreview;
                case "ImageTitlePreview":
                    return AcceleratorType.ImageTitlePreview;
                case "DescriptionPreview":
                    return AcceleratorType.DescriptionPreview;
                case "ImageTextPreview":
                    // "ImageTextPreview" is split by its UI extension. A non-blank source_icon_url
                    // makes it MusicPreview. A missing extension or a blank URL keeps it
                    // ImageTextPreview.
                    var extension = data.CurrentElement.UiExtension?.ToObject<MusicItemView.Extension>();
                    if (string.IsNullOrWhiteSpace(extension?.source_icon_url))
                    {
                        return AcceleratorType.ImageTextPreview;
                    }
                    else
                    {
                        return AcceleratorType.MusicPreview;
                    }
                default:
                    return AcceleratorType.Default;
            }
        }

        /// <summary>
        /// Returns the unfocused size. Types without a case here (LiveTVRecommendedChPreview,
        /// ImageTextPreview, ImagePreview, ImageTitlePreview, VideoPreview and Default) are sized
        /// as AcceleratorImageView. SettingPreview sizes depend on the item count of group 0.
        /// </summary>
        protected override Size2D GetNormalViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case AcceleratorType.External:
                    return ContainerTileView.GetUnfocusedSize(tileViewFactory, data);
                case AcceleratorType.SourcePreview:
                    return SourceIconView.GetUnfocusedSize();
                case AcceleratorType.SettingPreview:
                    return SettingIconView.GetUnfocusedSize(GetItemCount(0));
                case AcceleratorType.LiveTVFunctionPreview:
                    return FunctionIconView.GetUnfocusedSize(data);
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetUnfocusedSize(data);
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetUnfocusedSize(CalculateWidthBeforeTile(data), acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return InternetImageView.GetUnfocusedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetUnfocusedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetUnfocusedSize();
                case AcceleratorType.DescriptionPreview:
                    return DescriptionView.GetFocusedSize(data);
                case AcceleratorType.Empty:
                    return EmptyTileView.GetUnfocusedSize();
                default:
                    return AcceleratorImageView.GetUnfocusedSize(data);
            }
        }

        /// <summary>
        /// Returns a new Size2D with the same width and height, so the caller gets its own object
        /// rather than the one GetNormalViewSize produced.
        /// </summary>
        internal Size2D GetNormalTileSize(TileViewModel data)
        {
            var size = GetNormalViewSize(data);
            return new Size2D(size.Width, size.Height);
        }

        /// <summary>
        /// Uses the same type-to-class mapping as GetNormalViewSize, but returns the focused size
        /// of each class.
        /// </summary>
        protected override Size2D GetFocusedViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case AcceleratorType.External:
                    return ContainerTileView.GetFocusedSize(tileViewFactory, data);
                case AcceleratorType.SourcePreview:
                    return SourceIconView.GetFocusedSize();
                case AcceleratorType.SettingPreview:
                    return SettingIconView.GetFocusedSize(GetItemCount(0));
                case AcceleratorType.LiveTVFunctionPreview:
                    return FunctionIconView.GetFocusedSize(data);
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetFocusedSize(data);
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetFocusedSize(CalculateWidthBeforeTile(data), acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return InternetImageView.GetFocusedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetFocusedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetFocusedSize();
                case AcceleratorType.DescriptionPreview:
                    return DescriptionView.GetFocusedSize(data);
                case AcceleratorType.Empty:
                    return EmptyTileView.GetFocusedSize();
                default:
                    return AcceleratorImageView.GetFocusedSize(data);
            }
        }

        /// <summary>
        /// Walks groups and items in display order and adds up unfocused widths until it reaches
        /// the given item, compared with ==. For example, with widths 200 and 300 ahead of the
        /// target, it returns 500. If the item is not found, the total of all widths is returned.
        /// </summary>
        private int CalculateWidthBeforeTile(TileViewModel tile)
        {
            var sum = 0;
            var groupCount = GetGroupCount();
            for (var groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                var itemCount = GetItemCount(groupIndex);
                for (var itemIndex = 0; itemIndex < itemCount; itemIndex++)
                {
                    var data = GetDataItem(groupIndex, itemIndex);
                    if (data == tile)
                    {
                        return sum;
                    }
                    sum += GetNormalViewSize(data).Width;
                }
            }

            return sum;
        }

        /// <summary>
        /// Falls back to the given view when it is not a TileView or when the tile has no remind
        /// view of its own.
        /// </summary>
        public override View GetRemindView(int groupIndex, int itemIndex, View view)
        {
            return (view as TileView)?.GetRemindView() ?? view;
        }

        /// <summary>
        /// Uses the same mapping as the other size methods, but returns selected sizes.
        /// </summary>
        protected override Size2D GetSelectedViewSize(TileViewModel data)
        {
            switch (GetItemType(data))
            {
                case AcceleratorType.External:
                    return ContainerTileView.GetSelectedSize(tileViewFactory, data);
                case AcceleratorType.SourcePreview:
                    return SourceIconView.GetSelectedSize();
                case AcceleratorType.SettingPreview:
                    return SettingIconView.GetSelectedSize(GetItemCount(0));
                case AcceleratorType.LiveTVFunctionPreview:
                    return FunctionIconView.GetSelectedSize(data);
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetSelectedSize(data);
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetSelectedSize(CalculateWidthBeforeTile(data), acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return InternetImageView.GetSelectedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetSelectedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetSelectedSize();
                case AcceleratorType.DescriptionPreview:
                    return DescriptionView.GetSelectedSize(data);
                case AcceleratorType.Empty:
                    return EmptyTileView.GetSelectedSize();
                default:
                    return AcceleratorImageView.GetSelectedSize(data);
            }
        }

        /// <summary>
        /// Only External, SettingPreview, SourcePreview and InternetPreview have their own menu
        /// widths. All other types use the AcceleratorImageView widths for the given data.
        /// </summary>
        internal Tuple<int, int> GetMenuWidth(TileViewModel data)
        {
            // if need support to different length,
            // please also modify the code in EdenViewManager.BuildMenu
            switch (GetItemType(data))
            {
                case AcceleratorType.External:
                    return ContainerTileView.GetMenuWidth(tileViewFactory, data);
                case AcceleratorType.SettingPreview:
                    return SettingIconView.GetMenuWidth(GetItemCount(0));
                case AcceleratorType.SourcePreview:
                    return SourceIconView.GetMenuWidth();
                case AcceleratorType.InternetPreview:
                    return InternetImageView.GetMenuWidth();
                default:
                    return AcceleratorImageView.GetMenuWidth(data);
            }
        }

        /// <summary>
        /// The y offset moves the label up by half the extra height added by font enlargement,
        /// which keeps its centre where an unscaled label at y 18 would sit. For example, with a
        /// ratio of 1.5 the height becomes 69 and y becomes 18 - 11.5 = 6.5.
        /// </summary>
        protected override View CreateGroupTitleView()
        {
            FSLogger.Debug("CreateGroupTitle");
            var title = new TextLabel
            {
                Position = new Position(0, 18 - GroupTitleHeight * (GUIDef.FONT_ENLARGE_RATIO - 1) / 2, 0)
            };
            title.BindStyle("R_BLACKTEXT_TITLE2", false);
            title.PixelSize = GUIDef.FONT_SIZE_31;
            title.VerticalAlignment = VerticalAlignment.Center;

            return title;
        }

        /// <summary>
        /// A view that is not a TextLabel is only logged and left unchanged. A missing element or
        /// title shows an empty string. The height scaling must match the offset used in
        /// CreateGroupTitleView.
        /// </summary>
        protected override void BindGroupTitleView(View view, TileViewModel data)
        {
            var titleView = view as TextLabel;
            if (titleView == null)
            {
                FSLogger.Error("titleView is null.");
            }
            else
            {
                titleView.Text = data.CurrentElement?.Title ?? string.Empty;
                titleView.SizeHeight = GroupTitleHeight * GUIDef.FONT_ENLARGE_RATIO;
            }
        }

        /// <summary>
        /// The type is read before UnbindData, and the view leaves the fade queue so DiffFinished
        /// never animates it. Only SettingIconView instances go back into the recycler; every other
        /// view is destroyed. As a result, recycler reuse in CreateViewForType only happens for
        /// SettingPreview views.
        /// </summary>
        internal override void DisposeItem(TileView view)
        {
            var type = (AcceleratorType)view.TileType;

            view.UnbindData();
            animateCreateViews.Remove(view);
            if (view is SettingIconView)
            {
                recycler.Put(type, view);
            }
            else
            {
                view.DisposeItem();
            }
        }

        /// <summary>
        /// Visibility changes of items need no handling for accelerator tiles.
        /// </summary>
        protected override void ItemVisibleChange(TileViewModel data, TileView view, ItemVisibleChangeType type)
        {
            // do nothing
        }

        /// <summary>
        /// Reads the separator flag from the group's header item. A missing element gives no
        /// divider.
        /// </summary>
        public override bool IsNeedItemDivider(int groupIndex)
        {
            return GetGroupItem(groupIndex).CurrentElement?.ItemSeparator ?? false;
        }

        /// <summary>
        /// Reads the header of the next group, so it must not be called for the last group. The
        /// divider shows only when that next group's header carries a tile.
        /// </summary>
        public bool IsGroupDividerVisible(int groupIndex)
        {
            FSLogger.Assert(groupIndex != GetGroupCount() - 1, "Error group index, it's the last group!");
            // if there has data in next group, return true
            return GetGroupItem(groupIndex + 1).Tile != null;
        }

        /// <summary>
        /// Group titles in the accelerator never bounce.
        /// </summary>
        public override bool IsGroupTitleNeedBounce(int groupIndex)
        {
            return false;
        }

        /// <summary>
        /// This and the next two methods only log where needed and relay the notification to
        /// subscribers, if there are any.
        /// </summary>
        internal void OnAcceleratorVisibilityChanged(bool isVisible)
        {
            FSLogger.Debug($"Accelerator background visibility changed to {isVisible}");
            AcceleratorVisibilityChanged?.Invoke(isVisible);
        }

        internal void OnAcceleratorPageVisibilityChanged()
        {
            FSLogger.Debug("AcceleratorVisibilityChanged");
            AcceleratorPageVisibilityChanged?.Invoke();
        }

        internal void OnFocusedItemSelected()
        {
            FocusedItemSelected?.Invoke();
        }

        /// <summary>
        /// Visibility is taken from the page view, not tracked in this bridge.
        /// </summary>
        internal bool IsAcceleratorVisible()
        {
            return acceleratorPageView.IsVisible();
        }

        /// <summary>
        /// The base binding runs first, and opacity is set afterwards. With AnimateCreate, the view
        /// starts transparent and waits for DiffFinished. Otherwise it is forced to 1, so a
        /// recycled view left at 0 by an earlier batch still becomes visible.
        /// </summary>
        protected override void BindData(TileView view, TileViewModel data)
        {
            base.BindData(view, data);
            if (AnimateCreate)
            {
                view.Opacity = 0;
                animateCreateViews.Add(view);
            }
            else
            {
                view.Opacity = 1;
            }
        }

        /// <summary>
        /// Setting true also resets the per-group first-focus flags, so the next focus in any group
        /// reads its index. Setting false only stores the value.
        /// </summary>
        internal bool FirstFocus
        {
            get
            {
                return firstFocus;
            }
            set
            {
                firstFocus = value;
                if (value)
                {
                    ResetFirstFocusOnGroup();
                }
            }
        }
        /// <summary>
        /// Starts as true.
        /// </summary>
        private bool firstFocus = true;
    }
}
