/*
 * Turns accelerator tile models into concrete tile views for a grouped list and supplies their
 * sizes, focus speech and fade-in. ResolveItemType maps each model to an AcceleratorType from a
 * container-factory check or its Type string. CreateViewForType reuses a view from the recycler or
 * builds one through CreateNewView, and DisposeItem puts it back under the type stored on the
 * view. The normal, focused, selected and menu size queries all switch on that same type. While
 * AnimateCreate is set, BindData hides bound views and collects them, and DiffFinished fades them
 * in together and then refreshes title and last-item widths. SetViewRecycler has to be called
 * before any view is created or disposed, because both paths use the recycler directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using static Tizen.TV.NUI.LinearBridge;
using Tizen.Tv.App.FirstScreen.Common;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// Bridge for the accelerator row. It hands FocusBlocker.BlockType.Accelerator to the base
    /// class, which HandleFocusChange later checks as blockerType.
    /// </summary>
    internal class AcceleratorBridge : TileViewBridge<AcceleratorBridge.AcceleratorType>
    {
        /// <summary>
        /// CreateNewView maps each value to one concrete view class, and Default falls through to
        /// AdvancedImageView. MusicPreview never comes from a Type string of its own;
        /// ResolveItemType picks it for image-text items whose extension has a source icon.
        /// </summary>
        public enum AcceleratorType
        {
            Default,
            External,
            SourcePreview,
            SettingPreview,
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
            Empty
        }

        /// <summary>
        /// Base height of a group title. BindGroupTitleView scales it by FONT_ENLARGE_RATIO, and
        /// CreateGroupTitleView uses it to shift the label up by half of that growth.
        /// </summary>
        private static readonly int GroupTitleHeight = 46;
        /// <summary>
        /// BindData reads this for every bind. While it is true, views start transparent and wait
        /// for DiffFinished to fade them in.
        /// </summary>
        public bool AnimateCreate { get; set; } = false;
        internal event Action AcceleratorPageVisibilityChanged;

        internal event Action FocusedItemSelected;

        internal bool FirstFocus
        {
            get => firstFocus;
            // Setting true resets the first-focus flag of every group through the base class, so
            // the next focus in any group is announced in full. Setting false only stores the
            // flag.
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
        /// One shared animation holds every pending fade-in. Dispose clears it, releases it and
        /// leaves the field null.
        /// </summary>
        private AnimationExtension createAnimation = new AnimationExtension(150);
        /// <summary>
        /// Views bound with AnimateCreate on that DiffFinished has not yet faded. Being a set, a
        /// view bound twice is faded once, and DisposeItem removes views so that a recycled view is
        /// not faded by a later pass.
        /// </summary>
        private readonly HashSet<TileView> animateCreateViews = new HashSet<TileView>();
        private readonly AcceleratorPageView acceleratorPageView;
        private Recycler<AcceleratorType, TileView> recycler;
        private bool firstFocus = true;
        private readonly TileViewFactory tileViewFactory;


        public AcceleratorBridge(AcceleratorPageView acceleratorPageView,
                                 TileViewFactory tileViewFactory,
                                 IReadOnlyList<IReadOnlyList<TileViewModel>> viewData,
                                 IReadOnlyList<TileViewModel> groupList)
                : base(FocusBlocker.BlockType.Accelerator, viewData, groupList)
        {
            this.acceleratorPageView = acceleratorPageView;
            this.tileViewFactory = tileViewFactory;
        }

        /// <summary>
        /// Clears the animation's animators before disposing it, then drops the reference.
        /// </summary>
        public void Dispose()
        {
            createAnimation.Clear();
            createAnimation.Dispose();
            createAnimation = null;
        }

        internal void SetViewRecycler(Recycler<AcceleratorType, TileView> recycler)
        {
            this.recycler = recycler;
        }


        /// <summary>
        /// Builds a fresh view for a type with no recycled instance, timed inside a CheckTime scope
        /// labelled with the type. Only External needs the factory, since ContainerTileView builds
        /// its content through it.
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
                        return new Presentation.InternetImageView();
                    case AcceleratorType.MusicPreview:
                        return new MusicItemView();

                    case AcceleratorType.LiveTVRecommendedChPreview:
                        return new LiveTVRecommendedChPreview();

                    case AcceleratorType.SetupPreview:
                        return new SetupPreviewView();

                    case AcceleratorType.ImageTextPreview:
                        return new Presentation.WebAppImageView();

                    case AcceleratorType.ImagePreview:
                        return new AcceleratorImageView();
                    case AcceleratorType.ImageTitlePreview:
                        return new ImageTitlePreviewView();

                    case AcceleratorType.Empty:
                        return new EmptyTileView();

                    case AcceleratorType.VideoPreview:
                        return new VideoTileView();

                    default:
                        return new AdvancedImageView();

                }
            }
        }

        /// <summary>
        /// Runs after the list applies a data diff. A fade still running is stopped at its end
        /// values, so views from the last pass end fully opaque. Its animators are cleared, and
        /// each collected view gets one EaseOut opacity-to-1 animation before all of them play
        /// together. The set is emptied first, so views bound later wait for the next call. Title
        /// and last-item widths are refreshed even when nothing was animated.
        /// </summary>
        internal void DiffFinished()
        {
            if (animateCreateViews.Any())
            {
                createAnimation.Stop(Animation.EndActions.StopFinal);
                createAnimation.Clear();
                foreach (var view in animateCreateViews)
                {
                    createAnimation.AnimateTo(view, "Opacity", 1.0f, new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut));
                }
                animateCreateViews.Clear();
                createAnimation.Play();
            }

            UpdateGroupTitleWidth();
            UpdateLastItemWidth();
        }

        /// <summary>
        /// Only a SearchEmptyPreview as the last item of the last group is refreshed, because its
        /// width depends on the widths of everything before it and on the list width, and both can
        /// change after a diff. Nothing happens when there are no groups or the last group is
        /// empty.
        /// </summary>
        private void UpdateLastItemWidth()
        {
            var groupIndex = GetGroupCount() - 1;
            if (groupIndex >= 0)
            {
                var itemIndex = GetItemCount(groupIndex) - 1;
                if (itemIndex >= 0)
                {
                    var data = GetDataItem(groupIndex, itemIndex);
                    if ((AcceleratorType)data.TileViewType == AcceleratorType.SearchEmptyPreview)
                    {
                        acceleratorPageView.NeedUpdateItem(groupIndex, itemIndex, data);
                    }
                }
            }
        }

        /// <summary>
        /// A new view gets its TileType here, and a reused one keeps the type it was created with.
        /// DisposeItem relies on it to return the view under the right recycler key. Reused views
        /// are shown again, and both kinds are attached to this bridge before being returned.
        /// </summary>
        protected override TileView CreateViewForType(AcceleratorType type)
        {
            var view = recycler.Obtain(type);
            if (view == null)
            {
                Logger.Debug($"Create a new tile view for type {type}, create animate = {AnimateCreate}");
                view = CreateNewView(type);
                view.TileType = type;
            }
            else
            {
                Logger.Debug($"Reuse old tile view for type {type}, create animate = {AnimateCreate}");
                view.Show();
            }

            view.AttachToBridge(this);
            return view;
        }

        /// <summary>
        /// While this bridge's focus blocker is active, a focused view gets TtsPlayer.Mode.None and
        /// no group flags change. Otherwise the first focus in a group uses PlayIndex with the
        /// group's item count and group model, and later focuses in that group use Short. Every
        /// other group's flag is then set back to true. For example, focus group 0 item 0 gives
        /// PlayIndex, item 1 gives Short, and group 1 item 0 gives PlayIndex again and re-arms
        /// group 0.
        /// </summary>
        protected override void HandleFocusChange(TileView view, TileViewModel data, int groupIndex,
                                                  int itemIndex, bool focused, bool selected)
        {

            Logger.Debug($"FocusChange tile={(data?.Tile?.ID)} focused={focused} selected={selected}");
            if (focused)
            {
                if (FocusBlocker.IsActive(blockerType))
                {
                    view.OnFocused(data, TtsPlayer.Mode.None, 0, null);
                }
                else
                {
                    if (GetFirstFocusOnGroup(groupIndex))
                    {
                        view.OnFocused(data, TtsPlayer.Mode.PlayIndex, GetItemCount(groupIndex), GetGroupItem(groupIndex));
                        SetFirstFocusOnGroup(groupIndex, false);
                    }
                    else
                    {
                        view.OnFocused(data, TtsPlayer.Mode.Short);
                    }

                    var groupCount = GetGroupCount();
                    for (int i = 0; i < groupCount; i++)
                    {
                        if (groupIndex != i)
                        {
                            SetFirstFocusOnGroup(i, true);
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
        /// The container check comes before the string switch, so any model the factory can build
        /// becomes External whatever its Type says. A few strings map to differently named types:
        /// Replace gives Empty, SourceLauncherPreview gives LiveTVFunctionPreview and AdsPreview
        /// gives VideoPreview. Unknown or null Type values fall to Default.
        /// </summary>
        protected override AcceleratorType ResolveItemType(TileViewModel data)
        {
            Logger.Debug($"id={data.Tile?.ID} type={data.Type}");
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
                case "ImageTextPreview":
                    // UiExtension is a Json.NET token read into MusicItemView.Extension. With no
                    // extension the result is null, and the item stays ImageTextPreview.
                    var extension = data.CurrentElement.UiExtension?.ToObject<MusicItemView.Extension>();
                    // An image-text item that carries a source icon is shown as a music item.
                    return string.IsNullOrWhiteSpace(extension?.source_icon_url) ? AcceleratorType.ImageTextPreview : AcceleratorType.MusicPreview;
                default:
                    return AcceleratorType.Default;
            }
        }

        /// <summary>
        /// Unfocused size per type. SettingPreview depends on the item count of group 0, and
        /// SearchEmptyPreview fills space based on the summed width before it and the list width.
        /// VideoPreview, ImageTitlePreview and Default share AcceleratorImageView sizing. The
        /// focused and selected methods follow the same mapping.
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
                    // Passes whether this model is, by reference, the last item of group 0. For
                    // example, with three items in group 0 it is true only for GetDataItem(0, 2),
                    // and false for function icons in any other group.
                    return FunctionIconView.GetUnfocusedSize(data == GetDataItem(0, GetItemCount(0) - 1));
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetUnfocusedSize();
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetUnfocusedSize(CalculateWidthBeforeTile(data),
                                                                acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return Presentation.InternetImageView.GetUnfocusedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetUnfocusedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetUnfocusedSize();
                case AcceleratorType.Empty:
                    return EmptyTileView.GetUnfocusedSize();
                case AcceleratorType.VideoPreview:
                    return AcceleratorImageView.GetUnfocusedSize(data);
                case AcceleratorType.ImageTitlePreview:
                    return AcceleratorImageView.GetUnfocusedSize(data);
                default:
                    return AcceleratorImageView.GetUnfocusedSize(data);
            }
        }

        internal Size2D GetNormalTileSize(TileViewModel data)
        {
            // Returns a newly constructed Size2D holding the same width and height, so the caller
            // gets a separate object from the one the view size method returned.
            var result = GetNormalViewSize(data);
            return new Size2D(result.Width, result.Height);
        }

        /// <summary>
        /// Same type-to-view mapping as GetNormalViewSize, with focused sizes.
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
                    return FunctionIconView.GetFocusedSize(data == GetDataItem(0, GetItemCount(0) - 1));
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetFocusedSize();
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetFocusedSize(CalculateWidthBeforeTile(data),
                                                              acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return Presentation.InternetImageView.GetFocusedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetFocusedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetFocusedSize();
                case AcceleratorType.Empty:
                    return EmptyTileView.GetFocusedSize();
                case AcceleratorType.VideoPreview:
                    return AcceleratorImageView.GetFocusedSize(data);
                case AcceleratorType.ImageTitlePreview:
                    return AcceleratorImageView.GetFocusedSize(data);
                default:
                    return AcceleratorImageView.GetFocusedSize(data);
            }
        }

        /// <summary>
        /// Walks the groups in order and adds the unfocused width of every item before the given
        /// model, matched by reference. For example, group 0 widths 200 and 300 with the tile first
        /// in group 1 give 500. Only item widths are counted. If the model is not found, the width
        /// of all items is returned.
        /// </summary>
        private int CalculateWidthBeforeTile(TileViewModel tile)
        {
            var totalWidth = 0;
            var groupCount = GetGroupCount();
            for (var group = 0; group < groupCount; group++)
            {
                var itemCount = GetItemCount(group);
                for (var item = 0; item < itemCount; item++)
                {
                    var data = GetDataItem(group, item);
                    if (data == tile)
                    {
                        return totalWidth;
                    }

                    totalWidth += GetNormalViewSize(data).Width;
                }
            }

            return totalWidth;
        }

        public override View GetRemindView(int groupIndex, int itemIndex, View view)
        {
            // Uses the tile's own remind view when the view is a TileView and that call gives a
            // non-null view. Otherwise the view passed in is returned.
            return (view as TileView)?.GetRemindView() ?? view;
        }

        /// <summary>
        /// Same type-to-view mapping as GetNormalViewSize, with selected sizes.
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
                    return FunctionIconView.GetSelectedSize(data == GetDataItem(0, GetItemCount(0) - 1));
                case AcceleratorType.LiveTVDefaultChPreview:
                    return LiveTVDefaultChView.GetSelectedSize();
                case AcceleratorType.SearchEmptyPreview:
                    return AcceleratorTextView.GetSelectedSize(CalculateWidthBeforeTile(data),
                                                               acceleratorPageView.GetListWidth());
                case AcceleratorType.InternetPreview:
                    return Presentation.InternetImageView.GetSelectedSize();
                case AcceleratorType.MusicPreview:
                    return MusicItemView.GetSelectedSize(data);
                case AcceleratorType.SetupPreview:
                    return SetupPreviewView.GetSelectedSize();
                case AcceleratorType.Empty:
                    return EmptyTileView.GetSelectedSize();
                case AcceleratorType.VideoPreview:
                    return AcceleratorImageView.GetSelectedSize(data);
                case AcceleratorType.ImageTitlePreview:
                    return AcceleratorImageView.GetSelectedSize(data);
                default:
                    return AcceleratorImageView.GetSelectedSize(data);
            }
        }

        internal Tuple<int, int> GetMenuWidth(TileViewModel data)
        {
            // Only External, SettingPreview, SourcePreview and InternetPreview have their own menu
            // widths. Every other type, including Music, Video and Empty, uses
            // AcceleratorImageView's value for the model.
            switch (GetItemType(data))
            {
                case AcceleratorType.External:
                    return ContainerTileView.GetMenuWidth(tileViewFactory, data);
                case AcceleratorType.SettingPreview:
                    return SettingIconView.GetMenuWidth(GetItemCount(0));
                case AcceleratorType.SourcePreview:
                    return SourceIconView.GetMenuWidth();
                case AcceleratorType.InternetPreview:
                    return Presentation.InternetImageView.GetMenuWidth();
            }

            return AcceleratorImageView.GetMenuWidth(data);
        }

        // Bridge self
        protected override View CreateGroupTitleView()
        {
            Logger.Debug("CreateGroupTitle");
            // BindGroupTitleView sets the height to GroupTitleHeight times the ratio, so moving
            // the label up by half that growth keeps its centre where a 46-high label at y 18
            // would sit. For example, a ratio of 1.5 gives y 6.5 and height 69, with the centre
            // still at 41.
            var titleView = new TextLabel()
            {
                Position = new Position(0, 18.0f - GroupTitleHeight * (GUIDef.FONT_ENLARGE_RATIO - 1) / 2, 0)
            };
            titleView.BindStyle("R_BLACKTEXT_TITLE2");
            titleView.PixelSize = GUIDef.FONT_SIZE_31;
            titleView.VerticalAlignment = VerticalAlignment.Center;
            return titleView;
        }

        protected override void BindGroupTitleView(View view, TileViewModel data)
        {
            // Views that are not TextLabels are logged and left unbound.
            if (!(view is TextLabel titleView))
            {
                Logger.Error("titleView is null.");
                return;
            }

            // A model with no current element gets an empty title rather than keeping the recycled
            // label's old text.
            titleView.Text = data.CurrentElement?.Title ?? string.Empty;
            titleView.SizeHeight = GroupTitleHeight * GUIDef.FONT_ENLARGE_RATIO;
            return;
        }

        internal override void DisposeItem(TileView view)
        {
            // The type is read from the view before unbinding. The view also leaves the pending
            // fade set, so a parked view is not animated by the next DiffFinished.
            var tileType = (AcceleratorType)view.TileType;
            view.UnbindData();
            animateCreateViews.Remove(view);
            recycler.Put(tileType, view);
        }

        /// <summary>
        /// No work is needed when an item's visibility changes.
        /// </summary>
        protected override void ItemVisibleChange(TileViewModel data, TileView view, ItemVisibleChangeType type)
        {
        }

        public override bool IsNeedItemDivider(int groupIndex)
        {
            // The group model's ItemSeparator decides this, and a group with no current element
            // gets no item dividers.
            return GetGroupItem(groupIndex).CurrentElement?.ItemSeparator ?? false;
        }

        public bool IsGroupDividerVisible(int groupIndex)
        {
            // Needs a group index below the last one, because it looks at the next group. The
            // divider is shown only when the next group's model has a Tile.
            Logger.Assert(groupIndex != (GetGroupCount() - 1), "Error group index, it's the last group!");
            return GetGroupItem(groupIndex + 1).Tile != null;
        }

        public override bool IsGroupTitleNeedBounce(int groupIndex)
        {
            // Group titles never bounce in this row.
            return false;
        }

        internal void AcceleratorVisibilityChanged()
        {
            Logger.Debug("AcceleratorVisibilityChanged");
            // Relays page visibility changes to subscribers, and does nothing when there are none.
            AcceleratorPageVisibilityChanged?.Invoke();
        }

        internal void OnFocusedItemSelected()
        {
            // Relays selection of the focused item to subscribers, if any.
            FocusedItemSelected?.Invoke();
        }

        internal bool IsAcceleratorVisible()
        {
            return acceleratorPageView.IsVisible();
        }

        protected override void BindData(TileView view, TileViewModel data)
        {
            // Opacity is set in both branches after base binding, so a recycled view left
            // transparent or half-faded starts in the right state. With AnimateCreate on it stays
            // invisible until DiffFinished fades it in.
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
    }
}
