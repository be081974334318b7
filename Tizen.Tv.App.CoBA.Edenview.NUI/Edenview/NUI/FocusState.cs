/*
 * Describes which part of the UI holds focus as a FocusType, with subclasses adding the launcher's
 * move mode, a popup's dimming and a menu's tile. Temporary states, namely popups and menus, also
 * record the FocusType to return to when they close. Each class defines its own value equality.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class FocusState
    {
        public FocusType Type { get; }

        // Companion constructor that ensures no one uses the wrong constructor type especially for
        // inheritied states.
        public FocusState(FocusType type)
        {
            this.Type = type;
            // Launcher and Popup states must be built as LauncherState or PopupState, which call
            // the protected overload below that skips this check.
            if (type == FocusType.Launcher || type == FocusType.Popup)
                throw new Exception("Should use inherited state type");
        }

        /// <summary>
        /// The bool only selects this overload; its value is never read.
        /// </summary>
        protected FocusState(FocusType type, bool inherited)
        {
            this.Type = type;
        }

        public override String ToString()
        {
            return Type.ToString();
        }

        public override bool Equals(Object obj)
        {
            // Compares Type only, so a subclass instance with the same FocusType also matches
            // here.
            if (!(obj is FocusState that))
                return false;
            return this.Type == that.Type;
        }
    }

    public class LauncherState : FocusState
    {
        public bool IsMoveMode { get; }

        public LauncherState(bool isMoveMode) : base(FocusType.Launcher, true)
        {
            IsMoveMode = isMoveMode;
        }

        public override String ToString()
        {
            return string.Format("{0} moveMode = {1}", Type, IsMoveMode);
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is LauncherState that))
                return false;
            // Type is not compared here because every LauncherState has the Launcher type; two
            // instances match when their move modes match.
            return this.IsMoveMode == that.IsMoveMode;
        }
    }

    public abstract class TemporaryState : FocusState
    {
        /// <summary>
        /// The focus type to restore when this temporary state ends.
        /// </summary>
        public FocusType ReturnToState { get; }
        public TemporaryState(FocusType currentState, FocusType returnToState) : base(currentState, true)
        {
            ReturnToState = returnToState;
        }
    }

    public class PopupState : TemporaryState
    {
        public DimType DimType { get; }

        public PopupState(FocusType returnToState, DimType dimType) : base(FocusType.Popup, returnToState)
        {
            DimType = dimType;
        }

        public override String ToString()
        {
            return string.Format("{0} returnType = {1}", Type, ReturnToState);
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is PopupState that))
                return false;
            // Compares DimType only, so two popups with different ReturnToState values are still
            // equal.
            return this.DimType == that.DimType;
        }
    }

    internal class MenuState : TemporaryState
    {
        public Tile Tile { get; }

        public MenuState(FocusType focusType, Tile tile) : base(focusType, getReturnState(focusType))
        {
            Tile = tile;
        }

        /// <summary>
        /// Gives each menu the area it opened from: LauncherMenu returns to Launcher and
        /// AcceleratorMenu returns to Accelerator. Any other type throws, so a MenuState can only
        /// be built for these two.
        /// </summary>
        private static FocusType getReturnState(FocusType currentType)
        {
            switch (currentType)
            {
                case FocusType.LauncherMenu: return FocusType.Launcher;
                case FocusType.AcceleratorMenu: return FocusType.Accelerator;
                default:
                    throw new Exception("Unknown menu type: " + currentType);
            }
        }

        public override String ToString()
        {
            return Type + " tile = " + Tile?.ID;
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is MenuState that))
                return false;
            // Type is included here, unlike in the other subclasses, because both menu kinds share
            // this class.
            return this.Tile == that.Tile && this.Type == that.Type;
        }
    }
}
