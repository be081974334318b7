/*
 * Implements a launcher tile that groups several sub-items. When the tile has no focus it shows
 * one hamburger icon, with a badge holding the sum of the sub-items' badge numbers. When it has
 * focus it opens into a horizontal row. Each sub-item is a pair of views, a focused view and an
 * unfocused view, placed at the same X; opacity decides which one of the pair shows. OnFocused
 * opens the row, OnUnfocused closes it, and the FocusedSubItem setter moves focus inside the open
 * row. All three share three reusable animations. When FocusHolder.IsActive() returns true, the
 * final values are set at once instead of being animated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using NUIAnimation = Tizen.NUI.Animation;
using View = Tizen.NUI.BaseComponents.View;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// listFocusedSubItems and listUnfocusedSubItems are kept parallel. Index i in each list
    /// belongs to Tiles[i] of the bound model, and every index-based loop below depends on the two
    /// lists having equal counts.
    /// </summary>
    class CompositeTileView : TileView
    {
        /// <summary>
        /// Invoked from SubItemFocused with the Tile of the sub-item that raised ItemFocused. The
        /// value is null when that view is not in listFocusedSubItems.
        /// </summary>
        internal Action<Tile> OnItemGainedFocus { get; set; } = null;

        /// <summary>
        /// Index of the focused sub-item, where -1 means the row is closed. The setter ignores
        /// values outside the list. Coming from -1 it plays the focus-in animation; coming from
        /// another index it plays the change animation; the same index plays nothing. For example,
        /// going from 0 to 2 animates the change, then tells the bridge (item 0, false) and then
        /// (item 2, true).
        /// </summary>
        internal int FocusedSubItem
        {
            get
            {
                return focusedSubItem;
            }
            set
            {
                if (listFocusedSubItems == null || value < 0 || value >= listFocusedSubItems.Count)
                {
                    Logger.Error("invalid focus index");
                    return;
                }

                // The old index has to be saved before the assignment, because
                // PlayChangeFocusAnimation reads both fields.
                previousFocusedSubItem = focusedSubItem;
                focusedSubItem = value;
                if (previousFocusedSubItem != -1 && previousFocusedSubItem != focusedSubItem)
                {
                    PlayChangeFocusAnimation();
                }
                else if (previousFocusedSubItem == -1)
                {
                    PlayFocusInAnimation();
                }

                if (previousFocusedSubItem != focusedSubItem)
                {
                    // The previous index can be -1 when the row was closed, so it is checked
                    // before the bridge is told it lost focus.
                    if (previousFocusedSubItem >= 0 && previousFocusedSubItem < listFocusedSubItems.Count)
                    {
                        // If no model has been bound, data?.Tiles[...] gives null, and the bridge
                        // gets a null tile.
                        bridge.HandleSubItemFocusChange(listFocusedSubItems[previousFocusedSubItem], data?.Tiles[previousFocusedSubItem], false);
                    }

                    bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], true);
                    // Later reads of this flag in OnFocused stop the bridge from being told twice
                    // that the same sub-item gained focus.
                    IsSubItemFocused = true;
                }
            }
        }

        private LauncherListBridge bridge = null;

        private CompositeTileViewModel data = null;
        private List<SystemItemView> listFocusedSubItems = null;
        private List<UnfocusedSystemItemView> listUnfocusedSubItems = null;
        internal bool IsSubItemFocused { get; private set; } = false;
        /// <summary>
        /// Set to -1 again by OnUnfocused only when the tile loses focus without being selected.
        /// After a selection the index is kept, so the row reopens on the same item.
        /// </summary>
        private int focusedSubItem = -1;
        private int previousFocusedSubItem = -1;

        private FSEdenImageView unfocusedIcon = null;
        private BadgeLabel badge = null;

        /// <summary>
        /// X of a closed unfocused view. With a CenterLeft parent origin and a centre pivot, half
        /// the width puts the view in the first slot; for example, width 100 gives 50.
        /// </summary>
        private readonly int unfocusedOriginalX = unfocusedSystemItemSize.Width / 2;
        /// <summary>
        /// X of a closed focused view, worked out the same way from the focused width.
        /// </summary>
        private readonly int focusedOriginalX = focusedSystemItemSize.Width / 2;
        private readonly Vector3 focusScale = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// Ratio of selected size to focused size on each axis; multiplying by 1f forces float
        /// division. For example, focused 200x200 and selected 220x220 give a scale of 1.1 x 1.1.
        /// </summary>
        private readonly Vector3 selectScale = new Vector3(1f * selectedSystemItemSize.Width / focusedSystemItemSize.Width, 1f * selectedSystemItemSize.Height / focusedSystemItemSize.Height, 1f);
        /// <summary>
        /// The scale a focused view starts from before it grows to focusScale, and the scale it
        /// shrinks back to when focus leaves it.
        /// </summary>
        private readonly Vector3 unfocusScale = new Vector3(0.7f, 0.7f, 1f);

        /// <summary>
        /// The three animations are reused across focus-in, focus-out and change. Each play method
        /// stops any that are running with StopFinal, so properties reach their end values before
        /// new targets are compared against them.
        /// </summary>
        private AnimationExtension positionXAnimation = null;
        private AnimationExtension opacityAnimation = null;
        private AnimationExtension scaleAnimation = null;
        /// <summary>
        /// Sizes are read once from the sub-item view classes. Slot layout, GetFocusedSize and the
        /// instance fields above all use them.
        /// </summary>
        private static readonly Size2D unfocusedSystemItemSize = UnfocusedSystemItemView.GetUnfocusedSize();
        private static readonly Size2D focusedSystemItemSize = SystemItemView.GetFocusedSize();
        private static Size2D selectedSystemItemSize = SystemItemView.GetSelectedSize();
        /// <summary>
        /// Bezier easing built from two control points. Most X movements use it.
        /// </summary>
        private static readonly AlphaFunction PositionAlpha = new AlphaFunction(new Vector2(0.5f, 0.5f), new Vector2(0f, 1f));
        /// <summary>
        /// Builds empty sub-item lists and the hamburger icon, centred in the first slot, then sets
        /// every shared animation to StopFinal. Sub-item views are created later, in BindData.
        /// </summary>
        public CompositeTileView(LauncherListBridge bridge) : base()
        {
            this.bridge = bridge;
            this.Name = "CompositeTileView";

            listFocusedSubItems = new List<SystemItemView>();
            listUnfocusedSubItems = new List<UnfocusedSystemItemView>();

            unfocusedIcon = new FSEdenImageView();
            unfocusedIcon.PositionUsesPivotPoint = true;
            unfocusedIcon.ParentOrigin = ParentOrigin.CenterLeft;
            unfocusedIcon.PivotPoint = PivotPoint.Center;
            unfocusedIcon.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
            unfocusedIcon.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            // The same X as unfocusedOriginalX, so the icon sits where the closed sub-item views
            // are stacked.
            unfocusedIcon.Position = new Position(unfocusedSystemItemSize.Width / 2, 0, 0);
            this.Add(unfocusedIcon);

            positionXAnimation = new AnimationExtension(16);
            positionXAnimation.EndAction = NUIAnimation.EndActions.StopFinal;
            opacityAnimation = new AnimationExtension(16);
            opacityAnimation.EndAction = NUIAnimation.EndActions.StopFinal;
            scaleAnimation = new AnimationExtension(16);
            scaleAnimation.EndAction = NUIAnimation.EndActions.StopFinal;
        }

        /// <summary>
        /// Base binding always runs; after that, a model that is not a CompositeTileViewModel is
        /// logged and ignored. The first bind creates one view pair per tile. Later binds rebind
        /// the existing pairs by index, which needs Tiles to have at least as many entries as the
        /// lists. Either way the sub-item badge numbers are added up to drive the badge on the
        /// icon.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            CompositeTileViewModel compositeTileData = data as CompositeTileViewModel;
            if (compositeTileData == null)
            {
                Logger.Error("composite tile is null");
                return;
            }
            this.data = compositeTileData;

            unfocusedIcon.SetImage(GUIDef.LAUNCHER_ICON_HAMBURGER, null);

            int badgeNumber = 0;
            // Views are created only when the lists are empty. The same view count is then kept
            // for the life of the tile, until DisposeAllSystemItem clears it.
            if (listFocusedSubItems.Count == 0)
            {
                foreach (var tileData in compositeTileData.Tiles)
                {
                    var newSystemItem = new SystemItemView(bridge);
                    newSystemItem.PositionUsesPivotPoint = true;
                    newSystemItem.ParentOrigin = ParentOrigin.CenterLeft;
                    newSystemItem.PivotPoint = PivotPoint.Center;
                    newSystemItem.Size2D = focusedSystemItemSize;
                    newSystemItem.PositionX = focusedSystemItemSize.Width / 2;
                    newSystemItem.BindData(tileData);
                    // New views start invisible and stacked in the first slot, so a closed tile
                    // shows only the icon until focus-in animates them out.
                    newSystemItem.Opacity = 0f;
                    // Routes focus on this view to SubItemFocused, which reports its Tile through
                    // OnItemGainedFocus.
                    newSystemItem.ItemFocused += SubItemFocused;
                    // Focused views start shrunk so that the focus-in scale animation has
                    // something to grow from.
                    newSystemItem.Scale = unfocusScale;
                    this.Add(newSystemItem);
                    listFocusedSubItems.Add(newSystemItem);
                    badgeNumber += newSystemItem.BadgeNumber;

                    var newUnfocusedSubItem = new UnfocusedSystemItemView();
                    newUnfocusedSubItem.PositionUsesPivotPoint = true;
                    newUnfocusedSubItem.ParentOrigin = ParentOrigin.CenterLeft;
                    newUnfocusedSubItem.PivotPoint = PivotPoint.Center;
                    newUnfocusedSubItem.Size2D = unfocusedSystemItemSize;
                    newUnfocusedSubItem.PositionX = unfocusedSystemItemSize.Width / 2;
                    newUnfocusedSubItem.BindData(tileData);
                    newUnfocusedSubItem.Opacity = 0f;
                    this.Add(newUnfocusedSubItem);
                    listUnfocusedSubItems.Add(newUnfocusedSubItem);
                }
            }
            else
            {
                // When the counts differ, the method returns before the badge is updated, so the
                // badge keeps its previous state.
                if (listFocusedSubItems.Count != listUnfocusedSubItems.Count)
                {
                    Logger.Error($"focused item count {listFocusedSubItems.Count} doesn't equal to unfocused item count {listUnfocusedSubItems.Count}");
                    return;
                }

                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    listFocusedSubItems[index].BindData(compositeTileData.Tiles[index]);
                    listUnfocusedSubItems[index].BindData(compositeTileData.Tiles[index]);
                    badgeNumber += listFocusedSubItems[index].BadgeNumber;
                }
            }

            // The badge is created only the first time the total is positive. A total of zero
            // hides an existing badge without destroying it. For example, sub-item badges 2, 0 and
            // 3 show 5.
            if (badgeNumber > 0)
            {
                if (badge == null)
                    CreateBadge();
                badge.SetNumber(badgeNumber);
                badge.Show();
            }
            else
            {
                badge?.Hide();
            }
        }

        /// <summary>
        /// IndexOf returns -1 for a view not in the list. ElementAtOrDefault(-1) then yields null,
        /// so the callback gets a null tile instead of an exception.
        /// </summary>
        private void SubItemFocused(SystemItemView itemView)
        {
            var index = listFocusedSubItems.IndexOf(itemView);
            var focusedTile = data?.Tiles?.ElementAtOrDefault(index)?.Tile;
            OnItemGainedFocus?.Invoke(focusedTile);
        }

        /// <summary>
        /// The badge is added as a child of unfocusedIcon at its top-right corner, offset by (2,
        /// -8). That way it fades in and out with the icon.
        /// </summary>
        private void CreateBadge()
        {
            badge = new BadgeLabel(GUIDef.NOTI_BADGE_BG_N, GUIDef.NOTI_BADGE_DIGIT_N);
            badge.PivotPoint = Position.PivotPointTopRight;
            badge.ParentOrigin = Position.ParentOriginTopRight;
            badge.Position2D = new Tizen.NUI.Position2D(2, -8);
            badge.PositionUsesPivotPoint = true;
            unfocusedIcon.Add(badge);
        }

        /// <summary>
        /// While a sub-item has focus, its focused view is returned instead of the tile itself.
        /// </summary>
        internal override View GetRemindView()
        {
            return focusedSubItem == -1 ? base.GetRemindView() : listFocusedSubItems[focusedSubItem];
        }

        /// <summary>
        /// Opens the row. With no valid index it picks the last sub-item; for example, three tiles
        /// give index 2. It calls PlayFocusInAnimation directly instead of going through the
        /// setter, so it tells the bridge itself, and only when IsSubItemFocused is false. The base
        /// class always gets TtsPlayer.Mode.None, whatever ttsMode was passed in.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            Logger.Debug($"CompositeTileView.OnFocused");

            if (focusedSubItem == -1 || focusedSubItem >= listFocusedSubItems.Count)
            {
                focusedSubItem = listFocusedSubItems.Count - 1;
            }

            PlayFocusInAnimation();
            if (!IsSubItemFocused)
            {
                bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], true);
                IsSubItemFocused = true;
            }

            base.OnFocused(tile, TtsPlayer.Mode.None, groupCount, groupTile);
        }

        /// <summary>
        /// Opens the row. Every running animation is stopped first, so the checks below see final
        /// values. The focused sub-item shows its focused view, all others show their unfocused
        /// view, and every pair moves to its slot from GetSubItemsPositionX.
        /// </summary>
        private void PlayFocusInAnimation()
        {
            if (opacityAnimation.State == NUIAnimation.States.Playing)
            {
                opacityAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == NUIAnimation.States.Playing)
            {
                positionXAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }
            if (scaleAnimation.State == NUIAnimation.States.Playing)
            {
                scaleAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }

            // Instant path: the icon is hidden, visibility and positions are set directly, and the
            // focused view jumps to full scale.
            if (FocusHolder.IsActive())
            {
                unfocusedIcon.Opacity = 0f;
                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    if (index == focusedSubItem)
                    {
                        // Pairs already in the right state are skipped. The hidden partner is
                        // zeroed before the visible one is set to 1.
                        if (listFocusedSubItems[index].Opacity != 1f)
                        {
                            listUnfocusedSubItems[index].Opacity = 0f;
                            listFocusedSubItems[index].Opacity = 1f;
                        }
                    }
                    else if (listUnfocusedSubItems[index].Opacity != 1f)
                    {
                        listFocusedSubItems[index].Opacity = 0f;
                        listUnfocusedSubItems[index].Opacity = 1f;
                    }
                }

                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    int position = GetSubItemsPositionX(index);
                    listFocusedSubItems[index].PositionX = position;
                    listUnfocusedSubItems[index].PositionX = position;
                }
                listFocusedSubItems[focusedSubItem].Scale = focusScale;
            }
            else
            {
                // Animated path: the icon fades out only if it is fully shown. The focused view
                // fades in with a later start (50) than the unfocused views (0). Each hidden
                // partner is set to zero at once.
                opacityAnimation.Clear();
                opacityAnimation.Duration = 333;
                bool animaitonStarted = false;
                if (unfocusedIcon.Opacity == 1f)
                {
                    opacityAnimation.AnimationToExtension(unfocusedIcon, "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                    animaitonStarted = true;
                }

                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    if (index == focusedSubItem)
                    {
                        if (listFocusedSubItems[index].Opacity != 1f)
                        {
                            listUnfocusedSubItems[index].Opacity = 0f;
                            opacityAnimation.AnimationToExtension(listFocusedSubItems[index], "Opacity", 1, 50, 300, GUIDef.ALPHAFUNCTION_BASIC);
                            animaitonStarted = true;
                        }
                    }
                    else if (listUnfocusedSubItems[index].Opacity != 1f)
                    {
                        listFocusedSubItems[index].Opacity = 0f;
                        opacityAnimation.AnimationToExtension(listUnfocusedSubItems[index], "Opacity", 1, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                        animaitonStarted = true;
                    }
                }
                // Play runs only if at least one target was added, so an already open row does not
                // replay opacity.
                if (animaitonStarted)
                    opacityAnimation.Play();

                animaitonStarted = false;

                // For each pair, the view that stays hidden is moved at once and only the visible
                // one is animated. That keeps both views of a pair at the same X when the
                // animation ends.
                positionXAnimation.Clear();
                positionXAnimation.Duration = 333;
                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    int position = GetSubItemsPositionX(index);
                    if (index == focusedSubItem)
                    {
                        if (listFocusedSubItems[index].PositionX != position)
                        {
                            listUnfocusedSubItems[index].PositionX = position;
                            positionXAnimation.AnimationToExtension(listFocusedSubItems[index], "PositionX", position, 50, 300, PositionAlpha);
                            animaitonStarted = true;
                        }
                    }
                    else if (listUnfocusedSubItems[index].PositionX != position)
                    {
                        listFocusedSubItems[index].PositionX = position;
                        positionXAnimation.AnimationToExtension(listUnfocusedSubItems[index], "PositionX", position, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                        animaitonStarted = true;
                    }
                }
                if (animaitonStarted)
                    positionXAnimation.Play();

                scaleAnimation.Clear();
                scaleAnimation.Duration = 1100;
                // Forcing unfocusScale (0.7) first means the following check always passes against
                // focusScale (1), so each focus-in replays the 1100-duration elastic growth.
                listFocusedSubItems[focusedSubItem].Scale = unfocusScale;
                if (listFocusedSubItems[focusedSubItem].Scale != focusScale)
                {
                    scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", focusScale, 0, 1100, GUIDef.ALPHAFUNCTION_ELASTIC_PRICIPLE);
                    scaleAnimation.Play();
                }
            }
        }

        /// <summary>
        /// Returns the centre X of a slot in the open row. Slots before the focused one are
        /// unfocused width plus spacing, and the focused slot is wider. For example, with unfocused
        /// width 100, focused width 160, spacing 10 and focused index 1, item 0 gives 50, item 1
        /// gives 190 and item 2 gives 100+160+20+50 = 330.
        /// </summary>
        private int GetSubItemsPositionX(int subItem)
        {
            // With no focused sub-item every slot falls back to the first-slot centre, the same as
            // the closed layout.
            if (focusedSubItem == -1)
            {
                Logger.Debug($"Focused sub item is -1. Unfocused state");
                return (unfocusedSystemItemSize.Width / 2);
            }

            int position = 0;
            if (subItem < focusedSubItem)
            {
                position = subItem * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) + unfocusedSystemItemSize.Width / 2;
            }
            else if (subItem == focusedSubItem)
            {
                position = subItem * (unfocusedSystemItemSize.Width + GUIDef.SYSTEM_ITEM_SPACING) + focusedSystemItemSize.Width / 2;
            }
            else
            {
                position = (subItem - 1) * unfocusedSystemItemSize.Width + focusedSystemItemSize.Width + subItem * GUIDef.SYSTEM_ITEM_SPACING + unfocusedSystemItemSize.Width / 2;
            }

            // In right-to-left layout the X is mirrored inside the open width. With the example
            // numbers, the width is 2*110+160 = 380, so item 0 moves to 330.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                Size2D itemSize = GetFocusedSize(data);
                int width = itemSize.Width;
                // GetFocusedSize returns a new Size2D on each call, so it is disposed once its
                // width has been read.
                itemSize.Dispose();
                itemSize = null;
                position = width - position;
            }

            return position;
        }

        /// <summary>
        /// If a sub-item has focus, its focused view scales to selectScale and the bridge is told
        /// it lost focus, with the selected flag. Only a non-selecting focus loss closes the row
        /// and resets both indices. IsSubItemFocused is always cleared, so the next OnFocused
        /// notifies the bridge again.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            Logger.Debug($"CompositeTileView.OnUnfocused");

            if (focusedSubItem != -1)
            {
                if (scaleAnimation.State == NUIAnimation.States.Playing)
                {
                    scaleAnimation.Stop(NUIAnimation.EndActions.StopFinal);
                }

                if (FocusHolder.IsActive())
                {
                    listFocusedSubItems[focusedSubItem].Scale = selectScale;
                }
                else
                {
                    scaleAnimation.Clear();
                    // A selection scales over 333, a plain focus loss over 167.
                    int selectDuration = selected ? 333 : 167;
                    scaleAnimation.Duration = selectDuration;
                    // Skipped when the view is already at selectScale, for example after an
                    // earlier instant change.
                    if (listFocusedSubItems[focusedSubItem].Scale != selectScale)
                    {
                        scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", selectScale, 0, selectDuration, GUIDef.ALPHAFUNCTION_FOCUS_OUT);
                        scaleAnimation.Play();
                    }
                }

                bridge.HandleSubItemFocusChange(listFocusedSubItems[focusedSubItem], data?.Tiles[focusedSubItem], false, selected);
            }
            if (!selected)
            {
                // Called while focusedSubItem still holds the old index, because
                // PlayFocusOutAnimation uses it to tell the focused pair from the rest.
                PlayFocusOutAnimation();
                focusedSubItem = -1;
                previousFocusedSubItem = -1;
            }
            IsSubItemFocused = false;

            base.OnUnfocused(tile, selected);
        }

        /// <summary>
        /// Closes the row: the icon is shown again, both views of every pair are hidden, and every
        /// view returns to its closed X. Only the opacity and position animations are stopped here;
        /// OnUnfocused has already handled scale.
        /// </summary>
        private void PlayFocusOutAnimation()
        {
            if (opacityAnimation.State == NUIAnimation.States.Playing)
            {
                opacityAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == NUIAnimation.States.Playing)
            {
                positionXAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }

            // Instant path: all values are set directly, without checking their current state.
            if (FocusHolder.IsActive())
            {
                unfocusedIcon.Opacity = 1f;
                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    listFocusedSubItems[index].Opacity = 0f;
                    listUnfocusedSubItems[index].Opacity = 0f;
                }

                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    listFocusedSubItems[index].PositionX = focusedOriginalX;
                    listUnfocusedSubItems[index].PositionX = unfocusedOriginalX;
                }
            }
            else
            {
                opacityAnimation.Clear();
                opacityAnimation.Duration = 333;
                bool animaitonStarted = false;
                // The icon fades in only when it is fully hidden, so an already closed tile adds
                // no icon animation.
                if (unfocusedIcon.Opacity == 0f)
                {
                    opacityAnimation.AnimationToExtension(unfocusedIcon, "Opacity", 1, 0, 333, GUIDef.ALPHAFUNCTION_BASIC);
                    animaitonStarted = true;
                }
                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {

                    // The focused pair fades its focused view, and every other pair fades its
                    // unfocused view. The partner that is already hidden is zeroed at once.
                    if (index == focusedSubItem)
                    {
                        if (listFocusedSubItems[index].Opacity != 0f)
                        {
                            listUnfocusedSubItems[index].Opacity = 0f;
                            opacityAnimation.AnimationToExtension(listFocusedSubItems[index], "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                            animaitonStarted = true;
                        }
                    }
                    else if (listUnfocusedSubItems[index].Opacity != 0f)
                    {
                        listFocusedSubItems[index].Opacity = 0f;
                        opacityAnimation.AnimationToExtension(listUnfocusedSubItems[index], "Opacity", 0, 0, 167, GUIDef.ALPHAFUNCTION_BASIC);
                        animaitonStarted = true;
                    }
                }
                if (animaitonStarted)
                    opacityAnimation.Play();

                animaitonStarted = false;
                positionXAnimation.Clear();
                positionXAnimation.Duration = 333;
                for (int index = 0; index < listFocusedSubItems.Count; index++)
                {
                    if (index == focusedSubItem)
                    {
                        // Each view returns to the first-slot centre for its own width. That is
                        // why the focused and unfocused views use different original X values.
                        if (listFocusedSubItems[index].PositionX != focusedOriginalX)
                        {
                            listUnfocusedSubItems[index].PositionX = unfocusedOriginalX;
                            positionXAnimation.AnimationToExtension(listFocusedSubItems[index], "PositionX", focusedOriginalX, 0, 333, PositionAlpha);
                            animaitonStarted = true;
                        }
                    }
                    else if (listUnfocusedSubItems[index].PositionX != unfocusedOriginalX)
                    {
                        listFocusedSubItems[index].PositionX = focusedOriginalX;
                        positionXAnimation.AnimationToExtension(listUnfocusedSubItems[index], "PositionX", unfocusedOriginalX, 0, 333, PositionAlpha);
                        animaitonStarted = true;
                    }
                }
                if (animaitonStarted)
                    positionXAnimation.Play();
            }
        }

        /// <summary>
        /// Moves focus within the open row. It needs both previousFocusedSubItem and focusedSubItem
        /// to be valid, which the setter ensures. The old pair switches to its unfocused view, the
        /// new pair switches to its focused view, and the two shift scale between 1 and 0.7.
        /// </summary>
        private void PlayChangeFocusAnimation()
        {
            if (opacityAnimation.State == NUIAnimation.States.Playing)
            {
                opacityAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }
            if (positionXAnimation.State == NUIAnimation.States.Playing)
            {
                positionXAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }
            if (scaleAnimation.State == NUIAnimation.States.Playing)
            {
                scaleAnimation.Stop(NUIAnimation.EndActions.StopFinal);
            }

            if (FocusHolder.IsActive())
            {
                // reset opacity
                listFocusedSubItems[previousFocusedSubItem].Opacity = 0f;
                listUnfocusedSubItems[previousFocusedSubItem].Opacity = 1f;
                listFocusedSubItems[focusedSubItem].Opacity = 1f;
                listUnfocusedSubItems[focusedSubItem].Opacity = 0f;

                // reset position
                int position = GetSubItemsPositionX(previousFocusedSubItem);
                listFocusedSubItems[previousFocusedSubItem].PositionX = position;
                listUnfocusedSubItems[previousFocusedSubItem].PositionX = position;
                position = GetSubItemsPositionX(focusedSubItem);
                listFocusedSubItems[focusedSubItem].PositionX = position;
                listUnfocusedSubItems[focusedSubItem].PositionX = position;

                // Only slots strictly between the two indices change position. Slots outside the
                // range keep the same side of the focused item, so their formula does not change.
                // For example, going from 0 to 3 moves items 1 and 2 from after-focus slots to
                // before-focus slots.
                int firstIndex = (previousFocusedSubItem < focusedSubItem) ? previousFocusedSubItem : focusedSubItem;
                int lastIndex = (previousFocusedSubItem < focusedSubItem) ? focusedSubItem : previousFocusedSubItem;
                for (int index = firstIndex + 1; index < lastIndex; index++)
                {
                    position = GetSubItemsPositionX(index);
                    listFocusedSubItems[index].PositionX = position;
                    listUnfocusedSubItems[index].PositionX = position;
                }

                // reset scale
                listFocusedSubItems[previousFocusedSubItem].Scale = unfocusScale;
                listFocusedSubItems[focusedSubItem].Scale = focusScale;
            }
            else
            {
                opacityAnimation.Clear();
                opacityAnimation.Duration = 250;

                // The old focused view is hidden at once while its unfocused partner fades in, and
                // the new pair does the reverse. Each pair therefore shows one view throughout.
                listFocusedSubItems[previousFocusedSubItem].Opacity = 0f;
                opacityAnimation.AnimationToExtension(listUnfocusedSubItems[previousFocusedSubItem], "Opacity", 1, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                opacityAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Opacity", 1, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                listUnfocusedSubItems[focusedSubItem].Opacity = 0f;

                opacityAnimation.Play();

                positionXAnimation.Clear();

                // The hidden view of each pair is placed at once and only the visible view is
                // animated. Both views then agree on X when the animation ends.
                int position = GetSubItemsPositionX(previousFocusedSubItem);
                listFocusedSubItems[previousFocusedSubItem].PositionX = position;
                positionXAnimation.AnimationToExtension(listUnfocusedSubItems[previousFocusedSubItem], "PositionX", position, 0, 250, PositionAlpha);
                position = GetSubItemsPositionX(focusedSubItem);
                positionXAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "PositionX", position, 0, 250, PositionAlpha);
                listUnfocusedSubItems[focusedSubItem].PositionX = position;

                int firstIndex = (previousFocusedSubItem < focusedSubItem) ? previousFocusedSubItem : focusedSubItem;
                int lastIndex = (previousFocusedSubItem < focusedSubItem) ? focusedSubItem : previousFocusedSubItem;
                for (int index = firstIndex + 1; index < lastIndex; index++)
                {
                    position = GetSubItemsPositionX(index);
                    listFocusedSubItems[index].PositionX = position;
                    positionXAnimation.AnimationToExtension(listUnfocusedSubItems[index], "PositionX", position, 0, 250, GUIDef.ALPHAFUNCTION_BASIC);
                }

                positionXAnimation.Play();

                scaleAnimation.Clear();
                scaleAnimation.Duration = 1100;

                // Both scales are set to their start values before animating, so the elastic swap
                // always runs its full range, whatever state the stopped animation left.
                listFocusedSubItems[previousFocusedSubItem].Scale = focusScale;
                scaleAnimation.AnimationToExtension(listFocusedSubItems[previousFocusedSubItem], "Scale", unfocusScale, 0, 1100, GUIDef.ALPHAFUNCTION_ELASTIC_PRICIPLE);
                listFocusedSubItems[focusedSubItem].Scale = unfocusScale;
                scaleAnimation.AnimationToExtension(listFocusedSubItems[focusedSubItem], "Scale", focusScale, 0, 1100, GUIDef.ALPHAFUNCTION_ELASTIC_PRICIPLE);
                scaleAnimation.Play();
            }
        }

        /// <summary>
        /// Disposes the icon and the badge (if it was ever created), then every sub-item view,
        /// before the base class cleans up.
        /// </summary>
        public override void DisposeItem()
        {
            Logger.Debug($"CompositeTileView.DisposeItem sub index = {focusedSubItem}");
            DisposeAndErase<FSEdenImageView>(ref unfocusedIcon);
            if (badge != null)
                DisposeAndErase<BadgeLabel>(ref badge);
            DisposeAllSystemItem();

            base.DisposeItem();
        }

        /// <summary>
        /// Each view is detached from this tile before being passed to bridge.DisposeItem. Clearing
        /// both lists afterwards makes a later BindData create new views.
        /// </summary>
        private void DisposeAllSystemItem()
        {
            foreach (var item in listFocusedSubItems)
            {
                this.Remove(item);
                bridge.DisposeItem(item);
            }
            listFocusedSubItems.Clear();

            foreach (var item in listUnfocusedSubItems)
            {
                this.Remove(item);
                bridge.DisposeItem(item);
            }
            listUnfocusedSubItems.Clear();
        }

        /// <summary>
        /// Returns the same static Size2D instance that the layout code reads.
        /// </summary>
        public static Size2D GetUnfocusedSize()
        {
            return unfocusedSystemItemSize;
        }

        /// <summary>
        /// The open width is (n-1) unfocused slots with spacing plus one focused width; for
        /// example, 3 tiles with widths 100 and 160 and spacing 10 give 380. The height is the
        /// unfocused height. A model that is not composite gives 0x0.
        /// </summary>
        public static Size2D GetFocusedSize(TileViewModel data)
        {
            CompositeTileViewModel compositeTileData = data as CompositeTileViewModel;
            if (compositeTileData == null)
            {
                Logger.Error("data is null");
                return new Size2D(0, 0);
            }

            int subItemCount = compositeTileData.Tiles.Count;
            int width = unfocusedSystemItemSize.Width;

            int openedWidth = (subItemCount - 1) * (width + GUIDef.SYSTEM_ITEM_SPACING) + focusedSystemItemSize.Width;
            int height = unfocusedSystemItemSize.Height;
            return new Size2D(openedWidth, height);
        }

        /// <summary>
        /// A selected tile keeps the open-row width, so this returns the same size as
        /// GetFocusedSize.
        /// </summary>
        public static Size2D GetSelectedSize(TileViewModel data)
        {
            return GetFocusedSize(data);
        }
    }
}
