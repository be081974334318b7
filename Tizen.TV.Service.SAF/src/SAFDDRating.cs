/*
 * Builds a five-row star-rating dropdown on a TV ListView. SAFDDRating sizes and places the list
 * from a DDRatingParam, matches its background to the high-contrast setting both at creation and
 * on later changes, and fills a RatingListBridge with the row indices 0 to 4. The bridge builds a
 * DDRatingItemView per row, dims stars by row index, toggles the focus highlight, and detaches and
 * disposes views when they are unloaded. Each DDRatingItemView owns one highlight image and five
 * star images and releases them on explicit disposal.
 */
using System;
using System.Collections.Generic;
using LitJson;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// Create Rating dropdown List
    /// </summary>
    /// <since_tizen>5</since_tizen>
    /// <privilege>http://tizen.org/privilege/settings.read</privilege>
    public class SAFDDRating
    {
        /// <summary>
        /// Maintain single rating item
        /// </summary>
        public class DDRatingParam
        {
            /// <summary>
            /// Geometry read by Initialize: Width and Height become the list's Size2D, and X and Y
            /// its Position.
            /// </summary>
            private int width;
            private int height;
            private int x;
            private int y;
            private string name;

            public DDRatingParam() { }

            /// <summary>
            /// name of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// width of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Width
            {
                get { return width; }
                set { width = value; }
            }

            /// <summary>
            /// height of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Height
            {
                get { return height; }
                set { height = value; }
            }

            /// <summary>
            /// position X of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int X
            {
                get { return x; }
                set { x = value; }
            }

            /// <summary>
            /// position Y of list
            /// </summary>
            /// <since_tizen>5</since_tizen>
            public int Y
            {
                get { return y; }
                set { y = value; }
            }
        }

        /// <summary>
        /// rating List View
        /// </summary>
        /// <since_tizen>5</since_tizen>
        public TV.NUI.ListView list;

        /// <summary>
        /// consturctor of rating drop down list
        /// </summary>
        /// <param name="param">param of list</param>
        /// <since_tizen>5</since_tizen>
        public SAFDDRating(DDRatingParam param)
        {
            // All setup happens here, so list is non-null once the constructor returns.
            Initialize(param);
        }

        /// <summary>
        /// dispose function
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose again is harmless: list is null after the first call, so later calls
            // only log.
            SAFLogger.Log("");
            if (list != null)
            {
                SAFLogger.Log("");
                list.Dispose();
                list = null;
            }
        }

        private void Initialize(DDRatingParam param)
        {
            list = new TV.NUI.ListView("C_ListBasic_White");
            list.Name = "DDRatingListView";
            list.Size2D = new Size2D(param.Width, param.Height);
            // With a TopLeft parent origin, X and Y are offsets from the parent's top-left corner.
            list.ParentOrigin = ParentOrigin.TopLeft;
            list.Position = new Position(param.X, param.Y, 0);
            list.Focusable = true;
            // The handler is registered before the current value is read, and the read value is
            // applied at once, so the background is right from the start rather than only after
            // the first change.
            SealVconf.setOnChangeHandler(
                "db/menu/system/accessibility/highcontrast",
                onHighConstrastChange);
            int value = SealVconf.GetVconfInt(
                "db/menu/system/accessibility/highcontrast");
            setHighContrast(value);

            SAFLogger.Log("next to create item");

            // Each item is a boxed int equal to its row index, 0 to 4; the bridge turns that index
            // into a star count.
            List<object> items = new List<object>();
            ListBridge bridge = new RatingListBridge(items);
            for (int i = 0; i < 5; i++) {
                object data = (object)i;
                bridge.Add(data);
            }
            // The bridge is attached only after all five items are added, so the list sees the
            // full set.
            list.SetBridge(bridge);
        }

        private void onHighConstrastChange(object obj)
        {
            // After Dispose nulls list, a late high-contrast notification stops here instead of
            // touching a released view.
            if (list == null) {
                return;
            }
            SAFLogger.Log("");
            // The notification payload is read as JSON shaped like {"rsp": {"return": n}}, and n
            // is cast to int.
            JsonData jsonData = obj as JsonData;
            int highContrast = (int)jsonData["rsp"]["return"];

            SAFLogger.Log("highcontrast value = " + highContrast);

            /* Turn on or off the high contrast mode */
            setHighContrast(highContrast);
        }

        private void setHighContrast(int highContrast)
        {
            SAFLogger.Log("highcontrast value = " + highContrast);
            // Only exactly 1 selects the high-contrast background; 0 or any other value selects
            // the normal one.
            if (highContrast == 1) {
                SAFLogger.Log("");
                list.BackgroundImage =
                    "/usr/share/resources/image/component/c_listdropdown/c_list_dropdown_highcontrast_bg_9patch.png";
            } else {
                SAFLogger.Log("");
                list.BackgroundImage =
                    "/usr/share/resources/image/component/c_listdropdown/c_list_dropdown_bg_9patch.png";
            }
        }
    }

    /// <summary>
    /// rating list bridge
    /// </summary>
    /// <since_tizen>5</since_tizen>
    public class RatingListBridge : ListBridge
    {

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="objects">list date</param>
        /// <since_tizen>5</since_tizen>
        public RatingListBridge(List<object> objects) : base(objects)
        {
            SAFLogger.Log("RatingListBridge func in");
        }

        /// <summary>
        /// create item view
        /// </summary>
        /// <param name="index">item index</param>
        /// <since_tizen>5</since_tizen>
        /// <returns>the created view</returns>
        public override View GetItemView(int index)
        {
            // A fresh view is built on every call and the item data is not read; the index alone
            // decides the star count. A star at position i is dimmed when i >= 5 - index, so 5 -
            // index stars stay bright. For example, index 0 leaves five bright stars, and index 2
            // dims stars 3 and 4, leaving three.
            SAFLogger.Log("DDRating", "GetItemView ... " + index);
            DDRatingItemView convertedView = new DDRatingItemView();
            for (int i = 0; i < 5; i++) {
                if (!(i < 5 - index)) {
                    convertedView.imageView[i].Opacity = 0.3f;
                }
            }

            return convertedView;
        }

        /// <summary>
        /// get item height
        /// </summary>
        /// <param name="index">item index</param>
        /// <since_tizen>5</since_tizen>
        /// <returns>item height</returns>
        public override int GetItemHeight(int index)
        {
            // Every row is 84 pixels high whatever the index; the 108-pixel highlight placed at y
            // = -12 overhangs the row by 12 pixels above and below.
            int itemHeight = 84;
            return itemHeight;
        }

        /// <summary>
        /// function for update data method
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">item need updating</param>
        /// <since_tizen>5</since_tizen>
        public override void UpdateItem(int index, View view)
        {
            SAFLogger.Log("DDRating", "... ");
            object data = GetData(index);
        }

        /// <summary>
        /// function for focus state change method
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">item need updating</param>
        /// <param name="flagFocused">focused flag </param>
        /// <since_tizen>5</since_tizen>
        public override void FocusChange(int index, View view,
            bool flagFocused)
        {
            SAFLogger.Log("DDRating", "... index: " + index + " flagFocused:" +
                flagFocused);
            // Focus changes only show or hide the highlight image; the star opacities set in
            // GetItemView are left as they are.
            DDRatingItemView convertedView = view as DDRatingItemView;
            if (flagFocused) {
                SAFLogger.Log("background image path:" + view.BackgroundImage);
                convertedView.backgroundImage.Show();
            } else {
                convertedView.backgroundImage.Hide();
            }
        }

        /// <summary>
        /// event for unloading item view
        /// </summary>
        /// <param name="index">item index</param>
        /// <param name="view">view</param>
        /// <since_tizen>5</since_tizen>
        public override void UnloadItem(int index, View view)
        {
            SAFLogger.Log("DDRating", "... index: " + index);
            // The view is detached from its parent container before disposal, so the container
            // does not keep a disposed child.
            if ((view.GetParent() as Container) != null) {
                SAFLogger.Log("DDRating", "... ");
                (view.GetParent() as Container).Remove(view);
            }

            DDRatingItemView convertedView = view as DDRatingItemView;
            // The null-conditional call skips disposal when the view is not a DDRatingItemView.
            convertedView?.Dispose();
        }

        /// <summary>
        /// recall callback
        /// </summary>
        /// <param name="viewType">view type</param>
        /// <param name="view">view</param>
        /// <since_tizen>5</since_tizen>
        public override void UnloadItemByViewType(int viewType, View view)
        {
            SAFLogger.Log("DDRating", "... viewType: " + viewType);
            DDRatingItemView convertedView = view as DDRatingItemView;
            convertedView?.Dispose();
        }
    }

    /// <summary>
    /// The fields are public so RatingListBridge can set star opacity and toggle the highlight
    /// directly.
    /// </summary>
    internal class DDRatingItemView : View
    {
        public ImageView backgroundImage = null;
        public ImageView[] imageView = null;

        public DDRatingItemView()
        {
            SAFLogger.Log("Create DDRatingItemView in");
            LoadItem();
        }

        #region IDisposable Support

        protected override void Dispose(DisposeTypes type)
        {
            SAFLogger.Log("");
            // The disposed flag turns repeated calls into no-ops.
            if (disposed) {
                return;
            }

            // Child images are removed and disposed only on explicit disposal; on any other
            // dispose type only the base class runs. The loop bound of 5 matches the array size
            // created in LoadItem.
            if (type == DisposeTypes.Explicit) {
                for (int i = 0; i < 5; i++) {
                    if (imageView[i] != null) {
                        Remove(imageView[i]);
                        imageView[i].Dispose();
                        imageView[i] = null;
                    }
                }
                SAFLogger.Log("");
                /* Release managed resources */
                if (backgroundImage != null) {
                    Remove(backgroundImage);
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }
            }

            /* Release unmanaged resources */
            SAFLogger.Log("");
            // The base disposal runs after the children are detached, so they are released before
            // the item itself.
            base.Dispose(type);
            SAFLogger.Log("");
        }

        #endregion

        public void LoadItem()
        {
            SAFLogger.Log("Load Item function in~~~~~~~~~~~~~~~~~~");
            SAFLogger.Log("item size=" + Size.Height);
            /* Load Background */
            backgroundImage = new ImageView();
            // The height of 108 and the -12 offset center the highlight on an 84-pixel row;
            // FillToParent then makes the width follow the parent.
            backgroundImage.Size2D = new Size2D(Size2D.Width - 40, 108);
            backgroundImage.Position = new Position(0, -12, 0);
            backgroundImage.WidthResizePolicy = ResizePolicyType.FillToParent;
            backgroundImage.ResourceUrl =
                "/usr/share/resources/image/highlight/r_highlight_bg_focus_9patch.png";
            // Kept hidden until FocusChange shows it for the focused row.
            backgroundImage.Hide();
            Add(backgroundImage);

            /* Load Image */
            imageView = new ImageView[5];
            for (int i = 0; i < 5; i++) {
                imageView[i] = new ImageView();
                imageView[i].Size2D = new Size2D(26, 26);
                // Stars are 26 pixels wide on a 32-pixel pitch, giving 6-pixel gaps at x = 20, 52,
                // 84, 116 and 148; y = 30 sits them about mid-row, since (84 - 26) / 2 is 29.
                imageView[i].Position = new Position(20 + 32 * i, 30, 0);
                // If setting the image throws, the error is logged and the star is still added, so
                // all five array entries are filled for Dispose and the bridge.
                try {
                    imageView[i].ResourceUrl =
                        "/usr/share/resources/image/icon/r_icon_xs/r_icon_xs_star.png";
                } catch (Exception e) {
                    SAFLogger.Log("imageview exception = " + e.Message);
                }

                Add(imageView[i]);
            }

            SAFLogger.Log("Load Item function out~~~~~~~~~~~~~~~~~~");
        }
    }
}
