using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
 
/// <summary>
/// Edenview component. This namespace contains NUI implementation of Edenview component using TV profile.
/// </summary>
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    //// <summary>
    /// Edenview tileview component which can dynamically create different kind of view based on the model type.
    /// The specific view logic will be held by a CreateViewHandler delegate.
    /// The specific view should only accept its corrsponding model data.
    /// </summary>
    internal class ContainerTileView : AcceleratorIndicatorView
    {
        //Delegate handler to return actual tileview based on different model types
        private readonly TileViewFactory viewFactory;

        //Actual view created to hold the tile info
        private View childView;

        //Construction
        public ContainerTileView(TileViewFactory viewFactory)
        {
            this.viewFactory = viewFactory;
        }

        public override void BindData(TileViewModel data)
        {
            // Base binding runs first, so the base state is set before the factory builds or
            // reuses the child.
            base.BindData(data);

            //The factory returned view is already initialized with appropriate model
            var newChildView = viewFactory.CreateOrUpdateView(data.Tile, childView); 
            // Runs before childView is replaced, so a disposed handle still held from the last
            // bind throws here rather than being passed on.
            CheckChildViewValidity();

            //If different view returned, then add different child view
            if (newChildView != childView)
            {
                //Remove the original child view
                DestroyChildView();

                //Copy the current one as the new ChildView
                childView = newChildView;

                //Set the resize policy to FillToParent
                childView.WidthResizePolicy = ResizePolicyType.FillToParent;
                // The child always covers the whole tile; the tile's size comes from the factory's
                // size queries, not from the child.
                childView.HeightResizePolicy = ResizePolicyType.FillToParent;

                //Add to the current container
                Add(childView);

            }
        }

        /// <summary>
        /// Destroy the childView and children views created by it.
        /// </summary>
        private void DestroyChildView()
        {
            CheckChildViewValidity();

            // Null after an unbind or dispose, so calling this twice is harmless; the factory's
            // DestroyView is called at most once per child.
            if (childView != null)
            {
                //Remove from the current container
                Remove(childView);

                //Let the viewFactory handle its destroy
                viewFactory.DestroyView(childView);
                childView = null;
            }
        }

        /// <summary>
        /// Handle the unbind binding only logic after it is recycled.
        /// </summary>
        public override void UnbindData()
        {
            base.UnbindData();

            //Destroy its child view
            DestroyChildView();
        }

        /// <summary>
        /// Handle the destroy only logic after it is being recycled
        /// </summary>
        public override void DisposeItem()
        {
            // The child is handed back to the factory before the base tears the container down.
            DestroyChildView();
            base.DisposeItem();
        }

        public static Size2D GetUnfocusedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetUnfocusedSize(data.Tile);
        }

        public static Size2D GetFocusedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetFocusedSize(data.Tile);
        }

        public static Size2D GetSelectedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetSelectedSize(data.Tile);
        }

        public static bool CanCreate(TileViewFactory tvf, TileViewModel data)
        {
            // A tile with no content model can never be built, whatever the factory supports.
            return data.Tile != null && tvf.CanCreate(data.Tile);
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            // buttonText is not passed on, so the base always gets its default.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);

            CheckChildViewValidity();

            //Deletegate the logic to chidlView
            viewFactory.OnFocused(childView);
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);

            CheckChildViewValidity();

            //Delegate the logic to childView
            viewFactory.OnUnfocused(childView);
        }

        public override bool OnSelected(TileViewModel tile)
        {
            base.OnSelected(tile);

            CheckChildViewValidity();

            //Delegate the logic to childView
            viewFactory.OnClicked(childView);

            // Always reports the selection as handled, whatever the child does.
            return true;
        }

        /// <summary>
        /// Returns (selected width, focused width); both sizes are disposed once their widths are
        /// read.
        /// </summary>
        public static Tuple<int,int> GetMenuWidth(TileViewFactory tvf, TileViewModel tile)
        {
            Size2D selectedSize = GetSelectedSize(tvf, tile);
            Size2D focusedSize = GetFocusedSize(tvf, tile);

            int sizeWidth = selectedSize.Width;    
            int sizeFocusedWidth = focusedSize.Width;

            selectedSize.Dispose();
            selectedSize = null;
            focusedSize.Dispose();
            focusedSize = null;
            return new Tuple<int, int>(sizeWidth, sizeFocusedWidth);

        }

        /// <summary>
        /// A disposed NUI view compares equal to null with == while the reference is still set,
        /// which is what this check catches.
        /// </summary>
        private void CheckChildViewValidity()
        {
            //User should not manually dispose the "childView"
            if (childView == null && !ReferenceEquals(childView, null))
            {
                throw new System.Exception("User should not dispose the childView manually at their side!");
            }
        }
    }
}
