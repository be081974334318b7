using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// The tile base of the grid's photo, music, video and recording tiles: a toolkit ImageItem in the
    /// given style with two extra layers (a folder's frame icon on top, a folder's inset thumbnail),
    /// one information badge, and the edit-mode checkbox.
    /// </summary>
    public class ThumbnailView : ImageItem
    {
        protected ImageView TopLayerImage = new ImageView();
        protected ImageView FolderThumbnailImage = new ImageView();
        protected string[] inforIconURLArray = new string[1];
        protected bool editMode;
        protected int editModeType;

        public ThumbnailView(string style) : base(style)
        {
        }

        /// <summary>
        /// The checkbox shows in edit mode, checked when the item is selected.
        /// </summary>
        protected void showCheckBox(bool editMode, bool isSelected)
        {
            StateEditabled = editMode;
            StateSelected = editMode && isSelected;
        }

        /// <summary>
        /// Rebinds the tile to the bridge's item at (groupIndex, itemIndex); each tile kind builds its own look.
        /// </summary>
        public virtual void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
        }

        /// <summary>
        /// A recycled tile may keep the dimmed look of its previous item.
        /// </summary>
        public void ResetOpacity()
        {
            Opacity = 1.0f;
        }

        /// <summary>
        /// Releases the extra layers before the tile is disposed.
        /// </summary>
        public void UnloadItem()
        {
            if (TopLayerImage.GetParent() == this)
            {
                Remove(TopLayerImage);
            }
            if (FolderThumbnailImage.GetParent() == this)
            {
                Remove(FolderThumbnailImage);
            }
        }
    }
}
