/*
 * Builds the menu for launcher components and the actions behind it. CompAppLayerControl attaches
 * the menu when a component is added: a Move item, a Remove item or both, chosen by MenuOption,
 * with one list shared by all of the component's elements. The Move item asks the BPI layer to
 * move the component's node. The Remove item works out an app type and a display title, then opens
 * a confirmation box whose buttons call OnOk, OnDisable or OnCancel; those callbacks remove the
 * component and show a toast with the stored title. CompAppLayerCache hands the app layer's list
 * to the component cache.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json.Linq;
using HybridcastAPIFactory = Tizen.TV.Broadcast.Hybridcast.HybridcastAPIFactory;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class LauncherMenuMove : MenuItem
    {
        private Component component = null;

        public LauncherMenuMove(Component comp)
        {
            component = comp;
            VoiceType = MenuItem.VoiceMenuType.Move;
        }

        public override void Update()
        {
            Title = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.MenuMove);
        }

        /// <summary>
        /// This function is called upon selecting the menu move.
        /// </summary
        public override void OnSelected()
        {
            // move
            BPIFactory.GetInstance().RequestMove(component.Node, false);
            base.OnSelected();
        }
    }

    internal class LauncherMenuRemove : MenuItem
    {
        private Component component = null;
        /// <summary>
        /// Set by OnSelected before the confirmation box opens, and read by OnOk and OnDisable for
        /// the toast text; null when no title could be read.
        /// </summary>
        private string removeTitle = null;

        public LauncherMenuRemove(Component comp)
        {
            component = comp;
            VoiceType = MenuItem.VoiceMenuType.Remove;
        }
        /// <summary>
        /// Reports the deletion, then notifies the service layer through "removed_by_user" with the
        /// component ID, then drops the component from the app list, and finally shows the toast.
        /// </summary>
        protected void OnOk()
        {
            KPIManager.SendDeleteLauncher(component);

            // remove component
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("ComponentID", component.ID);
            ServiceManager.GetInstance().InvokeService("removed_by_user", param, null);

            AppListManager.GetInstance().RemoveComponent(component.ID);
            FSLogger.Debug(component.ID + " RemoveComponent Done");

            ToastPopup newPopup = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(ResourceBaseComponent.MessageType.RemoveTile, removeTitle));
            newPopup.Show();
        }

        protected void OnCancel()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Turns TV Plus off and removes the tile only when the API is available and the switch
        /// succeeds; on either failure it logs and returns with the component still listed. Unlike
        /// OnOk, it sends no deletion report and no service notice.
        /// </summary>
        protected void OnDisable()
        {
            var tvPlus = HybridcastAPIFactory.GetTVPlusAPI();
            if (tvPlus == null)
            {
                FSLogger.Error("HybridcastAPIFactory.GetTVPlusAPI() returned NULL");
                return;
            }

            if (!tvPlus.SetTVPlusOnOff(false))
            {
                FSLogger.Error("Failed to SetTVPlusOnOff");
                return;
            }

            // remove component
            AppListManager.GetInstance().RemoveComponent(component.ID);
            FSLogger.Debug(component.ID + " RemoveComponent Done");

            ToastPopup newPopup = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(ResourceBaseComponent.MessageType.DisableTile, removeTitle));
            newPopup.Show();
        }

        /// <summary>
        /// Chooses the app type and title, picks the button set, lets preview data override the
        /// title, then shows the confirmation box; the buttons act later through the callbacks.
        /// </summary>
        public override void OnSelected()
        {
            // Get App Type
            ResourceBaseComponent.AppType appType = ResourceBaseComponent.AppType.FSWebApp;

            List<MessageBox.Button> buttonList;
            int buttonCount;

            // Web apps and the browser keep the FSWebApp type and use the instance ID as the
            // title.
            if (component.ClassID == CompWebApp.CLASS_ID || component.ClassID == "org.tizen.browser")
            {
                removeTitle = component.InstanceID;
            }
            else if (string.Compare(component.InstanceID, "TVPLUS", true) == 0)
            {
                // The match ignores case, so "tvplus" also takes this branch.
                appType = ResourceBaseComponent.AppType.TvPlus;
                try
                {
                    string uiJson = component.CurrentElement.UIJson;
                    JObject jObject = JObject.Parse(uiJson);
                    // A missing "title" key makes the indexer return null and ToString throw, so,
                    // like bad JSON, it falls to the catch and leaves the title null.
                    removeTitle = jObject["title"].ToString();
                }
                catch (global::System.Exception ex)
                {
                    FSLogger.Exception(ex);
                    removeTitle = null;
                }
            }
            else
            {
                // Any other component is treated as a TV app and reads its title the same way.
                appType = ResourceBaseComponent.AppType.Tv;
                try
                {
                    string uiJson = component.CurrentElement.UIJson;
                    JObject jObject = JObject.Parse(uiJson);
                    removeTitle = jObject["title"].ToString();
                }
                catch (global::System.Exception ex)
                {
                    FSLogger.Exception(ex);
                    removeTitle = null;
                }
            }

            buttonList = null;
            buttonCount = 0;

            string btnRemove = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnRemove);
            string btnDisable = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnDisable);
            string btnCancel = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnCancel);

            // Tv and FSWebApp get Remove and Cancel; TvPlus adds Disable between them. In both
            // cases buttonCount is one less than the list length.
            switch (appType)
            {
                case ResourceBaseComponent.AppType.Tv:
                case ResourceBaseComponent.AppType.FSWebApp:
                    buttonList = new List<MessageBox.Button>
                    {
                        new MessageBox.Button(btnRemove, OnOk),
                        new MessageBox.Button(btnCancel, OnCancel)
                    };
                    buttonCount = 1;
                    break;
                case ResourceBaseComponent.AppType.TvPlus:
                    buttonList = new List<MessageBox.Button>
                    {
                        new MessageBox.Button(btnRemove, OnOk),
                        new MessageBox.Button(btnDisable, OnDisable),
                        new MessageBox.Button(btnCancel, OnCancel)
                    };
                    buttonCount = 2;
                    break;
                default:
                    FSLogger.Debug("Need to set type!");
                    break;
            }


            string comID = component.InstanceID;

            // Preview data is keyed by instance ID, except for the browser, which uses its class
            // ID.
            if (component.ClassID == "org.tizen.browser")
                comID = component.ClassID;

            PreviewManager preview = new PreviewManager();
            string result = preview.Data(comID);

            // When preview data exists, its "title" string replaces the title found above; if that
            // value is absent, the earlier title stays.
            if (result != null)
            {
                JObject responseObject = JObject.Parse(result);
                string[] containers = { "title" };

                foreach (var elements in containers)
                {
                    FSLogger.Debug("PARSING: " + elements);

                    string data = responseObject.Value<string>(elements);
                    if (data != null)
                    {
                        removeTitle = data;
                    }
                }
            }

            FSLogger.Debug("remove TILE : [" + appType.ToString() + " | " + removeTitle + "]");

            // The content text is built from the app type and the title, which may be null here.
            MessageBox newPopup = new MessageBox(
                ResourceBaseComponent.MessageBoxTitle(ResourceBaseComponent.MessageType.RemoveTile),
                ResourceBaseComponent.MessageBoxContent(appType, ResourceBaseComponent.MessageType.RemoveTile, removeTitle)
                , buttonList, buttonCount, DimType.Dim );

            // set image
            string image = ResourceBaseComponent.ImagePath(appType);
            newPopup.SetImage(image);

            // Popup Show
            newPopup.Show();

            base.OnSelected();
        }

        /// <summary>
        /// This function is called upon updating the menu.
        /// </summary
        public override void Update()
        {
            Title = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.MenuRemove);
        }
    }

    // AppCache InterFace
    internal class CompAppLayerCache : ComponentCache
    {
        protected AppLayerCache layerApp = null;

        public CompAppLayerCache(AppLayerCache cache)
        {
            layerApp = cache;
        }

        /// <summary>
        /// Always reports success; items is whatever the app layer returns.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            items = layerApp.AppList();
            return true;
        }
    }

    internal class CompAppLayerControl : ComponentControl
    {
        public CompAppLayerControl(Component comp, ComponentCache list) : base(comp, list)
        {
        }

        /// <summary>
        /// Base handling runs first, then the menus are attached to the new component.
        /// </summary>
        public override void OnAddComponent(Component comp)
        {
            base.OnAddComponent(comp);
            AttachMenu(comp);
        }

        /// <summary>
        /// Returns false for a null component or a null element array. Otherwise it returns true,
        /// even when MenuOption matches no case and the attached list is empty.
        /// </summary>
        public static bool AttachMenu(Component comp)
        {
            if (comp == null)
                return false;

            var eArray = comp.Elements;

            if (eArray == null)
                return false;

            List<MenuItem> menuList = new List<MenuItem>();

            switch (comp.MenuOption)
            {
                case Component.SubMenu.Move:
                    menuList.Add(new LauncherMenuMove(comp));
                    break;
                case Component.SubMenu.Remove:
                    menuList.Add(new LauncherMenuRemove(comp));
                    break;
                case Component.SubMenu.MoveAndRemove:
                    menuList.Add(new LauncherMenuMove(comp));
                    menuList.Add(new LauncherMenuRemove(comp));
                    break;
                default:
                    break;
            }

            // When FSSystemProperty.IsTheWall is set, the items are still attached but each one is
            // hidden.
            if (FSSystemProperty.IsTheWall) // disable all the menus for THEWALL
            {
                foreach (var item in menuList)
                {
                    item.Visible = false;
                }
            }

            // Every element gets the same list instance, so a change to it shows on all elements
            // of the component.
            foreach (var item in eArray)
            {
                item.Menu = menuList;
            }

            return true;
        }
    }
}
