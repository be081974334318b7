/*
 * Describes where input focus is as value objects keyed by FocusType. Subclasses add the
 * launcher's move mode, the state to return to after a popup or menu, the popup's dim type and a
 * menu's tile. Equality goes by value: the base compares Type, and each subclass compares its own
 * fields instead.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class FocusState
    {
        public FocusType Type { get; }

        public FocusState(FocusType type)
        {
            Type = type;
            // Launcher and Popup states carry extra data, so they have to be created through
            // LauncherState or PopupState, and this public constructor rejects them.
            if (type == FocusType.Launcher || type == FocusType.Popup)
            {
                throw new Exception("Should use inherited state type");
            }
        }

        /// <summary>
        /// Lets subclasses create Launcher and Popup states without the check; the bool only
        /// selects this overload.
        /// </summary>
        protected FocusState(FocusType type, bool inherited)
        {
            Type = type;
        }

        public override string ToString()
        {
            return Type.ToString();
        }

        /// <summary>
        /// Base equality ignores the runtime type, so from the base side a plain state equals any
        /// subclass state with the same Type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FocusState state &&
                   Type == state.Type;
        }
    }

    public class LauncherState : FocusState
    {
        public bool IsMoveMode { get; }
        public LauncherState(bool isMoveMode) : base(FocusType.Launcher, true)
        {
            IsMoveMode = isMoveMode;
        }
        public override string ToString()
        {
            return $"{Type} moveMode = {IsMoveMode}";
        }
        /// <summary>
        /// Compares only IsMoveMode, since Type is always Launcher for this class.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LauncherState state &&
                   IsMoveMode == state.IsMoveMode;
        }
    }

    public abstract class TemporaryState : FocusState
    {
        /// <summary>
        /// Focus type that becomes current once this temporary state ends.
        /// </summary>
        public FocusType ReturnToState { get; }
        public TemporaryState(FocusType currentState, FocusType returnToState) : base(currentState, true)
        {
            ReturnToState = returnToState;
        }
    }

    public class PopupState : TemporaryState
    {
        /// <summary>
        /// Newtonsoft serializes DimType by its enum name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DimType DimType { get; }

        // Currently we don't support nested popup box,
        // so that return type should be one of two main views.
        public PopupState(FocusType returnToState, DimType dimType) : base(FocusType.Popup, returnToState)
        {
            DimType = dimType;
        }

        public override string ToString()
        {
            return $"{Type} returnType = {ReturnToState}";
        }
        /// <summary>
        /// Compares DimType only; the return state does not take part in equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PopupState state &&
                   DimType == state.DimType;
        }
    }

    internal class MenuState : TemporaryState
    {
        public Tile Tile { get; }
        public MenuState(FocusType focusType, Tile tile) : base(focusType, GetReturnState(focusType))
        {
            Tile = tile;
        }
        /// <summary>
        /// LauncherMenu returns to Launcher and AcceleratorMenu to Accelerator; any other type
        /// makes the constructor throw.
        /// </summary>
        private static FocusType GetReturnState(FocusType currentType)
        {
            switch (currentType)
            {
                case FocusType.LauncherMenu:
                    return FocusType.Launcher;
                case FocusType.AcceleratorMenu:
                    return FocusType.Accelerator;
                default:
                    throw new Exception("Unknown menu type: " + currentType);
            }
        }

        public override string ToString()
        {
            return Type + " tile = " + Tile?.ID;
        }
        /// <summary>
        /// The casts force reference comparison of the tiles, so two menu states are equal only for
        /// the very same Tile object and menu type.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MenuState state &&
                   (object)Tile == (object)state.Tile &&
                   Type == state.Type;
        }
    }
}
