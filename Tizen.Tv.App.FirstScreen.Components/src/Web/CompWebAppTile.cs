/*
 * A tile component for one web-app entry. Its constructor reads the entry's preview JSON through
 * PreviewManager and deserializes it into launch data. It passes the JSON to a CompImageManager
 * keyed by the grandparent's instance id and stores a reconstructed form as the element's UI JSON.
 * Selecting the tile first lets a Valsalin popup or an uninstall prompt take over; only then is a
 * KPI event sent and the app launched with WebAppTileLauncher. TileElement.CheckMenu builds a
 * context menu from the "Menu" field of extra_data, but only for tiles whose grandparent instance
 * id is "org.tizen.art-app". Those menu items read launchData and may fill it in.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Web
{
    public class CompWebAppTile : Component
    {
        public static readonly string CLASS_ID = "d/webapp.layer.tile";
        private TileElement element = null;

        private CompImageManager cim = null;

        /// <summary>
        /// Starts as an empty object, but the constructor replaces it with the result of
        /// LaunchData, which is null when the preview JSON is null or malformed; OnSelected checks
        /// for that null.
        /// </summary>
        internal WebAppTileLaunchData launchData = new WebAppTileLaunchData();

        /// <summary>
        /// Only title and extra_data.Menu are read from the UI JSON; Newtonsoft skips any other
        /// fields when it deserializes into these classes.
        /// </summary>
        public class MenuUrl
        {
            public string Menu;
        };

        public class MenuData
        {
            public string title = null;
            public MenuUrl extra_data = new MenuUrl();
        };


        public CompWebAppTile(Component parent, string instanceId)
             : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug(string.Format("Constructor:{0}", instanceId));

            element = new TileElement(this);
            Elements = new Element[]{element};


            // Any exception here is logged and construction stops early. The tile then keeps its
            // element, but CurrentElement is never set, and launchData keeps whatever value it had
            // reached.
            try
            {
                var pm = new PreviewManager();
                var data = pm.Data(instanceId);

                Logger.Debug("  DATA:" + data);

                cim = new CompImageManager(parent.Parent.InstanceID, instanceId);
                cim.SetJson(data);

                launchData = LaunchData(data);

                // The element gets the reconstructed extra data, not the raw preview JSON.
                // CheckMenu must run after this line because it parses UIJson.
                element.UIJson = Common.Util.Singleton<FSWebAppCommon>.GetInstance().ReconstructExtraData(data);
                element.CheckMenu();

                CurrentElement = element;

                Logger.Debug("CompWebAppTile " + instanceId + "  org data : " + data);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return;
            }
        }

        ~CompWebAppTile()
        {
            Logger.Debug("Destructor");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppTile(parent, instanceId);
        }

        /// <summary>
        /// Checks run in this order: Valsalin popup, null launch data, uninstall prompt. Only when
        /// none of them stops the selection is a KPI select event sent and the app launched, so
        /// blocked selections are not counted.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A popup shown by Valsalin takes precedence over launching.
            if(Common.Util.Valsalin.ShowPopup()) return;

            if (launchData == null)
            {
                Logger.Error("LaunchData is null");
                return;
            }

            // The message takes OnUnInstallHandler as its callback, and selection ends here
            // whenever the message is shown.
            if (Common.Util.Message.ShowNeedToUninstallMessage(launchData?.stored_id, OnUnInstallHandler))
            {
                return;
            }

            KPIManager.SendSelect(this);

            // The same fallback the menu items use: an empty stored_id is replaced, and kept, with
            // the grandparent's instance id.
            if (string.IsNullOrEmpty(launchData.stored_id))
            {
                Logger.Debug("launchData.stored_id is empty");
                launchData.stored_id = Parent.Parent.InstanceID;
            }

            WebAppTileLauncher launcher = new WebAppTileLauncher(launchData);
            if (launcher.Launch() == false)
            {
                Logger.Debug("Launch Failed!!!");
            }
        }

        public override string ContentInfo()
        {
            try
            { 
                // Produces "title,stored_id"; any exception, for example from null launch data,
                // gives an empty string.
                return Common.Util.WebApp.Title(launchData.stored_id) + "," + launchData.stored_id;
            }
            catch(Exception)
            {
                return "";
            }
        }

        public override string ContentType()
        {
            return "app";
        }

        public override string AcceleratorSectionInfo()
        {
            return launchData?.section_title;
        }

        public override string AcceleratorInfo()
        {
            // Gives null when launchData is null, because of the null-conditional.
            return launchData?.tile_id.ToString();
        }

        public override string AcceleratorType()
        {
            return "content";
        }

        /// <summary>
        /// Uninstalls the app, then detaches the grandparent (the tile's container) from its own
        /// parent, and then removes that container's node through BPI.
        /// </summary>
        private void OnUnInstallHandler()
        {
            Logger.Debug("OnUnInstallHandler");

            Common.Util.WebApp.Uninstall(launchData?.stored_id);
            Parent.Parent.Parent.RemoveChild(Parent.Parent);
            BPI.GetInstance().RemoveItem(Parent.Parent.Node);
        }

        /// <summary>
        /// Returns null both for null input and for a JsonException. Other exceptions propagate to
        /// the constructor's catch.
        /// </summary>
        WebAppTileLaunchData LaunchData(string data)
        {
            if (data != null)
            {
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<WebAppTileLaunchData>(data);
                }
                catch(Newtonsoft.Json.JsonException e)
                {
                    Logger.Error(" Json could not be deserialized: " + data);
                    Logger.Exception(e);
                }
            }

            return null;
        }

        class TileElement : Element
        {
            public TileElement(Entity parent)
                : base(parent)
            {
            }

            public override void Update()
            {
            }

            public void CheckMenu()
            {
                var comp = this.Parent as Component;

                // Only tiles under "org.tizen.art-app" get a custom menu; every other tile keeps
                // the Menu it already has.
                if (comp?.Parent.Parent.InstanceID == "org.tizen.art-app")
                {
                    Logger.Debug(string.Format("################# {0}", UIJson));           //"title":"TEST", "extra_data":{"Menu":"Remove|ClearAll"}}

                    MenuData json = null;
                    try
                    {
                        json = Newtonsoft.Json.JsonConvert.DeserializeObject<MenuData>(UIJson);
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                        return;
                    }

                    if (json?.extra_data?.Menu == null)
                        return;

                    Logger.Debug(string.Format(" MENU : {0}", json?.extra_data.Menu));

                    //  menu filtering
                    string[] sep = { "|" };
                    // Empty entries are dropped, so "Remove||ClearAll|" yields two commands. A
                    // duplicated command adds its item twice.
                    var cmds = json.extra_data.Menu.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                    if (cmds.Length > 0)
                    {
                        List<MenuItem> myMenu = new List<MenuItem>();

                        foreach (var item in cmds)
                        {
                            Logger.Debug(string.Format("COMMAND:{0}", item));

                            switch (item)
                            {
                                case "ClearAll":
                                    {
                                        myMenu.Add(new ClearAllMenuItem(comp));
                                        break;
                                    }
                                case "Remove":
                                    {
                                        myMenu.Add(new RemoveMenuItem(comp, json?.title));
                                        break;
                                    }
                                default:
                                    {
                                        // An unknown command is logged as an exception and
                                        // skipped; the rest of the list is still processed.
                                        Logger.Exception(new Exception(string.Format("Unknown Command:{0}", item)));
                                        break;
                                    }
                            }
                        }

                        // Menu is replaced only when at least one known command was found.
                        if (myMenu.Count > 0)
                        {
                            Menu = myMenu;
                        }
                    }
                }
            }
        }
    }
}
