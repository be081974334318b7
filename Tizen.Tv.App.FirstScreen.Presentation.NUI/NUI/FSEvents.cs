
namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// \ingroup FirstScreen
    /// \class FSEventArgs
    /// \brief Abstract Base class for all Event Arguments of all EventHandler.
    /// <para>
    /// Overriding class may add more args.
    /// </para>
    internal abstract class FSEventArgs : System.EventArgs
    {
        /// \enum EType
        public enum FSEventType
        {
            // Model - ContentManager
            ModelDataChanged,

            // Model - View
            ViewModelInsertItem,
            ViewModelUpdateItem,
            ViewModelRemoveItem,
            ViewModelCancelMoveItem,
            ViewModelInsertGroup,
            ViewModelUpdateGroup,
            ViewModelRemoveGroup,
            ViewModelDiffFinished,
            ViewModelReset,
            ViewModelFocusableChange,
        }

        /// \brief public variable
        public FSEventType Type { get; private set; }

        /// <summary>
        /// Defines more arguments to pass additional informations as member variables.
        /// </summary>
        /// \param[in] args Parameters.
        public object[] Params { get; protected set; }

        /// <summary>
        ///  Constructor for EventArgs
        /// </summary>
        /// \param[in] type EventArgs type.
        /// \param[in] args additional parameters of overriding class.
        public FSEventArgs(FSEventType type, params object[] args)
        {
            Type = type;
            Params = args;
        }

        /// \brief public function
        public override string ToString()
        {
            // Params can be null, in which case the length part prints empty.
            return "Type=" + Type.ToString() + ", Param Len=" + Params?.Length;
        }
    }

    internal class FSModelEventArgs : FSEventArgs
    {
        /// \brief public variable
        public Tile Tile { get; private set; }
        public Tile Parent { get; private set; }
        public int GroupIndex { get; private set; }
        public int ItemIndex { get; private set; }

        /// <summary>
        /// base receives null, so Params is always set to exactly three slots, and unused slots
        /// stay null. An index of -1 means it was not given.
        /// </summary>
        public FSModelEventArgs(FSEventType type, object param1 = null, object param2 = null, object param3 = null, Tile tile = null, Tile parent = null, int groupIndex = -1, int itemIndex = -1) : base(type, null)
        {
            Params = new object[] { param1, param2, param3 };
            Tile = tile;
            Parent = parent;
            GroupIndex = groupIndex;
            ItemIndex = itemIndex;
        }
    }
}
