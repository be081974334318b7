/*
 * Shows a full-screen chooser of entities over the current window and routes its focus and
 * selection events back to those entities. The constructor builds a dedicated layer and a scaled
 * base view, hosts the chooser component in it and registers four callbacks. ShowChooser then
 * deserializes each entity's UIJson into UIData rows, which the callbacks read by item index to
 * build, size and refresh ChooserItemView rows and to notify the matching entity. The entity list
 * is shared by reference with its owner, so entries added before ShowChooser are included.
 * DestroyChooser tears everything down and hands focus back to the view that had it before
 * showing.
 */
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    internal class ChooserHandler
    {
        /// <summary>
        /// True from ShowChooser until DestroyChooser; the owner reads it to report whether the
        /// chooser is on screen.
        /// </summary>
        internal bool FlagShow { get; private set; } = false;

        Layer layer = null;
        View baseView = null;
        Com.Quavilor.TV.BixbyChooser.BixbyChooser chooser = null;
        List<BixbyChooserEntity> listEntity = null;
        List<UIData> listUIData = null;
        /// <summary>
        /// Rebuilt on every ShowChooser, and its indexes can differ from listEntity's once an entry
        /// is skipped: if the second of three entities fails to parse, shownEntity holds the first
        /// and third at indexes 0 and 1.
        /// </summary>
        List<BixbyChooserEntity> shownEntity = new List<BixbyChooserEntity>();

        /// <summary>
        /// Captured in ShowChooser so that DestroyChooser can return focus there.
        /// </summary>
        View previousFocusView = null;

        internal ChooserHandler(List<BixbyChooserEntity> list)
        {
            listEntity = list;

            // The chooser gets its own window layer, which DestroyChooser disposes again.
            layer = new Layer();
            Window.Instance.AddLayer(layer);

            baseView = new View();
            // The base view spans the design window size and is scaled by GUIDef.SCALE_RATIO
            // around its centre, which is pinned to the window centre.
            baseView.Size2D = new Size2D(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
            baseView.ScaleX = GUIDef.SCALE_RATIO;
            baseView.ScaleY = GUIDef.SCALE_RATIO;
            baseView.Position2D = new Position2D(0, 0);
            baseView.PivotPoint = Position.PivotPointCenter;
            baseView.PositionUsesPivotPoint = true;
            baseView.ParentOrigin = Position.ParentOriginCenter;
            // Subscribed here and unsubscribed in DestroyChooser before the view is disposed.
            baseView.KeyEvent += BaseViewKeyEvent;
            layer.Add(baseView);

            // The chooser component draws inside baseView. Through the callbacks below it asks for
            // row views, sizes and refreshes and reports focus changes, all for group 0 because
            // ShowChooser declares only one group.
            chooser = new Com.Quavilor.TV.BixbyChooser.BixbyChooser(baseView);
            chooser.SetEventHandler(ChooserEventHandler);
            chooser.SetItemViewHandler(ChooserGetItemView);
            chooser.SetItemSizeHandler(ChooserGetItemSize);
            chooser.SetUpdateItemViewHandler(ChooserUpdateItemView);
        }

        private bool BaseViewKeyEvent(object source, View.KeyEventArgs e)
        {
            // Every key event is reported as handled, so keys never pass beyond the base view;
            // only a Back key in the down state acts, and it closes the chooser.
            if(e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        DestroyChooser();
                        return true;
                }
            }
            return true;
        }

        internal void MoveFocus(string direction)
        {
            chooser.MoveFocus(direction);
        }

        internal void SetFocus(int nth)
        {
            // Out-of-range positions are ignored, including the -1 that SendCommand passes by
            // default.
            if( nth < 0 || nth >= listUIData.Count)
            {
                return;
            }
            // Focus is set within group 0, the only group registered.
            chooser.SetFocus(0, nth);
        }

        internal void ShowChooser()
        {
            // Read before the chooser takes focus, so it is the view to restore on close.
            previousFocusView = FocusManager.Instance.GetCurrentFocusView();
            ParseUIData();
            // Declares a single group whose item count is the number of rows that parsed, so
            // entities skipped in ParseUIData never reach the chooser.
            chooser.SetItemCounts(new List<int>() { listUIData?.Count ?? 0 });
            chooser.Show();
            FlagShow = true;
        }

        internal void DestroyChooser()
        {
            // Teardown runs in order: the rows, then the chooser built on baseView, then baseView,
            // then the layer that holds it. With these fields set to null, this handler cannot be
            // shown again.
            listUIData.Clear();

            chooser.Dispose();
            chooser = null;

            layer.Remove(baseView);
            baseView.KeyEvent -= BaseViewKeyEvent;
            baseView.Dispose();
            baseView = null;
            layer.Dispose();
            layer = null;

            FlagShow = false;

            // Skipped when nothing had focus when the chooser was shown.
            if (previousFocusView != null)
            {
                FocusManager.Instance.SetCurrentFocusView(previousFocusView);
            }
        }

        private void ParseUIData()
        {
            if (listUIData == null)
            {
                listUIData = new List<UIData>();
            }
            listUIData.Clear();
            shownEntity.Clear();
            // An entry whose JSON is null-valued or malformed is skipped. shownEntity keeps the
            // entities of the rows shown, so it lines up with listUIData by index.
            foreach (var entity in listEntity)
            {
                try
                {
                    Logger.Debug($"TEST {entity.UIJson}");
                    // Newtonsoft maps JSON keys onto UIData's public fields by name, so keys such
                    // as focused_icon must match those field names.
                    var data = Newtonsoft.Json.JsonConvert.DeserializeObject<UIData>(entity.UIJson);
                    if (data == null)
                    {
                        Logger.Debug($"Data is NULL");
                        continue;
                    }
                    Logger.Debug($"Data is {data.title}");
                    listUIData.Add(data);
                    shownEntity.Add(entity);
                }
                catch (System.Exception e)
                {
                    // The exception is logged and the loop goes on, so one bad entity hides only
                    // its own row.
                    Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// itemIndex indexes the entities that parsed, so it lines up with the shown rows.
        /// </summary>
        private void ChooserEventHandler(int groupIndex, int itemIndex, Com.Quavilor.TV.BixbyChooser.ChooserEventCommand e)
        {
            // groupIndex is not read because there is only one group; commands other than these
            // three do nothing.
            switch (e)
            {
                case Com.Quavilor.TV.BixbyChooser.ChooserEventCommand.FOCUSED:
                    shownEntity[itemIndex].OnFocused();
                    break;
                case Com.Quavilor.TV.BixbyChooser.ChooserEventCommand.UNFOCUSED:
                    shownEntity[itemIndex].OnUnfocused();
                    break;
                case Com.Quavilor.TV.BixbyChooser.ChooserEventCommand.SELECTED:
                    shownEntity[itemIndex].OnSelected();
                    break;
            }
        }

        private View ChooserGetItemView(int groupIndex, int itemIndex)
        {
            // The chooser calls this when a row needs a new view; the view is filled from that
            // row's UIData when it is built.
            return new ChooserItemView(listUIData[itemIndex]);
        }

        private Size2D ChooserGetItemSize(int groupIndex, int itemIndex)
        {
            // The width is the fixed 536 from CalculateItemWidth, and the 132 height matches the
            // row height that ChooserItemView uses to place its labels.
            int w = ChooserItemView.CalculateItemWidth(listUIData[itemIndex]);
            return new Size2D(w, 132);
        }

        private void ChooserUpdateItemView(int groupIndex, int itemIndex, View view)
        {
            (view as ChooserItemView)?.UpdateItemView(listUIData[itemIndex]);
        }

        /// <summary>
        /// Target type for UIJson deserialization, so its field names are the expected JSON keys;
        /// extension is kept untyped and is not read here.
        /// </summary>
        public class UIData
        {
            public string title = null;
            public string subtitle = null;
            public string focused_icon = null;
            public string unfocused_icon = null;
            public string focused_bg_icon = null;
            public string unfocused_bg_icon = null;
            public string type = null;
            public object extension = null;
        }
    }
}
