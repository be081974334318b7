using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal partial class FSEdenModel
    {
        /// <summary>
        /// Fills a tile from its entity: identity and visibility, the current element parsed with
        /// the URL handler, and the entity's callbacks. The version goes up on every fill, so view
        /// models made from the earlier fill see the change. Images that are not downloaded yet
        /// are registered, so their arrival fills the tile again.
        /// </summary>
        private void FillTile(Tile tile, Entity entity)
        {
            FSLogger.Debug("FillTile Enter, id = " + entity?.ID);
            if (tile == null || entity == null)
            {
                FSLogger.Debug("NULL Tile or Entity, Do nothing.");
                return;
            }

            tile.Clear();
            tile.ID = entity.ID;
            tile.ClassID = entity.ClassID;
            tile.InstanceID = entity.InstanceID;
            tile.Visible = entity.Visible;
            tile.Version++;

            Element element = entity.CurrentElement;
            tile.LoadError = false;
            if (element != null)
            {
                tile.CurrentElement = new TileElement(element, entity.Elements, PathHandler);
                tile.LoadError = !tile.CurrentElement.JsonLoaded;
                imageUpdateManager.RegisterTileUrls(tile, tile.CurrentElement.UnloadedUrls);
            }

            tile.Focused = () => entity.OnFocused(element);
            tile.Unfocused = () => entity.OnUnfocused(element);
            tile.Selected = () => entity.OnSelected(element);
            tile.Prepare = entity.OnPrepare;
            tile.Show += entity.OnShow;
            tile.Hide += entity.OnHide;
            tile.Move = entity.OnMove;
            tile.Remove = entity.OnRemove;
        }
    }
}
