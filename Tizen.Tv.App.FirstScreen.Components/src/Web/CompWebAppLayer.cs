/*
 * A layer component whose children are web-app tiles listed by PreviewManager under this layer's
 * instance id. The constructor links a ComponentControl to a ComponentCacheWebAppLayer that
 * carries the same instance id. It also gives the layer one element built from that id's preview
 * data. When the cache is asked for items, it turns each child id into a component id under
 * CompWebAppTile.CLASS_ID, so the children resolve to the tile class. In develop mode it warns
 * with a toast when there are more tiles than AppListManager.MAX_TILE.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    public class CompWebAppLayer : Component
    {
        public static readonly string CLASS_ID = "d/webapp.layer";

        private PreviewManager pm = new PreviewManager();

        public CompWebAppLayer(Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {
            var compCache = new ComponentCacheWebAppLayer(this);
            // The cache needs this id before GetItems is called, because GetItems asks
            // PreviewManager for the children of exactly this id.
            compCache.InstanceID = instanceId;
            m_control = new ComponentControl(this, compCache);
            // The layer has exactly one element, and it becomes the current element at once.
            Elements = new Element[]{new WebAppLayerElement(this, pm.Data(instanceId))};
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppLayer(parent, instanceId);
        }

        protected class ComponentCacheWebAppLayer : ComponentCache
        {
            public string InstanceID { set; get; }

            Component parent = null;
            PreviewManager pm = new PreviewManager();

            public ComponentCacheWebAppLayer(Component parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// Returns false with items left null when PreviewManager has no child list. Otherwise
            /// it rewrites the array in place, so a child "abc" becomes
            /// Component.ComponentID(CompWebAppTile.CLASS_ID, "abc").
            /// </summary>
            public override bool GetItems(out string[] items)
            {
                Logger.Debug(string.Format("InstanceID:{0}", InstanceID));
                items = pm.Childs(InstanceID);
                if (items == null)
                {
                    Logger.Debug("item null");
                    return false;
                }
                else
                {
                    Logger.Debug(string.Format("CompWebAppLayer CompList Count: {0}", items.Length));

                    for(int i = 0; i < items.Length; ++i)
                    {
                        items[i] = Component.ComponentID(CompWebAppTile.CLASS_ID, items[i]);

                        Logger.Debug("    CompWebAppTile ID: " + items[i]);
                    }

                    if (Common.Util.SystemProperty.IsDevelopMode == true)
                    {
                        // The toast only reports the count and the grandparent's instance id; the
                        // list itself is not trimmed to MAX_TILE.
                        if(items.Length > AppListManager.MAX_TILE)
                        {
                            BPI.GetInstance().ShowToastPopup(new ToastPopup(string.Format("The number of the {0}'s tils is the {1}", parent.Parent.InstanceID, items.Length)));
                        }
                    }

                    return true;
                }
            }
        }

        class WebAppLayerElement : Element
        {
            public WebAppLayerElement(Entity parent, string json = null)
                : base(parent, json)
            {
            }
            /// <summary>
            /// Left empty, so the element keeps the JSON it was given at construction.
            /// </summary>
            public override void Update()
            {
            }
        }
    }
}
