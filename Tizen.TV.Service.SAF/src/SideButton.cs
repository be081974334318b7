/*
 * Builds a NUI view that holds show-all and clear-all FuncButton actions, a "more" icon and
 * division-line images, laid out in one of six left or right layouts picked by ButtonStyle. The
 * constructor stores the texts and accessibility flags and creates the animations that style
 * needs. It then calls one Create method, which calls an Init method to place the children.
 * FocusIn and FocusOut slide the parts by relative offsets and fade them, and _holdingFocus keeps
 * the two calls paired. MoveFocus swaps focus between two actions with small shifts that FocusOut
 * undoes. Child focus stages are re-raised through OnFocusChange, and Dispose frees animations,
 * then images, then buttons.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.Constants;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// A View with up to two FuncButton actions, the "more" icon and one or two dividers; child
    /// positions are local to this view, and the view itself is moved only by _positionAni.
    /// </summary>
    class SideButton : View
    {
        /// <summary>
        /// Callback signature for reporting the focus stages of the two actions;
        /// OnShowAllFocusChange and OnClearAllFocusChange call it with a SideButtonFocusType.
        /// </summary>
        public delegate void FocusChange(SideButtonFocusType type);
        /// <summary>
        /// A plain public delegate field rather than an event, so a caller can assign or replace
        /// it; while it is null, both relay handlers log and drop every stage.
        /// </summary>
        public FocusChange OnFocusChange;
        /// <summary>
        /// Each value pairs an action with one of the four FuncButton stages; the first four come
        /// only from the show-all button and the last four only from clear-all.
        /// </summary>
        public enum SideButtonFocusType
        {
            ShowAllFocusInBegin,
            ShowAllFocusInEnd,
            ShowAllFocusOutBegin,
            ShowAllFocusOutEnd,
            ClearAllFocusInBegin,
            ClearAllFocusInEnd,
            ClearAllFocusOutBegin,
            ClearAllFocusOutEnd,
        }
        /// <summary>
        /// Set once in the constructor before any child is created; every focus, move and bounce
        /// method branches on it, and values outside the six styles fall through those branches.
        /// </summary>
        private ButtonStyle _style;
        /// <summary>
        /// Created only for the two both styles, so it stays null in single-action layouts, and the
        /// high-contrast methods test it before use.
        /// </summary>
        private ImageView _middleCutOff = null;
        private ImageView _sideCutOff = null;
        /// <summary>
        /// The "more" icon sits at local (0, 48) in every layout; FocusIn fades it to 0 and
        /// FocusOut back to 1 while it slides with the actions.
        /// </summary>
        private ImageView _more = null;
        /// <summary>
        /// Holds "ShowAll", "ClearAll" or null before the first FocusIn. GetCurrentFocus maps it to
        /// FocusType, and both-style FocusOut reads it to decide whether the MoveFocus shift must
        /// be undone. FocusOut leaves it set, so it still names the last focused action afterwards.
        /// </summary>
        private string _curFocus;

        /// <summary>
        /// Base folder for every image path; it is read at field initialisation, before the
        /// constructor body builds the divider paths from it.
        /// </summary>
        private string _path = ResourcePath.GetPath();
        /// <summary>
        /// Divider image paths, filled in by the constructor before any Init method reads them, and
        /// reused by the high-contrast switches to swap images.
        /// </summary>
        private string _highContrastDivisionLine = null;
        private string _normalDivisionLine = null;
        /// <summary>
        /// Either action can be null: single show-all styles never create _clearAll and single
        /// clear-all styles never create _showAll, so the enlarge, contrast, text and Dispose
        /// methods check for null first.
        /// </summary>
        private FuncButton _showAll = null;
        private FuncButton _clearAll = null;

        /// <summary>
        /// Moves this view as a whole; FocusGetClose and FocusGetAway restart it, and it is created
        /// for every style.
        /// </summary>
        private Animation _positionAni;
        /// <summary>
        /// There is one position and one opacity animation per part, each passed to
        /// SAFContentRowUtil.RestartAnimation; the constructor creates only those for parts the
        /// style has, and the rest stay null.
        /// </summary>
        private Animation _moreButtonPositionAni;
        private Animation _moreButtonOpacityAni;
        private Animation _showAllPositionAni;
        private Animation _showAllOpacityAni;
        private Animation _clearAllPositionAni;
        private Animation _clearAllOpacityAni;
        private Animation _sideCutOffPositionAni;
        private Animation _sideCutOffOpacityAni;
        private Animation _middleCutOffPositionAni;
        private Animation _middleCutOffOpacityAni;
        /// <summary>
        /// Unlike the per-part animations, this one is created at field initialisation and holds
        /// targets for several parts at once; DoBounceAni clears and refills it on every call.
        /// </summary>
        private Animation _bounceAni = new Animation();
        /// <summary>
        /// NUI's AnimateTo takes start and end times in milliseconds, so this is the start time of
        /// the middle divider's move in a both-style bounce.
        /// </summary>
        private const int _bounceDelay = 50;
        /// <summary>
        /// Distance each part is sent toward the outer edge during a bounce: added for left styles
        /// and subtracted for right styles.
        /// </summary>
        private const int _bounceMovePix = 10;
        /// <summary>
        /// Used as the end time of the first part's bounce, which starts at 0, so that part moves
        /// for 200 ms.
        /// </summary>
        private const int _bounceDuration = 200;
        /// <summary>
        /// Read by the Init methods to pick images and build FuncButtons, and updated by the
        /// Set...On/Off methods, which also update existing children.
        /// </summary>
        private bool _highContrast = false;
        private bool _enlarge = false;
        /// <summary>
        /// Labels and spoken texts handed to the FuncButton constructors; SetShowAllText and
        /// SetClearAllText overwrite them and forward them to an existing button.
        /// </summary>
        private string _showAllText;
        private string _clearAllText;
        private string _showAllTTS;
        private string _clearAllTTS;
        /// <summary>
        /// Written by FocusIn and FocusOut to record the direction of the latest slide for each
        /// action.
        /// </summary>
        private MoveReason _showAllMoveReason;
        private MoveReason _clearAllMoveReason;
        private enum MoveReason
        {
            FocusIn,
            FocusOut,
        }

        /// <summary>
        /// True between a FocusIn and the next FocusOut; the two methods apply opposite relative
        /// offsets, so this flag keeps them strictly alternating.
        /// </summary>
        private bool _holdingFocus = false;

        /// <summary>
        /// Maps the _curFocus string to FocusType; null, as before any FocusIn, or any other text
        /// gives NoFocus. Because FocusOut leaves the string in place, the result can name an
        /// action after focus has left the control.
        /// </summary>
        public FocusType GetCurrentFocus()
        {
            if (_curFocus == "ShowAll")
            {
                return FocusType.ShowAll;
            }
            else if (_curFocus == "ClearAll")
            {
                return FocusType.ClearAll;
            }
            else
                return FocusType.NoFocus;
        }

        /// <summary>
        /// Moves focus between the two actions inside a both-style control and returns true when it
        /// did; false tells the caller the move leaves this control. It reads only _curFocus and
        /// does not check _holdingFocus. Each accepted move starts 333 ms shifts of the middle
        /// divider by 40 and of both actions by 20, and the move back applies the opposite signs.
        /// </summary>
        public bool MoveFocus(string direction)
        {
            if (direction != "Left" && direction != "Right")
            {
                // Only "Left" and "Right" are accepted; any other value throws instead of
                // returning false.
                throw new Exception("Direction should be Left/Right");
            }
            // In the left layout clear-all is built at x -289 and show-all at -47, so clear-all is
            // the outer action: Left from show-all reaches it, and Left from clear-all has nowhere
            // to go.
            if (_style == ButtonStyle.LeftBoth)
            {
                if (_curFocus == "ShowAll")
                {
                    if (direction == "Left")
                    {
                        // Show-all's focus out is requested before clear-all's focus in.
                        _showAll.FocusOut();
                        _clearAll.FocusIn();

                        // Moving from show-all to clear-all on the left side pushes the middle
                        // divider 40 and both actions 20 to the right over 333 ms; the reverse
                        // move subtracts the same amounts, so repeated toggles stay balanced.
                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + 40, 0, 333);
                        // Example on the initial left layout once the FocusIn slide has finished:
                        // show-all goes 212 to 232, clear-all -30 to -10 and the middle divider
                        // 194 to 234.
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + 20, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + 20, 0, 333);

                        // Updated after the shifts start; FocusOut relies on this value to know
                        // the 20/40 shift is in place and must be reversed.
                        _curFocus = "ClearAll";
                        return true;
                    }
                    else if (direction == "Right")
                    {
                        // Returning false means this control cannot take the move at its edge, and
                        // the caller handles it.
                        return false;
                    }
                }
                else if (_curFocus == "ClearAll")
                {
                    // Clear-all is the outermost action on the left side, so a further Left move
                    // is refused.
                    if (direction == "Left")
                    {
                        return false;
                    }
                    else if (direction == "Right")
                    {
                        // Clear-all's focus out is requested before show-all's focus in, the same
                        // order as the left-going move.
                        _clearAll.FocusOut();
                        _showAll.FocusIn();

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX - 40, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - 20, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - 20, 0, 333);

                        _curFocus = "ShowAll";
                        return true;
                    }
                }
            }
            else if (_style == ButtonStyle.RightBoth)
            {
                // In the right layout clear-all is built at x 148, to the right of show-all at
                // -47, so Right from show-all enters clear-all and Left from show-all is refused.
                if (_curFocus == "ShowAll")
                {
                    if (direction == "Left")
                    {
                        return false;
                    }
                    else if (direction == "Right")
                    {
                        // Here clear-all gains focus before show-all loses it, the reverse of the
                        // left-side order; the FuncButton focus events fire in that order.
                        _clearAll.FocusIn();
                        _showAll.FocusOut();

                        // Entering clear-all on the right side shifts parts left, with negative
                        // values that mirror the left side; the later Left move adds the same 40
                        // and 20 back.
                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX - 40, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - 20, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - 20, 0, 333);

                        _curFocus = "ClearAll";
                        return true;
                    }
                }
                else if (_curFocus == "ClearAll")
                {
                    // Leaving clear-all toward show-all: clear-all focuses out first, then
                    // show-all focuses in.
                    if (direction == "Left")
                    {
                        _clearAll.FocusOut();
                        _showAll.FocusIn();

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + 40, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + 20, 0, 333);
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + 20, 0, 333);

                        _curFocus = "ShowAll";
                        return true;
                    }
                    else if (direction == "Right")
                    {
                        // Clear-all is the outermost action on the right side, so Right is
                        // refused.
                        return false;
                    }
                }
            }
            else
            {
                // Single-action styles have nowhere to move focus inside the control, so every
                // direction is refused.
                if (_style == ButtonStyle.LeftShowAll || _style == ButtonStyle.RightShowAll
                     || _style == ButtonStyle.LeftClearAll || _style == ButtonStyle.RightClearAll)
                {
                    return false;
                }
                else
                {
                    // A style outside the six known values is logged and treated as a refused
                    // move.
                    SAFLogger.Log("unsupported style " + _style);
                }
            }
            // Reached when a both style has _curFocus null, as before any FocusIn, and after an
            // unsupported style is logged.
            return false;
        }

        /// <summary>
        /// Slides the whole control to its resting x over 667 ms: 0 for left styles and 1839 for
        /// right styles. FocusGetAway currently uses the same targets.
        /// </summary>
        public void FocusGetClose()
        {
            if (_style == ButtonStyle.LeftBoth || _style == ButtonStyle.LeftShowAll
                 || _style == ButtonStyle.LeftClearAll)
            {
                // _positionAni targets this view itself, so every child moves with it; left styles
                // rest at x 0.
                SAFContentRowUtil.RestartAnimation(_positionAni, this, "PositionX", 0, 0, 667);
            }
            else if (_style == ButtonStyle.RightBoth || _style == ButtonStyle.RightShowAll
                 || _style == ButtonStyle.RightClearAll)
            {
                // 1839 is the x used for a right-side control; FocusGetAway must use the same
                // value.
                SAFContentRowUtil.RestartAnimation(_positionAni, this, "PositionX", 1839, 0, 667);
            }
        }

        /// <summary>
        /// Starts the same _positionAni as FocusGetClose with the same targets; a style outside the
        /// six known values starts nothing.
        /// </summary>
        public void FocusGetAway()
        {
            if (_style == ButtonStyle.LeftBoth || _style == ButtonStyle.LeftShowAll
                 || _style == ButtonStyle.LeftClearAll)
            {
                SAFContentRowUtil.RestartAnimation(_positionAni, this, "PositionX", 0, 0, 667);
            }
            else if (_style == ButtonStyle.RightBoth || _style == ButtonStyle.RightShowAll
                 || _style == ButtonStyle.RightClearAll)
            {
                SAFContentRowUtil.RestartAnimation(_positionAni, this, "PositionX", 1839, 0, 667);
            }
        }

        /// <summary>
        /// Called by every DoBounceAni branch before new targets are added; the null check covers a
        /// _bounceAni that has been released.
        /// </summary>
        private void StopBounceAnimation()
        {
            // Discard stops the running bounce without keeping its end values, and Clear removes
            // old targets so the next bounce doesn't stack on them.
            if (_bounceAni != null)
            {
                _bounceAni.Stop(Animation.EndActions.Discard);
                _bounceAni.Clear();
            }
        }

        /// <summary>
        /// Adds the "more" icon to the shared bounce animation; only the lowercase strings "right"
        /// and "left" are matched, and anything else adds nothing.
        /// </summary>
        private void MoreButtonBounce(string direction)
        {
            // Nothing is added when the icon or the animation is null; the icon bounces even while
            // faded out, since its opacity is not checked.
            if (_more != null && _bounceAni != null)
            {
                if (direction == "right")
                {
                    // The target is the current x plus 10, so a bounce started during a slide is
                    // measured from wherever the icon is at that moment.
                    _bounceAni.AnimateTo(_more, "PositionX", _more.PositionX + _bounceMovePix,
                                     0, _bounceDuration);
                }
                else if (direction == "left")
                {
                    // Right-side styles pass "left", so the icon moves 10 pixels toward the left
                    // screen edge.
                    _bounceAni.AnimateTo(_more, "PositionX", _more.PositionX - _bounceMovePix,
                                     0, _bounceDuration);
                }
            }
        }

        /// <summary>
        /// Bounces all parts 10 pixels toward the outer edge with staggered starts (0, 50, 100, 150
        /// ms) and lengths (200 to 350 ms), so the parts ripple outward one after another.
        /// </summary>
        public void DoBounceAni()
        {
            // Logs an empty message on entry, then logs a style name before rebuilding the shared
            // animation.
            SAFLogger.Log("");
            if (_bounceAni == null)
            {
                SAFLogger.Log("_bounceAni is null.");
                return;
            }

            // Each branch stops and clears the previous bounce, adds one target per part, then
            // leaves the switch for a single Play.
            switch (_style)
            {
                case ButtonStyle.LeftBoth:
                    {
                        SAFLogger.Log("LeftBoth");
                        // The previous bounce is stopped and cleared first; otherwise its
                        // discarded targets would mix with the new ones in the one shared
                        // animation.
                        StopBounceAnimation();

                        // The "more" icon joins at start 0, alongside the first action.
                        MoreButtonBounce("right");
                        // In NUI's AnimateTo the last two numbers are start and end times in
                        // milliseconds. Clear-all runs 0 to 200, the middle divider 50 to 250,
                        // show-all 100 to 300 and the outer divider 150 to 350, so each part moves
                        // for 200 ms and starts 50 ms after the one before.
                        _bounceAni.AnimateTo(_clearAll, "PositionX", _clearAll.PositionX + _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_middleCutOff, "PositionX", _middleCutOff.PositionX + _bounceMovePix,
                                             _bounceDelay, 250);
                        _bounceAni.AnimateTo(_showAll, "PositionX", _showAll.PositionX + _bounceMovePix,
                                             100, 300);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX + _bounceMovePix,
                                             150, 350);
                        break;
                    }
                case ButtonStyle.RightBoth:
                    {
                        SAFLogger.Log("RightBoth");
                        StopBounceAnimation();

                        // The right-side both style uses the same timing as the left side, with
                        // every target 10 pixels smaller, so the parts move toward the left.
                        MoreButtonBounce("left");
                        _bounceAni.AnimateTo(_clearAll, "PositionX", _clearAll.PositionX - _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_middleCutOff, "PositionX", _middleCutOff.PositionX - _bounceMovePix,
                                             _bounceDelay, 250);
                        _bounceAni.AnimateTo(_showAll, "PositionX", _showAll.PositionX - _bounceMovePix,
                                             100, 300);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX - _bounceMovePix,
                                             150, 350);
                        break;
                    }
                // Besides the icon, single styles bounce only the action, from 0 to 200 ms, and
                // the outer divider, from 50 to 250 ms.
                case ButtonStyle.LeftShowAll:
                    {
                        SAFLogger.Log("LeftShowAll");
                        StopBounceAnimation();

                        MoreButtonBounce("right");
                        _bounceAni.AnimateTo(_showAll, "PositionX", _showAll.PositionX + _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX + _bounceMovePix,
                                             _bounceDelay, 250);
                        break;
                    }
                case ButtonStyle.LeftClearAll:
                    {
                        SAFLogger.Log("LeftClearAll");
                        StopBounceAnimation();

                        MoreButtonBounce("right");
                        _bounceAni.AnimateTo(_clearAll, "PositionX", _clearAll.PositionX + _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX + _bounceMovePix,
                                             _bounceDelay, 250);
                        break;
                    }
                case ButtonStyle.RightShowAll:
                    {
                        SAFLogger.Log("RightShowAll");
                        StopBounceAnimation();

                        MoreButtonBounce("left");
                        // Right single styles subtract 10, as in the right both style.
                        _bounceAni.AnimateTo(_showAll, "PositionX", _showAll.PositionX - _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX - _bounceMovePix,
                                             _bounceDelay, 250);
                        break;
                    }
                case ButtonStyle.RightClearAll:
                    {
                        SAFLogger.Log("RightClearAll");
                        StopBounceAnimation();

                        MoreButtonBounce("left");
                        _bounceAni.AnimateTo(_clearAll, "PositionX", _clearAll.PositionX - _bounceMovePix,
                                             0, _bounceDuration);
                        _bounceAni.AnimateTo(_sideCutOff, "PositionX", _sideCutOff.PositionX - _bounceMovePix,
                                             _bounceDelay, 250);
                        break;
                    }
                default:
                    {
                        // An unknown style returns before Play, so nothing is animated.
                        return;
                    }
            }
            // All targets share one timeline, so one Play starts the staggered sequence, and one
            // Stop in the next call ends all of it.
            _bounceAni.Play();
        }

        /// <summary>
        /// Slides the parts in from the outer edge, fades them in and hides the "more" icon. Single
        /// styles move 75 pixels and both styles 259, in +x on the left and -x on the right. It
        /// then asks the focused FuncButton to focus in and marks the control as holding focus.
        /// Offsets are added to the current x, so each FocusIn must be balanced by one FocusOut.
        /// </summary>
        public void FocusIn()
        {
            // Repeated FocusIn calls are ignored until FocusOut runs, so offsets relative to the
            // current position are not applied twice.
            if (_holdingFocus)
            {
                SAFLogger.Log("Already has focus, doing nothing.");
                return;
            }

            // Sets both reasons to FocusIn before the buttons are animated.
            _showAllMoveReason = MoveReason.FocusIn;
            _clearAllMoveReason = MoveReason.FocusIn;
            // Used only by the two both-style branches; single styles write their 75-pixel offsets
            // inline.
            int x_offset = 0;

            // There is no default branch: an unknown style starts no animation but still reaches
            // the flag set below.
            switch (_style)
            {
                case ButtonStyle.LeftShowAll:
                    {
                        // A single style has only one action, so _curFocus is set to it directly.
                        _curFocus = "ShowAll";

                        // +75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + 75, 0, 667);

                        // The "more" icon fades in 333 ms, half the 667 ms slide, so it is gone
                        // before the actions finish arriving.
                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + 75, 0, 667);

                        // Show-all's opacity goes from the 0 set at creation to 1 over the full
                        // 667 ms slide.
                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 1, 0, 667);

                        // Left show-all moves the outer divider to the fixed x 226 instead of a
                        // relative offset, so its end point does not depend on where it was.
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", 226, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        // The FuncButton is told to focus in after its slide and fade have
                        // started.
                        _showAll.FocusIn();
                        break;
                    }
                case ButtonStyle.LeftClearAll:
                    {
                        // Left clear-all repeats the left show-all steps with the clear-all
                        // button; its divider also goes to the fixed x 226.
                        _curFocus = "ClearAll";

                        // +75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 1, 0, 667);

                        // From the initial 196 set in InitSingleClearAll, this is a 30-pixel move
                        // to the right.
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", 226, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        _clearAll.FocusIn();
                        break;
                    }
                // Right show-all example from its initial layout: show-all goes -47 to -122, the
                // icon 0 to -75 and the outer divider -70 to -145.
                case ButtonStyle.RightShowAll:
                    {
                        _curFocus = "ShowAll";

                        // -75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 1, 0, 667);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        _showAll.FocusIn();
                        break;
                    }
                case ButtonStyle.RightClearAll:
                    {
                        // Right clear-all mirrors right show-all using the clear-all button; from
                        // its initial layout clear-all goes -47 to -122.
                        _curFocus = "ClearAll";

                        // -75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 1, 0, 667);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        _clearAll.FocusIn();
                        break;
                    }
                // Example from the initial left layout: show-all goes -47 to 212, clear-all -289
                // to -30, the middle divider -65 to 194, the outer divider 143 to 402 and the icon
                // 0 to 259.
                case ButtonStyle.LeftBoth:
                    {
                        _curFocus = "ShowAll";
                        // Both-style slide distance is 193 + 62 + 4 = 259 pixels; FocusOut must
                        // use the same value so the parts return to where they started.
                        x_offset = 193 + 62 + 4;

                        // The icon slides the same distance as the actions, while its fade to 0
                        // takes 333 ms.
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffOpacityAni, _middleCutOff, "Opacity", 1, 0, 667);

                        // Both styles always start on show-all, whatever action held focus last.
                        _showAll.FocusIn();

                        break;
                    }
                // Example from the initial right layout: show-all goes -47 to -306, clear-all 148
                // to -111, the middle divider 143 to -116, the outer divider -63 to -322 and the
                // icon 0 to -259.
                case ButtonStyle.RightBoth:
                    {
                        _curFocus = "ShowAll";
                        // Right side slides the same 259 pixels but in the negative direction,
                        // mirroring the left side.
                        x_offset = -(193 + 62 + 4);

                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 0, 0, 333);

                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 1, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffOpacityAni, _middleCutOff, "Opacity", 1, 0, 667);

                        // As on the left side, only show-all is told to focus in, matching
                        // _curFocus.
                        _showAll.FocusIn();
                        break;
                    }
            }

            // Set only after the animations start; FocusOut checks this flag and returns early if
            // it is false.
            _holdingFocus = true;
        }

        /// <summary>
        /// Reverses FocusIn by sliding the parts back toward the outer edge by the same offsets.
        /// Actions and dividers fade to 0, and the icon fades back to 1 over 333 ms. It then tells
        /// the focused action to focus out. Both styles also undo a MoveFocus shift when clear-all
        /// holds focus, and _curFocus is left naming the last action.
        /// </summary>
        public void FocusOut()
        {
            SAFLogger.Log("Side button focus out.");

            // Without focus, FocusOut does nothing, so its position offsets are never applied
            // twice in a row.
            if (!_holdingFocus)
            {
                SAFLogger.Log("Not contain focus, doing nothing.");
                return;
            }

            _showAllMoveReason = MoveReason.FocusOut;
            _clearAllMoveReason = MoveReason.FocusOut;
            int x_offset = 0;

            switch (_style)
            {
                case ButtonStyle.LeftShowAll:
                    {
                        // Re-set to the single action rather than cleared, so GetCurrentFocus
                        // still reports it after focus leaves.
                        _curFocus = "ShowAll";

                        // -75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX - 75, 0, 667);

                        // The icon fades back in over 333 ms, while the action and divider fade
                        // out over 667 ms.
                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - 75, 0, 667);

                        // Show-all fades to 0 over 667 ms, the same length as its slide.
                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 0, 0, 667);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        _showAll.FocusOut();
                        break;
                    }
                // Left clear-all reverses its FocusIn with clear-all in place of show-all; here
                // the divider moves by -75 from wherever it is, not to a fixed x.
                case ButtonStyle.LeftClearAll:
                    {
                        _curFocus = "ClearAll";

                        // -75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 0, 0, 667);

                        // -75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX - 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        _clearAll.FocusOut();
                        break;
                    }
                // Right show-all adds 75 back to every part; from the FocusIn example, show-all at
                // -122 returns to -47.
                case ButtonStyle.RightShowAll:
                    {
                        _curFocus = "ShowAll";

                        // +75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 0, 0, 667);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        _showAll.FocusOut();
                        break;
                    }
                // Right clear-all mirrors right show-all, using the clear-all button.
                case ButtonStyle.RightClearAll:
                    {
                        _curFocus = "ClearAll";

                        // +75
                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 0, 0, 667);

                        // +75
                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX + 75, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        _clearAll.FocusOut();
                        break;
                    }
                // Example after a plain FocusIn on the initial left layout: show-all returns from
                // 212 to -47 and clear-all from -30 to -289.
                case ButtonStyle.LeftBoth:
                    {
                        // Reverses the 259-pixel FocusIn slide by subtracting it.
                        x_offset = 193 + 62 + 4;

                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX - x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX - x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX - x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffOpacityAni, _middleCutOff, "Opacity", 0, 0, 667);

                        // Only the action that holds focus is told to lose it; which one that is
                        // decides whether the 20/40 shift below is also undone.
                        if (_curFocus == "ShowAll")
                        {
                            // With show-all focused, no MoveFocus shift is in place, so only the
                            // focus-out call is needed.
                            _showAll.FocusOut();
                        }
                        else if (_curFocus == "ClearAll")
                        {
                            // Clear-all holding focus means MoveFocus shifted the middle divider
                            // by 40 and both actions by 20 to the right; these undo that shift.
                            // Restarting the same animations replaces the 259-pixel slide started
                            // above, so the target is taken from the current position.
                            SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX - 40, 0, 667);
                            SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX - 20, 0, 667);
                            SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX - 20, 0, 667);

                            _clearAll.FocusOut();
                        }
                        break;
                    }
                case ButtonStyle.RightBoth:
                    {
                        // Positive here because the right-side FocusIn subtracted 259; adding it
                        // back undoes that slide.
                        x_offset = 193 + 62 + 4;

                        SAFContentRowUtil.RestartAnimation(_moreButtonPositionAni, _more, "PositionX", _more.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_moreButtonOpacityAni, _more, "Opacity", 1, 0, 333);

                        SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_showAllOpacityAni, _showAll, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_clearAllOpacityAni, _clearAll, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffPositionAni, _sideCutOff, "PositionX", _sideCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_sideCutOffOpacityAni, _sideCutOff, "Opacity", 0, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + x_offset, 0, 667);

                        SAFContentRowUtil.RestartAnimation(_middleCutOffOpacityAni, _middleCutOff, "Opacity", 0, 0, 667);

                        // The choice matches the left side; if clear-all holds focus, MoveFocus
                        // shifted the parts left, so 40 and 20 are added back.
                        if (_curFocus == "ShowAll")
                        {
                            _showAll.FocusOut();
                        }
                        else if (_curFocus == "ClearAll")
                        {
                            // +40
                            SAFContentRowUtil.RestartAnimation(_middleCutOffPositionAni, _middleCutOff, "PositionX", _middleCutOff.PositionX + 40, 0, 667);
                            // +20
                            SAFContentRowUtil.RestartAnimation(_showAllPositionAni, _showAll, "PositionX", _showAll.PositionX + 20, 0, 667);
                            // +20
                            SAFContentRowUtil.RestartAnimation(_clearAllPositionAni, _clearAll, "PositionX", _clearAll.PositionX + 20, 0, 667);

                            _clearAll.FocusOut();
                        }
                        break;
                    }
            }

            // Cleared last, after both possible animation sets have started, so the next FocusIn
            // passes its guard.
            _holdingFocus = false;
        }

        /// <summary>
        /// Converts the show-all button's focus stages into this control's events; if no handler is
        /// attached, the event is logged and dropped.
        /// </summary>
        private void OnShowAllFocusChange(FuncButton.FunctionButtonFocusType type)
        {
            if (OnFocusChange == null)
            {
                SAFLogger.Log("In OnShowAllFocusChange, OnFocusChange is null");
                return;
            }
            // A stage outside the four listed values is ignored.
            switch (type)
            {
                case FuncButton.FunctionButtonFocusType.FocusInBegin:
                    {
                        OnFocusChange(SideButtonFocusType.ShowAllFocusInBegin);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusInEnd:
                    {
                        OnFocusChange(SideButtonFocusType.ShowAllFocusInEnd);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusOutBegin:
                    {
                        OnFocusChange(SideButtonFocusType.ShowAllFocusOutBegin);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusOutEnd:
                    {
                        OnFocusChange(SideButtonFocusType.ShowAllFocusOutEnd);
                        break;
                    }
            }
        }

        /// <summary>
        /// The same relay as OnShowAllFocusChange, mapped to the ClearAll values; it is attached to
        /// _clearAll in InitSingleClearAll and InitBothButton.
        /// </summary>
        private void OnClearAllFocusChange(FuncButton.FunctionButtonFocusType type)
        {
            if (OnFocusChange == null)
            {
                SAFLogger.Log("In OnClearAllFocusChange, OnFocusChange is null");
                return;
            }
            switch (type)
            {
                case FuncButton.FunctionButtonFocusType.FocusInBegin:
                    {
                        OnFocusChange(SideButtonFocusType.ClearAllFocusInBegin);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusInEnd:
                    {
                        OnFocusChange(SideButtonFocusType.ClearAllFocusInEnd);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusOutBegin:
                    {
                        OnFocusChange(SideButtonFocusType.ClearAllFocusOutBegin);
                        break;
                    }
                case FuncButton.FunctionButtonFocusType.FocusOutEnd:
                    {
                        OnFocusChange(SideButtonFocusType.ClearAllFocusOutEnd);
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a single show-all layout in a 257 by 250 view, adding the action, the 80 by 80
        /// "more" icon and the outer divider in that order. The Create methods pass only "left" or
        /// "right"; any other value leaves _showAll null when its handler is attached.
        /// </summary>
        private void InitSingleShowAll(string type)
        {
            SAFLogger.Log("");

            // Single-action controls are 257 by 250; the both style widens to 439.
            this.Size2D = new Size2D(257, 250);

            if (type == "left")
            {
                _showAll = new FuncButton(ButtonStyle.LeftShowAll,
                                          _highContrast,
                                          _enlarge,
                                          _showAllText,
                                          _showAllTTS);
                // Show-all sits at x -48 on the left and -47 on the right, so it starts slightly
                // outside the control's bounds.
                _showAll.Position2D = new Position2D(-48, 0);
            }
            else if (type == "right")
            {
                _showAll = new FuncButton(ButtonStyle.RightShowAll,
                                          _highContrast,
                                          _enlarge,
                                          _showAllText,
                                          _showAllTTS);
                _showAll.Position2D = new Position2D(-47, 0);
            }
            // Attaching the relay here means show-all's stages reach OnFocusChange from the first
            // FocusIn.
            _showAll.OnFocusChange += OnShowAllFocusChange;
            // Actions and dividers start hidden with opacity 0; FocusIn fades them to 1.
            _showAll.Opacity = 0f;
            Add(_showAll);

            // The images follow _highContrast as it stood when the constructor ran; later switches
            // use SetImage instead.
            if (_highContrast)
            {
                // Only this icon has its own high-contrast image; the dividers use the paths built
                // in the constructor.
                _more = new ImageView(_path + "/content/icon_more_highcontrast_normal.png");
                _sideCutOff = new ImageView(_highContrastDivisionLine);
            }
            else
            {
                _more = new ImageView(_path + "/content/icon_more_normal.png");
                _sideCutOff = new ImageView(_normalDivisionLine);
            }
            // The icon is 80 by 80 at y 48, so it spans y 48 to 128 inside the 250-high view.
            _more.Size2D = new Size2D(80, 80);
            _more.Position2D = new Position2D(0, 48);
            Add(_more);

            if (type == "left")
            {
                // Outer divider at x 196 on the left and -70 on the right, both 19 pixels above
                // the top edge.
                _sideCutOff.Position2D = new Position2D(196, -19);
            }
            else if (type == "right")
            {
                // Right-side styles set the icon's opacity to 1 explicitly; left-side styles keep
                // the default.
                _more.Opacity = 1.0f;
                _sideCutOff.Position2D = new Position2D(-70, -19);
            }
            // The divider starts hidden, and only FocusIn fades it to 1.
            _sideCutOff.Opacity = 0f;
            Add(_sideCutOff);
        }

        /// <summary>
        /// Builds the same layout as InitSingleShowAll for the clear-all action, gathering the
        /// side-specific values in locals first. A type other than "left" or "right" keeps the
        /// LeftClearAll style with both x offsets at 0.
        /// </summary>
        private void InitSingleClearAll(string type)
        {
            SAFLogger.Log("");

            this.Size2D = new Size2D(257, 250);

            ButtonStyle clearAllStyle = ButtonStyle.LeftClearAll;
            int buttonXOffset = 0;
            int divLineXOffset = 0;

            if (type == "left")
            {
                clearAllStyle = ButtonStyle.LeftClearAll;
                buttonXOffset = -48;
                divLineXOffset = 196;
            }
            else if (type == "right")
            {
                clearAllStyle = ButtonStyle.RightClearAll;
                buttonXOffset = -47;
                divLineXOffset = -70;
            }

            _clearAll = new FuncButton(clearAllStyle,
                                        _highContrast,
                                       _enlarge,
                                       _clearAllText,
                                       _clearAllTTS);
            // The relay is attached before the button is added to the view.
            _clearAll.OnFocusChange += OnClearAllFocusChange;
            _clearAll.Position2D = new Position2D(buttonXOffset, 0);
            _clearAll.Opacity = 0f;
            Add(_clearAll);

            if (_highContrast)
            {
                _more = new ImageView(_path + "/content/icon_more_highcontrast_normal.png");
                _sideCutOff = new ImageView(_highContrastDivisionLine);
            }
            else
            {
                _more = new ImageView(_path + "/content/icon_more_normal.png");
                _sideCutOff = new ImageView(_normalDivisionLine);
            }
            _more.Size2D = new Size2D(80, 80);
            _more.Position2D = new Position2D(0, 48);
            // As with show-all, only the right-side layout sets the icon's opacity to 1
            // explicitly.
            if (type == "right")
            {
                _more.Opacity = 1.0f;
            }
            Add(_more);
            // The divider's x comes from the local chosen above, 196 on the left or -70 on the
            // right, with y -19 on both sides.
            _sideCutOff.Position2D = new Position2D(divLineXOffset, -19);
            _sideCutOff.Opacity = 0f;
            Add(_sideCutOff);
        }

        /// <summary>
        /// Builds a both layout in a 439 by 250 view, adding show-all, clear-all, the icon, the
        /// outer divider and the middle divider in that order. Clear-all and both dividers are
        /// placed by sums measured from show-all's x. A type other than "left" or "right" keeps the
        /// left button styles, with those positions at 0.
        /// </summary>
        private void InitBothButton(string type)
        {
            SAFLogger.Log("");

            ButtonStyle showAllStyle = ButtonStyle.LeftShowAll;
            ButtonStyle clearAllStyle = ButtonStyle.LeftClearAll;

            if (type == "left")
            {
                showAllStyle = ButtonStyle.LeftShowAll;
                clearAllStyle = ButtonStyle.LeftClearAll;
            }
            else if (type == "right")
            {
                showAllStyle = ButtonStyle.RightShowAll;
                clearAllStyle = ButtonStyle.RightClearAll;
            }

            // The both style is 439 wide to fit two actions and the middle divider.
            this.Size2D = new Size2D(439, 250);

            _showAll = new FuncButton(showAllStyle,
                                      _highContrast,
                                      _enlarge,
                                      _showAllText,
                                      _showAllTTS);
            _showAll.OnFocusChange += OnShowAllFocusChange;
            // Show-all is at -47 on both sides; changing it moves clear-all and both dividers too,
            // since their x values are computed from it below.
            _showAll.Position2D = new Position2D(-47, 0);
            _showAll.Opacity = 0f;
            Add(_showAll);

            // These stay 0 unless the type matches one of the two sides.
            int clearAllPosX = 0;
            int sideLinePosX = 0;
            int middleLinePosX = 0;

            if (type == "left")
            {
                // Both-style clear-all x relative to show-all at -47: -47 + 19 - 35 - 2 - 35 - 110
                // - 5 - 27 = -289, so clear-all starts left of show-all on the left side.
                clearAllPosX = _showAll.Position2D.X + 19 - 35 - 2 - 35 - 110 - 5 - 27;
                // Left-side outer divider x: -47 + 174 + 35 - 19 = 143.
                sideLinePosX = _showAll.Position2D.X + 174 + 35 - 19;
                // Left-side middle divider x: -47 - 35 - 2 + 19 = -65, between the two actions.
                middleLinePosX = _showAll.Position2D.X - 35 - 2 + 19;
            }
            else if (type == "right")
            {
                // Right-side clear-all x: -47 + 174 - 19 + 35 + 2 + 35 - 5 - 27 = 148, placing
                // clear-all after show-all.
                clearAllPosX = _showAll.Position2D.X + 174 - 19 + 35 + 2 + 35 - 5 - 27;
                // Right-side outer divider x: -47 + 19 - 35 = -63.
                sideLinePosX = _showAll.Position2D.X + 19 - 35;
                // Right-side middle divider x: -47 + 174 - 19 + 35 = 143.
                middleLinePosX = _showAll.Position2D.X + 174 - 19 + 35;
            }
            _clearAll = new FuncButton(clearAllStyle,
                                       _highContrast,
                                       _enlarge,
                                       _clearAllText,
                                       _clearAllTTS);
            _clearAll.OnFocusChange += OnClearAllFocusChange;
            _clearAll.Position2D = new Position2D(clearAllPosX, 0);
            _clearAll.Opacity = 0f;
            Add(_clearAll);

            if (_highContrast)
            {
                _more = new ImageView(_path + "/content/icon_more_highcontrast_normal.png");
                _sideCutOff = new ImageView(_highContrastDivisionLine);
                // The middle divider is created again here, replacing the one the constructor
                // built for both styles; Dispose releases only this later one.
                _middleCutOff = new ImageView(_highContrastDivisionLine);
            }
            else
            {
                _more = new ImageView(_path + "/content/icon_more_normal.png");
                _sideCutOff = new ImageView(_normalDivisionLine);
                _middleCutOff = new ImageView(_normalDivisionLine);
            }
            _more.Size2D = new Size2D(80, 80);
            _more.Position2D = new Position2D(0, 48);
            Add(_more);
            _sideCutOff.Position2D = new Position2D(sideLinePosX, -19);
            _sideCutOff.Opacity = 0f;
            Add(_sideCutOff);
            // Both dividers share y -19, so they line up vertically.
            _middleCutOff.Position2D = new Position2D(middleLinePosX, -19);
            _middleCutOff.Opacity = 0f;
            Add(_middleCutOff);
        }

        /// <summary>
        /// Each Create method fixes one side and one action set for its style; the constructor
        /// calls exactly one of them, chosen by the style.
        /// </summary>
        protected void CreateLeftShowAll()
        {
            InitSingleShowAll("left");
        }

        protected void CreateLeftClearAll()
        {
            InitSingleClearAll("left");
        }

        protected void CreateLeftBoth()
        {
            InitBothButton("left");
        }

        protected void CreateRightBoth()
        {
            InitBothButton("right");
        }

        protected void CreateRightClearAll()
        {
            InitSingleClearAll("right");
        }

        protected void CreateRightShowAll()
        {
            InitSingleShowAll("right");
        }

        /// <summary>
        /// Text and accessibility flags are stored before the Create call, because the Init methods
        /// read them to build the buttons. Animations that a style does not use stay null and are
        /// skipped by the null-safe dispose helper.
        /// </summary>
        public SideButton(ButtonStyle style, bool highContrast, bool enlarge, string showAllText, string clearAllText,
                             string showAllTTS, string clearAllTTS)
        {
            _showAllText = showAllText;
            _clearAllText = clearAllText;
            _showAllTTS = showAllTTS;
            _clearAllTTS = clearAllTTS;
            // Built before the Create call, because the Init methods pass these paths to new
            // ImageViews.
            _highContrastDivisionLine = _path + "/content/line/eden_section_division_line_hc.png";
            _normalDivisionLine = _path + "/content/line/eden_section_division_line.png";
            _highContrast = highContrast;
            _enlarge = enlarge;

            // Slides use a cubic bezier with control points (0.3, 0) and (0.15, 1): a slow start
            // and a long soft landing.
            _positionAni = new Animation();
            // 0.3, 0/0.15, 1
            _positionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

            // Opacity animations get no alpha function of their own, so they keep the Animation's
            // default curve, while position moves use the bezier.
            _moreButtonOpacityAni = new Animation();

            _moreButtonPositionAni = new Animation();
            _moreButtonPositionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

            // Show-all animations exist only in styles that have a show-all button.
            if (style == ButtonStyle.LeftBoth || style == ButtonStyle.LeftShowAll || style == ButtonStyle.RightShowAll
                 || style == ButtonStyle.RightBoth)
            {
                _showAllPositionAni = new Animation();
                _showAllPositionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

                _showAllOpacityAni = new Animation();
            }

            // Clear-all animations likewise exist only in styles with a clear-all button.
            if (style == ButtonStyle.LeftBoth || style == ButtonStyle.LeftClearAll || style == ButtonStyle.RightClearAll
                 || style == ButtonStyle.RightBoth)
            {
                _clearAllPositionAni = new Animation();
                _clearAllPositionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

                _clearAllOpacityAni = new Animation();
            }

            // 0.3, 0/0.15, 1
            _sideCutOffPositionAni = new Animation();
            _sideCutOffPositionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

            // Outer-divider animations are created for every style, since every layout has that
            // divider.
            _sideCutOffOpacityAni = new Animation();

            // Middle-divider animations are created only for the both styles, the only layouts
            // that build that divider.
            if (style == ButtonStyle.LeftBoth || style == ButtonStyle.RightBoth)
            {
                // 0.3, 0/0.15, 1
                _middleCutOffPositionAni = new Animation();
                _middleCutOffPositionAni.DefaultAlphaFunction = new AlphaFunction(new Vector2(0.3f, 0f), new Vector2(0.15f, 1f));

                _middleCutOffOpacityAni = new Animation();
            }

            // The bounce uses the built-in Bounce curve, so each part moves out by 10 pixels and
            // comes back to its start.
            _bounceAni.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.Bounce);

            // The style is stored before the Create calls, because later methods branch on it.
            _style = style;
            // A style outside the six cases creates no children and leaves both actions null.
            switch (_style)
            {
                case ButtonStyle.LeftShowAll:
                    CreateLeftShowAll();
                    break;
                case ButtonStyle.RightShowAll:
                    CreateRightShowAll();
                    break;
                case ButtonStyle.LeftClearAll:
                    CreateLeftClearAll();
                    break;
                case ButtonStyle.RightClearAll:
                    CreateRightClearAll();
                    break;
                // Both styles create _middleCutOff here, before InitBothButton runs.
                case ButtonStyle.LeftBoth:
                    {
                        if (_highContrast)
                        {
                            _middleCutOff = new ImageView(_highContrastDivisionLine);
                        }
                        else
                        {
                            _middleCutOff = new ImageView(_normalDivisionLine);
                        }
                        CreateLeftBoth();
                        break;
                    }
                case ButtonStyle.RightBoth:
                    {
                        if (_highContrast)
                        {
                            _middleCutOff = new ImageView(_highContrastDivisionLine);
                        }
                        else
                        {
                            _middleCutOff = new ImageView(_normalDivisionLine);
                        }
                        CreateRightBoth();
                        break;
                    }
            }
        }

        /// <summary>
        /// Stores the flag and forwards it to whichever actions exist; in this class the flag is
        /// read only when the Init methods create buttons.
        /// </summary>
        public void SetEnlargeOn()
        {
            _enlarge = true;
            // Here the NUI handle's implicit bool conversion tests the button for null, so a
            // missing button is skipped.
            if (_showAll)
            {
                _showAll.SetEnlargeOn();
            }
            if (_clearAll)
            {
                _clearAll.SetEnlargeOn();
            }
        }

        /// <summary>
        /// The reverse of SetEnlargeOn, skipping absent actions in the same way.
        /// </summary>
        public void SetEnlargeOff()
        {
            _enlarge = false;
            if (_showAll)
            {
                _showAll.SetEnlargeOff();
            }
            if (_clearAll)
            {
                _clearAll.SetEnlargeOff();
            }
        }

        /// <summary>
        /// Swaps the icon and divider images to their high-contrast versions and forwards the
        /// switch to the actions; its null test skips any part the current style lacks.
        /// </summary>
        public void SetHighContrastOn()
        {
            _highContrast = true;
            // The icon and divider images are replaced in place, so positions and opacity stay
            // unchanged.
            if (_more)
            {
                _more.SetImage(_path + "/content/icon_more_highcontrast_normal.png");
            }
            if (_sideCutOff)
            {
                _sideCutOff.SetImage(_highContrastDivisionLine);
            }
            if (_middleCutOff)
            {
                _middleCutOff.SetImage(_highContrastDivisionLine);
            }
            if (_showAll)
            {
                _showAll.SetHighContrastOn();
            }
            if (_clearAll)
            {
                _clearAll.SetHighContrastOn();
            }
        }

        /// <summary>
        /// Restores the normal images for the same set of parts as SetHighContrastOn.
        /// </summary>
        public void SetHighContrastOff()
        {
            _highContrast = false;
            if (_more)
            {
                _more.SetImage(_path + "/content/icon_more_normal.png");
            }
            if (_sideCutOff)
            {
                _sideCutOff.SetImage(_normalDivisionLine);
            }
            if (_middleCutOff)
            {
                _middleCutOff.SetImage(_normalDivisionLine);
            }
            if (_showAll)
            {
                _showAll.SetHighContrastOff();
            }
            if (_clearAll)
            {
                _clearAll.SetHighContrastOff();
            }
        }

        /// <summary>
        /// The text is stored even when no show-all button exists, though only the constructor's
        /// Init methods read these fields.
        /// </summary>
        public void SetShowAllText(string showAll, string ttsText)
        {
            SAFLogger.Log(string.Format("ttsText = {0}", ttsText));
            _showAllText = showAll;
            _showAllTTS = ttsText;
            // In clear-all-only styles _showAll is null, so only the stored fields change.
            if (_showAll != null)
            {
                _showAll.SetText(showAll, ttsText);
            }
        }

        /// <summary>
        /// Mirror of SetShowAllText for the clear-all action; the spoken text is logged before it
        /// is stored.
        /// </summary>
        public void SetClearAllText(string clearAll, string ttsText)
        {
            SAFLogger.Log(string.Format("ttsText = {0}", ttsText));
            _clearAllText = clearAll;
            _clearAllTTS = ttsText;
            if (_clearAll != null)
            {
                _clearAll.SetText(clearAll, ttsText);
            }
        }

        /// <summary>
        /// Returns the screen x of the focused action's right edge (left plus width); 0 when
        /// neither action holds focus.
        /// </summary>
        public float GetFocusItemMiddlePos()
        {
            // GetCurrentFocus is evaluated up to twice, and both calls read the same _curFocus.
            // Since FocusOut leaves that set, a control without focus can still return an action's
            // edge here.
            if (GetCurrentFocus() == FocusType.ShowAll)
            {
                SAFLogger.Log("ShowAll button is holding focus.");
                // Example: show-all at screen x 300 with width 200 gives 500.
                return _showAll.ScreenPosition.X + _showAll.Size2D.Width;
            }
            else if (GetCurrentFocus() == FocusType.ClearAll)
            {
                SAFLogger.Log("ClearAll button is holding focus.");
                return _clearAll.ScreenPosition.X + _clearAll.Size2D.Width;
            }
            else
            {
                SAFLogger.Log("nothing is holding focus.");
                return 0.0f;
            }
        }

        /// <summary>
        /// Animations are released before the views they target; the helpers take a ref so each
        /// field is cleared after disposal.
        /// </summary>
        public void Dispose()
        {
            SAFContentRowUtil.DisposeAndEraseAni(ref _positionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _moreButtonPositionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _moreButtonOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _showAllPositionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _showAllOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _clearAllPositionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _clearAllOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _sideCutOffPositionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _sideCutOffOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _middleCutOffPositionAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _middleCutOffOpacityAni);
            SAFContentRowUtil.DisposeAndEraseAni(ref _bounceAni);

            // The views are released after every animation that targets them, with the dividers
            // and icon going before the two actions.
            SAFContentRowUtil.DisposeAndErase(ref _middleCutOff);
            SAFContentRowUtil.DisposeAndErase(ref _sideCutOff);
            SAFContentRowUtil.DisposeAndErase(ref _more);
            // The two actions may be null depending on the style, so they are disposed with
            // null-conditional calls.
            _showAll?.Dispose();
            _clearAll?.Dispose();
            // The base View is disposed last, after all child parts held in fields.
            base.Dispose();
        }
    }
}
