/*
 * Shows one tile made of several sub-items and animates focus moving across them. Each tile model
 * gets a pair of views that sit on top of each other: a full-size view that shows when the item
 * has focus and a smaller view for the other states, and only one of the pair is visible at a
 * time. BindData builds or rebinds the pairs and shows the total badge count. OnFocused, the
 * FocusedSubItem setter and OnUnfocused pick the focus-in, change-focus or focus-out routine. Each
 * routine computes slot positions with GetSubItemsPositionX from the current focused index, so
 * that index must be set before the routine runs. The routine applies the result at once when
 * FocusHolder.IsActive() is true and animates it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Accessibility;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// A tile view whose content is a row of sub-item pairs. When GUIDef.HAMBURGER_ENABLE is set,
    /// the row collapses behind a single icon while the tile is unfocused.
    /// </summary>
    internal class CompositeTileView : TileView
    {
        /// <summary>
        /// Gets sub-item focus-change notifications and takes ownership of sub-item views when they
        /// are disposed.
        /// </summary>
        private LauncherListBridge bridge = null;
        /// <summary>
        /// The model last accepted by BindData. Its Tiles list is indexed in parallel with the two
        /// view lists.
        /// </summary>
        private CompositeTileViewModel data = null;

        /// <summary>
        /// Focused-look views, one per tile and in tile order. Index i pairs with
        /// listUnfocusedSubItems[i], and most loops walk both lists by the count of this one.
        /// </summary>
        private List<SystemItemView> listFocusedSubItems = null;
        private List<UnfocusedSystemItemView> listUnfocusedSubItems = null;
        /// <summary>
        /// Set when the bridge has been told a sub-item gained focus and cleared in OnUnfocused.
        /// OnFocused checks it so the gain event is not sent twice.
        /// </summary>
        internal bool IsSubItemFocused { get; private set; } = false;
        /// <summary>
        /// Raised by SubItemFocused with the model tile behind the sub-item view that reported
        /// focus.
        /// </summary>
        internal Action<Tile> OnItemGainedFocus { get; set; }

        #region item
        /// <summary>
        /// Index of the focused sub-item, or -1 while the tile has no focused sub-item.
        /// GetSubItemsPositionX treats -1 as the collapsed or unfocused layout.
        /// </summary>
        private int focusedSubItem = -1;
        internal int FocusedSubItem
        {
            get{
                return focusedSubItem;
            }
            set{

                // Out-of-range indexes are logged and ignored. The stored index, the animations
                // and the events then stay as they were.
                if (listFocusedSubItems == null || value < 0 || value >= listFocusedSubItems.Count)
                {
                    FSLogger.Error("invalid focus index", "FocusedSubItem");
                    return;
                }
                // The old index is kept in a field because PlayChangeFocusAnimation reads it to
                // know which pair to swap back.
                previousFocusedSubItem = focusedSubItem;
                focusedSubItem = value;

                // Moving between two valid sub-items uses the change-focus animation. Coming from
                // -1 uses the full focus-in animation. Setting the same index again plays nothing.
                if(previousFocusedSubItem != -1 && previousFocusedSubItem != focusedSubItem)
                {
                    PlayChangeFocusAnimation();
                }
                else if(previousFocusedSubItem == -1)
                {
                    PlayFocusInAnimation();
                }

                // if sub item focus changed
                if (previousFocusedSubItem != focusedSubItem)
                {
                    // send sub item focus changed event
                    if (previousFocusedSubItem >= 0 && previousFocusedSubItem < listFocusedSubItems.Count)
                    {
                        // The old sub-item gets a lost-focus event before the new one gets its
                        // gained event. If data is null, a null tile is passed.
                        bridge.HandleSubItemFocusChange(listFocusedSubItems[previousFocusedSubItem], data?.Tiles[previousFocusedSubItem], false, false);
                    }
                    bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], true, false);
                    IsSubItemFocused = true;
                }
            }
        }
        /// <summary>
        /// Only meaningful during a focus change. OnUnfocused resets it to -1 together with
        /// focusedSubItem.
        /// </summary>
        private int previousFocusedSubItem = -1;
        #endregion

        #region ui
        /// <summary>
        /// Shared static size. GetUnfocusedSize may return this exact instance, so callers must not
        /// dispose it.
        /// </summary>
        private static readonly Size2D unfocusedSystemItemSize = UnfocusedSystemItemView.GetUnfocusedSize();
        private EdenImageView unfocusedIcon = null;

        private static readonly Size2D focusedSystemItemSize = SystemItemView.GetFocusedSize();
        /// <summary>
        /// Size of a sub-item in the selected state. It is used only to derive selectScale.
        /// </summary>
        private static Size2D selectedSystemItemSize = SystemItemView.GetSelectedSize();

        private BadgeLabel badge = null;

        /// <summary>
        /// X of the center of slot 0. In hamburger mode every sub-item is parked here while
        /// collapsed behind the icon.
        /// </summary>
        readonly private int unfocusedOriginalX = unfocusedSystemItemSize.Width / 2;
        readonly private int focusedOriginalX = focusedSystemItemSize.Width / 2;

        Vector3 focusScale = new Vector3(1.0f, 1.0f, 1.0f);
        /// <summary>
        /// Selected size relative to focused size, per axis. For example, a selected size of
        /// 110x110 over a focused size of 100x100 gives a scale of 1.1 on both axes.
        /// </summary>
        Vector3 selectScale = new Vector3((float)1 * selectedSystemItemSize.Width / focusedSystemItemSize.Width, (float)1 * selectedSystemItemSize.Height / focusedSystemItemSize.Height, 1.0f);
        /// <summary>
        /// Scale of a focused-look view when it is not the focused item. Focus-in grows it from
        /// this scale to focusScale.
        /// </summary>
        Vector3 unfocusScale = new Vector3(0.7f, 0.7f, 1.0f);

        /// <summary>
        /// The duration of 16 given in the constructor is only a starting value. Each routine
        /// clears these animations and sets its own duration before adding targets.
        /// </summary>
        AnimationExtension positionXAnimation = null;
        AnimationExtension opacityAnimation = null;
        AnimationExtension scaleAnimation = null;
        AnimationExtension changeFocusViewAnimation = null;

        /// <summary>
        /// Cubic Bezier easing with control points (0.5, 0.5) and (0, 1). It is used for the
        /// horizontal slide of the focused view and for the collapse in hamburger mode.
        /// </summary>
        static readonly AlphaFunction PositionAlpha = new AlphaFunction(new Vector2(0.5f, 0.5f), new Vector2(0.0f, 1.0f));
        #endregion

        public CompositeTileView(LauncherListBridge bridge)
        {
            this.bridge = bridge;
            Name = "CompositeTileView";

            // item
            listFocusedSubItems = new List<SystemItemView>();
            listUnfocusedSubItems = new List<UnfocusedSystemItemView>();

            // In hamburger mode the icon sits at the center of slot 0, stands in for the whole row
            // while unfocused, and carries the badge.
            if(GUIDef.HAMBURGER_ENABLE)
            {
                // unfocused icon
                unfocusedIcon = new EdenImageView();
                unfocusedIcon.PositionUsesPivotPoint = true;
                unfocusedIcon.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                unfocusedIcon.PivotPoint = Tizen.NUI.PivotPoint.Center;
                unfocusedIcon.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
                unfocusedIcon.HeightResizePolicy = ResizePolicyType.SizeRelativeToParent;
                unfocusedIcon.Position = new Position(unfocusedSystemItemSize.Width / 2f, 0, 0);
                Add(unfocusedIcon);
            }
          
            // StopFinal makes a stopped animation jump to its end values. An interrupted
            // transition therefore leaves the views at its targets before the next one starts.
            positionXAnimation = new AnimationExtension(16);
            positionXAnimation.EndAction = Animation.EndActions.StopFinal;
            opacityAnimation = new AnimationExtension(16);
            opacityAnimation.EndAction = Animation.EndActions.StopFinal;
            scaleAnimation = new AnimationExtension(16);
            scaleAnimation.EndAction = Animation.EndActions.StopFinal;
            // The vertical shift used by PlayFocusMoveAnimation. It uses a fixed 240 duration and
            // does not loop.
            changeFocusViewAnimation = new AnimationExtension(240);
            changeFocusViewAnimation.Looping = false;
            changeFocusViewAnimation.EndAction = Animation.EndActions.StopFinal;
            changeFocusViewAnimation.DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_BASIC;
        }

        /// <summary>
        /// A first call creates a view pair per tile. Later calls rebind the existing pairs by
        /// index, so the model must have at least as many tiles as there are pairs. The badge count
        /// is summed in both cases.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            CompositeTileViewModel tileViewModel = data as CompositeTileViewModel;
            // Any other model type is rejected after the base binding, which leaves the sub-items
            // untouched.
            if(tileViewModel == null)
            {
                FSLogger.Error("composite tile is null", "BindData");
                return;
            }

            this.data = tileViewModel;

            if (GUIDef.HAMBURGER_ENABLE)
            {
                unfocusedIcon.SetImage(GUIDef.LAUNCHER_ICON_HAMBURGER, null);
            }
       
            int notiCount = 0;

            // Empty lists mean a first bind or a bind after DisposeAllSystemItem, which clears
            // both lists.
            if (listFocusedSubItems.Count == 0)
            {
                foreach (TileViewModel tile in tileViewModel.Tiles)
                {
                    SystemItemView itemFocused = new SystemItemView(bridge);
                    itemFocused.PositionUsesPivotPoint = true;
                    itemFocused.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                    itemFocused.PivotPoint = Tizen.NUI.PivotPoint.Center;
                    itemFocused.Size2D = focusedSystemItemSize;
                    itemFocused.PositionX = focusedSystemItemSize.Width / 2f;
                    itemFocused.BindData(tile);
                    // Both views of a new pair start hidden. The focused-look view also starts at
                    // unfocusScale, so it is ready to grow when focus first arrives.
                    itemFocused.Opacity = 0;
                    // Reports focus gained by this sub-item through SubItemFocused, which maps the
                    // view back to its tile.
                    itemFocused.ItemFocused += SubItemFocused;
                    itemFocused.Scale = unfocusScale;
                    Add(itemFocused);
                    listFocusedSubItems.Add(itemFocused);
                    notiCount += itemFocused.BadgeNumber;

                    UnfocusedSystemItemView itemUnfocused = new UnfocusedSystemItemView();
                    itemUnfocused.PositionUsesPivotPoint = true;
                    itemUnfocused.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                    itemUnfocused.PivotPoint = Tizen.NUI.PivotPoint.Center;
                    itemUnfocused.Size2D = unfocusedSystemItemSize;
                    itemUnfocused.PositionX = unfocusedSystemItemSize.Width / 2f;
                    itemUnfocused.BindData(tile);
                    itemUnfocused.Opacity = 0;
                    Add(itemUnfocused);
                    listUnfocusedSubItems.Add(itemUnfocused);
                }

            }
            else
            {
                // The pair invariant is checked before rebinding. A mismatch aborts the bind,
                // which leaves the badge and layout as they were.
                if (listFocusedSubItems.Count != listUnfocusedSubItems.Count)
                {
                    FSLogger.Error($"focused item count {listFocusedSubItems.Count} doesn't equal to unfocused item count {listUnfocusedSubItems.Count}", "BindData");
                    return;
                }

                // Not only update tiledata but also find notiCount
                for(int i = 0 ; i < listFocusedSubItems.Count ; i ++)
                {
                    listFocusedSubItems[i].BindData(tileViewModel.Tiles[i]);
                    listUnfocusedSubItems[i].BindData(tileViewModel.Tiles[i]);
                    notiCount += listFocusedSubItems[i].BadgeNumber;
                }
            }

            // The badge shows the sum of all sub-item badge numbers, and only on the hamburger
            // icon. It is created lazily and hidden when the sum is zero.
            if(GUIDef.HAMBURGER_ENABLE && notiCount > 0) // if Hamburger/badge then show badge
            {
                if(badge == null)
                {
                    CreateBadge();
                }

                badge.SetNumber(notiCount);
                badge.Show();
            }
            else
            {
                badge?.Hide();
            }

            // Without the hamburger the unfocused row is always visible, so the unfocused views
            // are laid out and shown here. The one at focusedSubItem is left alone because its
            // focused-look partner is showing.
            if (!GUIDef.HAMBURGER_ENABLE)
            {
                // set possition and vissibility
                for (int subItem = 0; subItem < listUnfocusedSubItems.Count; ++subItem)
                {
                    int targetPosX = GetSubItemsPositionX(subItem);
                    listUnfocusedSubItems[subItem].PositionX = targetPosX;

                    if (subItem != focusedSubItem)
                    {
                        listUnfocusedSubItems[subItem].Opacity = 1;
                    }
                }
            }
        }

        void SubItemFocused(SystemItemView itemView)
        {
            // IndexOf gives -1 for a view not in the list. ElementAtOrDefault then yields null
            // instead of throwing, and null is what gets passed to the handler.
            int index = listFocusedSubItems.IndexOf(itemView);
            Tile tile = data?.Tiles?.ElementAtOrDefault(index)?.Tile;

            OnItemGainedFocus?.Invoke(tile);
        }

        /// <summary>
        /// Only reached in hamburger mode, where unfocusedIcon exists. The badge is pinned to the
        /// icon's top-right corner, offset 2 right and 8 up.
        /// </summary>
        void CreateBadge()
        {
            badge = new BadgeLabel(GUIDef.NOTI_BADGE_BG_N, GUIDef.NOTI_BADGE_DIGIT_N);
            badge.PivotPoint = Position.PivotPointTopRight;
            badge.ParentOrigin = Position.ParentOriginTopRight;
            badge.Position2D = new Position2D(2, -8);
            badge.PositionUsesPivotPoint = true;
            unfocusedIcon.Add(badge);
        }
        #region utilities for Animation
        /// <summary>
        /// Returns the visible focused sub-item view when there is one, and the whole tile
        /// otherwise.
        /// </summary>
        internal override View GetRemindView()
        {
            if (-1 == focusedSubItem)
                return base.GetRemindView();
            else
                return listFocusedSubItems[focusedSubItem];
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            FSLogger.Debug("CompositeTileView.OnFocused");
            // With no valid remembered sub-item, focus lands on the last one (Count - 1). A
            // remembered index is kept, so focus returns to where it was.
            if (focusedSubItem == -1 || focusedSubItem >= listFocusedSubItems.Count)
            {
                focusedSubItem = listFocusedSubItems.Count - 1;
            }
            // play focus anim
            PlayFocusInAnimation();

            // Sends the gained event only if it was not already sent, for example by the
            // FocusedSubItem setter.
            if (IsSubItemFocused == false)
            {
                // send sub item focus changed event
                bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], true, false);
                IsSubItemFocused = true;
            }

            // The base class is always given TtsPlayer.Mode.None instead of the ttsMode argument,
            // and buttonText is not forwarded.
            base.OnFocused(tile, TtsPlayer.Mode.None, groupCount, groupTile);
        }

        /// <summary>
        /// Moves every focused-look view to Y -12 when the flag is true and back to 0 when it is
        /// false, either animated or at once.
        /// </summary>
        internal void PlayFocusMoveAnimation(bool focuseOnAceelerator, bool animate)
        {

            if (animate)
            {
                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    // Targets are added for every sub-item, but the animation is not cleared
                    // first. StopFocusMoveAnimation is what empties it.
                    changeFocusViewAnimation.AnimateTo(listFocusedSubItems[subItem], "PositionY", focuseOnAceelerator ? -12 : 0);
                }

                changeFocusViewAnimation.Play();
            }
            else
            {
                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    listFocusedSubItems[subItem].PositionY = focuseOnAceelerator ? -12 : 0;
                }
            }
        }

        /// <summary>
        /// Snaps every focused-look view back to Y 0 without animation.
        /// </summary>
        internal void ResetSubItemPosition()
        {
            for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
            {
                listFocusedSubItems[subItem].PositionY = 0.0f;
            }
        }

        /// <summary>
        /// Stopping with StopFinal applies the pending Y targets, and Clear removes them so the
        /// next PlayFocusMoveAnimation starts with an empty animation.
        /// </summary>
        internal void StopFocusMoveAnimation()
        {
            changeFocusViewAnimation?.Stop(Animation.EndActions.StopFinal);
            changeFocusViewAnimation?.Clear();
        }

        /// <summary>
        /// Switches the row to the focused layout for the current focusedSubItem. The focused item
        /// shows its focused-look view in the wide slot, and every other item shows its unfocused
        /// view. The method needs a valid focusedSubItem.
        /// </summary>
        private void PlayFocusInAnimation()
        {
            // Running transitions are finished first, so the opacity, position and scale checks
            // below see final values instead of values in the middle of an animation.
            if (opacityAnimation.State == Animation.States.Playing)
            {
                opacityAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == Animation.States.Playing)
            {
                positionXAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (scaleAnimation.State == Animation.States.Playing)
            {
                scaleAnimation.Stop(Animation.EndActions.StopFinal);
            }

            // When FocusHolder.IsActive() returns true, the same end state is applied directly
            // with no animation.
            if (FocusHolder.IsActive())
            {
                if (GUIDef.HAMBURGER_ENABLE)
                {
                    unfocusedIcon.Opacity = 0.0f;
                }

                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    if (subItem == focusedSubItem)
                    {
                        // A pair is swapped only if it is not already showing the wanted view,
                        // which avoids hiding and re-showing a view that is fully visible.
                        if (listFocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            listUnfocusedSubItems[subItem].Opacity = 0;
                            listFocusedSubItems[subItem].Opacity = 1;
                        }
                    }
                    else
                    {
                        if (listUnfocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            listFocusedSubItems[subItem].Opacity = 0;
                            listUnfocusedSubItems[subItem].Opacity = 1;
                        }
                    }
                }

                // position
                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    int targetPosX = GetSubItemsPositionX(subItem);
                    listFocusedSubItems[subItem].PositionX = targetPosX;
                    listUnfocusedSubItems[subItem].PositionX = targetPosX;
                }

                listFocusedSubItems[focusedSubItem].Scale = focusScale;

            }
            else
            {
                // The hamburger icon fades out in the 0–167 window while the sub-items fade in
                // over the full 333.
                opacityAnimation.Clear();
                opacityAnimation.Duration = 333;

                bool playAnimation = false;

                // set opacity
                if(GUIDef.HAMBURGER_ENABLE)
                {
                    if (unfocusedIcon.Opacity == 1.0f)
                    {
                        opacityAnimation.AnimationToExtension(unfocusedIcon, "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                        playAnimation = true;
                    }
                }

                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    if (subItem == focusedSubItem)
                    {
                        if (listFocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            // The partner is hidden at once and only the incoming view is faded.
                            // The two views never blend.
                            listUnfocusedSubItems[subItem].Opacity = 0;
                            opacityAnimation.AnimationToExtension(listFocusedSubItems[subItem], "Opacity", 1, 50, 300, GUIDef.ALPHAFUNCTION_BASIC);
                            playAnimation = true;
                        }
                    }
                    else
                    {
                        if (listUnfocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            listFocusedSubItems[subItem].Opacity = 0;
                            opacityAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "Opacity", 1, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                            playAnimation = true;
                        }
                    }
                }

                if (playAnimation)
                {
                    opacityAnimation.Play();
                }

                // set position X
                playAnimation = false;
                positionXAnimation.Clear();
                positionXAnimation.Duration = 333;

                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    int targetPosX = GetSubItemsPositionX(subItem);
                    if (subItem == focusedSubItem)
                    {
                        if (listFocusedSubItems[subItem].PositionX != targetPosX)
                        {
                            // The hidden partner is placed at the target straight away, so a later
                            // swap shows it in the right slot without a jump.
                            listUnfocusedSubItems[subItem].PositionX = targetPosX;
                            positionXAnimation.AnimationToExtension(listFocusedSubItems[subItem], "PositionX", targetPosX, 50, 300, PositionAlpha);
                            playAnimation = true;
                        }
                    }
                    else
                    {
                        if (listUnfocusedSubItems[subItem].PositionX != targetPosX)
                        {
                            listFocusedSubItems[subItem].PositionX = targetPosX;
                            positionXAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "PositionX", targetPosX, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                            playAnimation = true;
                        }
                    }
                }
                if (playAnimation)
                {
                    positionXAnimation.Play();
                }

                // set scale
                scaleAnimation.Clear();
                scaleAnimation.Duration = 600;

                // The scale is forced back to unfocusScale, so the elastic grow to focusScale
                // always starts from the same point, even if the view was left at focusScale or
                // selectScale.
                listFocusedSubItems[focusedSubItem].Scale = unfocusScale;

                if(listFocusedSubItems[focusedSubItem].Scale != focusScale)
                {
                    scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", focusScale, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);
                    scaleAnimation.Play();

                }
            }

          
        }

        /// <summary>
        /// Returns the X center of a sub-item slot. Slots are laid out left to right with
        /// GUIDef.SYSTEM_ITEM_SPACING between them, and only the focused slot uses the focused
        /// width. In RTL the result is mirrored against the total row width. With widths 60
        /// (unfocused) and 100 (focused), spacing 10, three items and item 1 focused, the centers
        /// are 30, 120 and 210.
        /// </summary>
        private int GetSubItemsPositionX(int subItem)
        {
            int posX = 0;
            if (focusedSubItem == -1) // unfocused state
            {
                FSLogger.Debug("Focused sub item is -1. Unfocused state");
                if(GUIDef.HAMBURGER_ENABLE)
                {
                    // In hamburger mode every item shares slot 0 while unfocused, because they are
                    // stacked behind the icon.
                    posX = unfocusedSystemItemSize.Width / 2;
                }
                else
                {
                    // Unfocused row: slot i starts at i*(width+spacing). With width 60 and spacing
                    // 10, the centers are 30, 100 and 170.
                    posX = subItem * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) + unfocusedSystemItemSize.Width / 2;
                }
                
                if (SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.RTL)
                {
                    Size2D unfocusedSize = GetUnfocusedSize(data);
                    int totalWidth = unfocusedSize.Width;
                    // GetUnfocusedSize returns the shared static size in hamburger mode, and
                    // disposing that would break the static size for every instance. Only a
                    // freshly created size is disposed.
                    if (!ReferenceEquals(unfocusedSize, unfocusedSystemItemSize))
                    {
                        unfocusedSize.Dispose();
                    }
                    // Mirror for RTL. With a total width of 200, the centers 30, 100 and 170
                    // become 170, 100 and 30.
                    posX = totalWidth - posX;
                }
            }
            else // focused state
            {
                if (subItem < focusedSubItem)
                {
                    posX = subItem * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) + unfocusedSystemItemSize.Width / 2;
                }
                else if (subItem == focusedSubItem)
                {
                    posX = subItem * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) + focusedSystemItemSize.Width / 2;
                }
                else
                {
                    // Items after the focused one are shifted by one focused width in place of one
                    // unfocused width. For item 2: (2-1)*60 + 100 + 2*10 + 30 = 210, right after
                    // the focused slot that ends at 170, plus the spacing.
                    posX = (subItem - 1) * unfocusedSystemItemSize.Width + focusedSystemItemSize.Width + subItem * GUIDef.SYSTEM_ITEM_SPACING + unfocusedSystemItemSize.Width / 2;
                }

                if (SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.RTL)
                {
                    // GetFocusedSize always builds a new Size2D, so it is disposed after its width
                    // is read. For the example, (3-1)*70 + 100 = 240, and the mirrored centers are
                    // 210, 120 and 30.
                    Size2D focusedSize = GetFocusedSize(data);
                    int totalWidth = focusedSize.Width;
                    focusedSize.Dispose();
                    posX = totalWidth - posX;
                }

            }
            return posX;
        }

        /// <summary>
        /// The focused item shrinks to selectScale, and the bridge gets a lost-focus event. When
        /// selected is true the index is kept and the row stays in its focused layout. Otherwise
        /// the row returns to its unfocused layout.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.Debug("CompositeTileView.OnUnfocused");
            
            // unfocus sub item anims
            if(focusedSubItem != -1)
            {
                // stop scale anim and set scale
                if (scaleAnimation.State == Animation.States.Playing)
                {
					scaleAnimation.Stop(Animation.EndActions.StopFinal);
                }

                if (FocusHolder.IsActive())
                {
                    listFocusedSubItems[focusedSubItem].Scale = selectScale;
                }
                else
                {
                    scaleAnimation.Clear();
                    int duration = selected ? 333 : 167;
                    scaleAnimation.Duration = duration;
                    if (listFocusedSubItems[focusedSubItem].Scale != selectScale)
                    {
                        scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", selectScale, 0, duration, GUIDef.ALPHAFUNCTION_FOCUS_OUT);
                        scaleAnimation.Play();
                    }
                }

                // send sub item focus changed event
                bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], false, selected);
            }

            // The order differs on purpose. In hamburger mode the focus-out routine must still see
            // focusedSubItem, so it can fade the focused-look view of that item. Without the
            // hamburger the index is reset first, so that GetSubItemsPositionX returns the
            // unfocused row positions.
            if (selected == false)
            {

                if (GUIDef.HAMBURGER_ENABLE)
                {
                    PlayFocusOutAnimation();

                    focusedSubItem = -1;
                    previousFocusedSubItem = -1;
                }
                else
                {
                    focusedSubItem = -1;
                    previousFocusedSubItem = -1;
                    PlayFocusOutAnimation();
                }
            }

            IsSubItemFocused = false;

            base.OnUnfocused(tile, selected);
        }

        /// <summary>
        /// Returns the tile to its unfocused look. In hamburger mode every item is hidden and
        /// parked at slot 0 behind the icon, which fades back in. Otherwise every item shows its
        /// unfocused view in the evenly spaced row.
        /// </summary>
        private void PlayFocusOutAnimation()
        {
            if (opacityAnimation.State == Animation.States.Playing)
            {
                opacityAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == Animation.States.Playing)
            {
                positionXAnimation.Stop(Animation.EndActions.StopFinal);
            }

            // When FocusHolder.IsActive() returns true, the end state is applied directly. This
            // includes clearing the vertical shift in hamburger mode.
            if (FocusHolder.IsActive())
            {
                if (GUIDef.HAMBURGER_ENABLE)
                {
                    // set hamburger opacity
                    unfocusedIcon.Opacity = 1.0f;

                    // set other icons opacity
                    for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                    {
                        // set opacity
                        listFocusedSubItems[subItem].Opacity = 0;
                        listUnfocusedSubItems[subItem].Opacity = 0;
                    }

                    // set position
                    for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                    {
                        listFocusedSubItems[subItem].PositionX = focusedOriginalX;
                        listUnfocusedSubItems[subItem].PositionX = unfocusedOriginalX;
                        listFocusedSubItems[subItem].PositionY = 0;
                    }
                }
                else
                {
                    // set opacity
                    for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                    {
                        if (listUnfocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            listFocusedSubItems[subItem].Opacity = 0;
                            listUnfocusedSubItems[subItem].Opacity = 1;
                        }
                    }

                    // set position
                    for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                    {
                        int targetPosX = GetSubItemsPositionX(subItem);
                        listFocusedSubItems[subItem].PositionX = targetPosX;
                        listUnfocusedSubItems[subItem].PositionX = targetPosX;
                    }
                }
            }
            else
            {
                opacityAnimation.Clear();
                opacityAnimation.Duration = 333;

                bool playAnimation = false;

                // set hamburger opacity
                if(GUIDef.HAMBURGER_ENABLE)
                {
                    // Only an icon that is fully hidden is faded in. One that is partly visible is
                    // left as it is.
                    if (unfocusedIcon.Opacity == 0.0f)
                    {
                        opacityAnimation.AnimationToExtension(unfocusedIcon, "Opacity", 1, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                        playAnimation = true;
                    }
                }

                // set other icons opacity
                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    if (GUIDef.HAMBURGER_ENABLE)
                    {
                        // set opacity
                        if (subItem != focusedSubItem)
                        {
                            // Only the view that is visible for an item is faded out. In hamburger
                            // mode focusedSubItem still names the focused item here, so its
                            // focused-look view is the one faded.
                            if (listUnfocusedSubItems[subItem].Opacity != 0.0f)
                            {
                                listFocusedSubItems[subItem].Opacity = 0;
                                opacityAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                                playAnimation = true;
                            }
                        }
                        else
                        {
                            if (listFocusedSubItems[subItem].Opacity != 0.0f)
                            {
                                listUnfocusedSubItems[subItem].Opacity = 0;
                                opacityAnimation.AnimationToExtension(listFocusedSubItems[subItem], "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                                playAnimation = true;
                            }
                        }
                    }
                    else
                    {
                        if (listUnfocusedSubItems[subItem].Opacity != 1.0f)
                        {
                            listFocusedSubItems[subItem].Opacity = 0;
                            opacityAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "Opacity", 1, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                            playAnimation = true;
                        }
                    }
                 
                }

                if (playAnimation)
                {
                    opacityAnimation.Play();
                }

                // set position X
                playAnimation = false;
                positionXAnimation.Clear();
                positionXAnimation.Duration = 333;

                for (int subItem = 0; subItem < listFocusedSubItems.Count; ++subItem)
                {
                    if (GUIDef.HAMBURGER_ENABLE)
                    {
                        if (subItem != focusedSubItem)
                        {
                            // Both views of an item are parked at their own slot-0 center. Only
                            // the visible view slides, and the hidden one is snapped there.
                            if (listUnfocusedSubItems[subItem].PositionX != unfocusedOriginalX)
                            {
                                listFocusedSubItems[subItem].PositionX = focusedOriginalX;
                                positionXAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "PositionX", unfocusedOriginalX, 0, 333, PositionAlpha);
                                playAnimation = true;
                            }
                        }
                        else
                        {
                            if (listFocusedSubItems[subItem].PositionX != focusedOriginalX)
                            {
                                listUnfocusedSubItems[subItem].PositionX = unfocusedOriginalX;
                                positionXAnimation.AnimationToExtension(listFocusedSubItems[subItem], "PositionX", focusedOriginalX, 0, 333, PositionAlpha);
                                playAnimation = true;
                            }
                        }
                    }
                    else
                    {
                        // focusedSubItem is already -1 here, so these are the unfocused row
                        // positions.
                        int targetPosX = GetSubItemsPositionX(subItem);
                        if (listUnfocusedSubItems[subItem].PositionX != targetPosX)
                        {
                            listFocusedSubItems[subItem].PositionX = targetPosX;
                            positionXAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "PositionX", targetPosX, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                            playAnimation = true;
                        }
                    }
                }
                if (playAnimation)
                {
                    positionXAnimation.Play();
                }
            }
        }
        /// <summary>
        /// Moves focus from previousFocusedSubItem to focusedSubItem, and both must be valid
        /// indexes. Only the two endpoint pairs and the items between them are touched. Slots to
        /// the left of both or right of both are computed the same way whichever of the two is
        /// focused, so those items do not move.
        /// </summary>
        private void PlayChangeFocusAnimation()
        {
            if (opacityAnimation.State == Animation.States.Playing)
            {
                opacityAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == Animation.States.Playing)
            {
                positionXAnimation.Stop(Animation.EndActions.StopFinal);
            }
            if (scaleAnimation.State == Animation.States.Playing)
            {
                scaleAnimation.Stop(Animation.EndActions.StopFinal);
            }

            if (FocusHolder.IsActive())
            {
                // set focus items opacity
                listFocusedSubItems[previousFocusedSubItem].Opacity = 0;
                listUnfocusedSubItems[previousFocusedSubItem].Opacity = 1;
                listFocusedSubItems[focusedSubItem].Opacity = 1;
                listUnfocusedSubItems[focusedSubItem].Opacity = 0;

                // set focus items position X
                int targetPosX = GetSubItemsPositionX(previousFocusedSubItem);
                listFocusedSubItems[previousFocusedSubItem].PositionX = targetPosX;
                listUnfocusedSubItems[previousFocusedSubItem].PositionX = targetPosX;
                targetPosX = GetSubItemsPositionX(focusedSubItem);
                listFocusedSubItems[focusedSubItem].PositionX = targetPosX;
                listUnfocusedSubItems[focusedSubItem].PositionX = targetPosX;

                // set sub items between position X
                int iStart = previousFocusedSubItem < focusedSubItem ? previousFocusedSubItem : focusedSubItem;
                int iEnd = previousFocusedSubItem < focusedSubItem ? focusedSubItem : previousFocusedSubItem;

                for (int subItem = iStart + 1; subItem < iEnd; ++subItem)
                {
                    targetPosX = GetSubItemsPositionX(subItem);
                    listFocusedSubItems[subItem].PositionX = targetPosX;
                    listUnfocusedSubItems[subItem].PositionX = targetPosX;
                }

                // set scale
                listFocusedSubItems[previousFocusedSubItem].Scale = unfocusScale;
                listFocusedSubItems[focusedSubItem].Scale = focusScale;
            }
            else
            {
                opacityAnimation.Clear();
                opacityAnimation.Duration = 250;

                // set opacity
                listFocusedSubItems[previousFocusedSubItem].Opacity = 0;
                opacityAnimation.AnimationToExtension(listUnfocusedSubItems[previousFocusedSubItem], "Opacity", 1, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);

                // set focus items opacity
                opacityAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Opacity", 1, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                listUnfocusedSubItems[focusedSubItem].Opacity = 0;

                opacityAnimation.Play();
                positionXAnimation.Clear();

                // set focus items position X
                int targetPosX = GetSubItemsPositionX(previousFocusedSubItem);
                listFocusedSubItems[previousFocusedSubItem].PositionX = targetPosX;
                positionXAnimation.AnimationToExtension(listUnfocusedSubItems[previousFocusedSubItem], "PositionX", targetPosX, 0, 250, PositionAlpha);
                targetPosX = GetSubItemsPositionX(focusedSubItem);
                positionXAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "PositionX", targetPosX, 0, 250, PositionAlpha);
                listUnfocusedSubItems[focusedSubItem].PositionX = targetPosX;

                // set sub items between position X
                int iStart = previousFocusedSubItem < focusedSubItem ? previousFocusedSubItem : focusedSubItem;
                int iEnd = previousFocusedSubItem < focusedSubItem ? focusedSubItem : previousFocusedSubItem;

                for (int subItem = iStart + 1; subItem < iEnd; ++subItem)
                {
                    targetPosX = GetSubItemsPositionX(subItem);
                    listFocusedSubItems[subItem].PositionX = targetPosX;
                    positionXAnimation.AnimationToExtension(listUnfocusedSubItems[subItem], "PositionX", targetPosX, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                }
                positionXAnimation.Play();

                // set scale
                scaleAnimation.Clear();
                scaleAnimation.Duration = 600;

                // The outgoing focused-look view is reset to full scale before its elastic shrink,
                // so the shrink starts from the same point each time.
                listFocusedSubItems[previousFocusedSubItem].Scale = focusScale;
                scaleAnimation.AnimationToExtension(listFocusedSubItems[previousFocusedSubItem], "Scale", unfocusScale, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);

                listFocusedSubItems[focusedSubItem].Scale = unfocusScale;
                scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", focusScale, 0, 600, GUIDef.ALPHAFUNCTION_ELASTIC_PRINCIPLE);

                scaleAnimation.Play();
            }
        }
        #endregion
        #region utilities for dispose
        /// <summary>
        /// Releases the icon, the badge and every sub-item view, then defers to the base class.
        /// </summary>
        public override void DisposeItem()
        {
            FSLogger.Debug($"CompositeTileView.DisposeItem sub index = {focusedSubItem}");

            // dispose other things
            if(GUIDef.HAMBURGER_ENABLE)
            {
                DisposeAndErase(ref unfocusedIcon);

            }
            if(badge != null)
            {
                DisposeAndErase(ref badge);
            }

            // dispose item
            DisposeAllSystemItem();

            base.DisposeItem();
        }
        /// <summary>
        /// Each view is detached from this tile and handed to the bridge. The lists are then
        /// cleared, so the next BindData takes the create path.
        /// </summary>
        private void DisposeAllSystemItem()
        {
            foreach (SystemItemView item in listFocusedSubItems)
            {
                Remove(item);
                bridge.DisposeItem(item);
            }
            listFocusedSubItems.Clear();

            foreach (UnfocusedSystemItemView item in listUnfocusedSubItems)
            {
                Remove(item);
                bridge.DisposeItem(item);
            }
            listUnfocusedSubItems.Clear();
        }
        #endregion

        #region utilities for services
        /// <summary>
        /// Width of the tile while unfocused. In hamburger mode this is just the shared slot size
        /// and the same instance each time, so callers must not dispose it. Otherwise it is
        /// N*(width+spacing) - spacing, so 3 items of width 60 with spacing 10 give 200.
        /// </summary>
        public static Size2D GetUnfocusedSize(TileViewModel data)
        {
            if(GUIDef.HAMBURGER_ENABLE)
            {
                return unfocusedSystemItemSize; // hamburger icon size
            }
            else
            {
                CompositeTileViewModel tileViewModel = data as CompositeTileViewModel;
                if (tileViewModel == null)
                {
                    FSLogger.Error("data is null", "GetUnfocusedSize");
                    return new Size2D(0, 0);
                }

                return new Size2D(tileViewModel.Tiles.Count * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) - GUIDef.SYSTEM_ITEM_SPACING, unfocusedSystemItemSize.Height);
            }          
        }

        /// <summary>
        /// Width of the tile with one sub-item focused: N-1 unfocused slots plus one focused slot.
        /// With the example numbers, 2*70 + 100 = 240. Each call returns a new Size2D that the
        /// caller owns.
        /// </summary>
        public static Size2D GetFocusedSize(TileViewModel data)
        {
            CompositeTileViewModel tileViewModel = data as CompositeTileViewModel;
            if (tileViewModel == null)
            {
                FSLogger.Error("data is null", "GetFocusedSize");
                return new Size2D(0, 0);
            }
            int numberOfItems = tileViewModel.Tiles.Count;
            int unfocusedSystemItemWidth = unfocusedSystemItemSize.Width;
            int width = (numberOfItems - 1) * (unfocusedSystemItemWidth + GUIDef.SYSTEM_ITEM_SPACING) + focusedSystemItemSize.Width;
            int height = unfocusedSystemItemSize.Height;
            return new Size2D(width, height);
        }

        /// <summary>
        /// The selected layout uses the same size as the focused one, because the selected item
        /// only scales and its slot does not change.
        /// </summary>
        public static Size2D GetSelectedSize(TileViewModel data)
        {
            return GetFocusedSize(data);
        }
        #endregion
    }

}
