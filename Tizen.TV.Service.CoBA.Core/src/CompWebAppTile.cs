/*
 * Backs one web-app preview tile. The constructor reads the tile's preview JSON from
 * PreviewManager, deserializes launch data from it, and gives the single TileElement its UI JSON
 * and menu; it then queues a background task that creates an ImageManager and calls UpdateTimer
 * once. UpdateTimer reads the extension block's display window and progress flag. A progress tile
 * defers to the parent layer's progress timer; otherwise a one-shot Timeout is set for the end of
 * the window, and its callback runs UpdateTimer again so that an expired window makes the parent
 * layer reload its children. Selecting the tile launches the web app through WebAppTileLauncher
 * unless a popup or an uninstall prompt is shown instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

using Tizen.TV.Service.CoBA.Core.Util;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using System.Runtime.ExceptionServices;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompWebAppTile : Component
    {
        public static readonly string CLASS_ID = "d/webapp.layer.tile";

        private ImageManager cim = null;
        internal WebAppTileLaunchData launchData = null;
        private TileElement element = null;

        /// <summary>
        /// These three are filled in by GetExtension and keep their defaults of false, 0 and 0
        /// until UpdateTimer has run with non-empty data.
        /// </summary>
        bool IsProgress = false;
        uint DisplayFrom = 0;
        uint DisplayUntil = 0;
        /// <summary>
        /// Holds the latest scheduled Timeout; each UpdateTimer pass that finds time left
        /// overwrites it.
        /// </summary>
        Timeout timerTimeout = null;

        /// <summary>
        /// Copies extension.display_from, display_until and is_progress into the ref arguments,
        /// each only when its key is present, so an absent key leaves the caller's value unchanged.
        /// Returns true only when an extension object exists. A parse failure returns false, but
        /// values written before the failing key keep their new contents. is_progress is true for
        /// any integer other than 0, e.g. "2" gives true.
        /// </summary>
        public static bool GetExtension(string json, ref uint display_from, ref uint display_until, ref bool is_progress)
        {
            FSLogger.Debug($"current Time:{FSLogger.CurrentUTC()}");

            try
            {
                var data = JObject.Parse(json);

                if (data["extension"] != null)
                {
                    if (data["extension"]["display_from"] != null)
                    {
                        display_from = uint.Parse(data["extension"]["display_from"].ToString());
                        FSLogger.Debug($"extension.display_from :{display_from}");
                    }

                    if (data["extension"]["display_until"] != null)
                    {
                        display_until = uint.Parse(data["extension"]["display_until"].ToString());
                        FSLogger.Debug($"extension.display_until:{display_until}");
                    }

                    if (data["extension"]["is_progress"] != null)
                    {
                        is_progress = int.Parse(data["extension"]["is_progress"].ToString()) == 0 ? false : true;
                        FSLogger.Debug($"extension.is_progress:{is_progress}");
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Re-reads the preview data and refreshes the display window. firstUpdate is true only for
        /// the constructor's call, so the first pass never asks the parent to reload, even when the
        /// window is already over.
        /// </summary>
        private void UpdateTimer(bool firstUpdate = false)
        {
            FSLogger.Debug("UpdateTimer:" + InstanceID);

            string data = PreviewManager.GetInstance().Data(InstanceID);

            if (string.IsNullOrEmpty(data))
            {
                FSLogger.Debug("data is null or empty");
                return;
            }

            // The return value is ignored, so on malformed JSON the previous window and flag stay
            // in effect.
            GetExtension(data, ref DisplayFrom, ref DisplayUntil, ref IsProgress);

            // Progress tiles are timed by the parent layer, so no Timeout is scheduled here.
            if (IsProgress)
            {
                (Parent as CompWebAppLayer)?.ResetProgressTimer();
                return;
            }

            int curr = FSLogger.CurrentUTC();
            FSLogger.Debug($"curr:{curr}, DisplayUntil:{DisplayUntil}");

            // curr is int and DisplayUntil is uint, so C# compares them as long values.
            if (curr <= DisplayUntil)
            {
                // The +1 makes the timer fire just after the window closes. With curr 100 and
                // DisplayUntil 130, remain is 31 seconds, so the next pass sees 131 > 130 and
                // reloads.
                uint remain = DisplayUntil - (uint)curr + 1;

                FSLogger.Debug($"Remain: {remain}, cur:{curr}");

                // Creating the Timeout is handed to FSEventManager.Send. For the first update,
                // this call comes from inside the FSParallelThread task.
                FSEventManager.Send((FSEventManager.Object o) =>
                {
                    timerTimeout = new Timeout(this, remain);
                    FSLogger.Debug($"EventManager Remain: {remain}, cur:{curr}, from:{DisplayFrom},  Until:{DisplayUntil}");
                },
                new FSEventManager.Object());
            }
            else
            {
                // The window is already over. A timer-driven pass asks the parent layer to reload
                // its children; the first pass does nothing and schedules no timer.
                if (!firstUpdate)
                {
                    FSLogger.Debug("ReloadChild");
                    (Parent as CompWebAppLayer)?.ReloadChild();
                }
            }
        }

        public bool HasProgressBar()
        {
            return IsProgress;
        }

        /// <summary>
        /// True only for a progress tile whose window excludes the current time. With From 100 and
        /// Until 200, it is true at 99 or 201 and false from 100 through 200.
        /// </summary>
        public bool IsProgressBarTimeOut()
        {
            if (HasProgressBar())
            {
                int curr = FSLogger.CurrentUTC();
                FSLogger.Debug($" -> {curr}, From:{DisplayFrom}, Until:{DisplayUntil}");

                if (curr < DisplayFrom || curr > DisplayUntil)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The TileElement is built first, so Elements is set even when data is missing. Empty
        /// preview data hides the tile and skips launch data, menu and timer setup.
        /// </summary>
        public CompWebAppTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime($"CompWebAppTile:" + instanceId))
            {
                element = new TileElement(this);
                Elements = new Element[] { element };

                try
                {
                    var data = PreviewManager.GetInstance().Data(instanceId);

                    // With empty data, launchData stays null, so OnSelected will later log an
                    // error and return.
                    if (string.IsNullOrEmpty(data))
                    {
                        Visible = false;
                        return;
                    }

                    // LaunchData returns null on malformed JSON; construction still continues with
                    // the steps below.
                    launchData = LaunchData(data);

                    FSLogger.Debug("  DATA:" + data);

                    // ImageManager setup and the first UpdateTimer run on a queued parallel task,
                    // so they may run after the constructor returns. cim and the display fields
                    // are not yet set when the lines below execute.
                    FSEventManager.Send((FSEventManager.Object o) =>
                    {
                        FSParallelThread.Task((object oo) =>
                        {
                            // parent.Parent.InstanceID is the grandparent's ID, the same value
                            // OnSelected uses as a fallback stored_id.
                            cim = new ImageManager(parent.Parent.InstanceID, instanceId);
                            cim.SetJson(data);
                            UpdateTimer(true);

                            return null;
                        });
                    });

                    // CheckMenu reads UIJson, so it must follow this assignment.
                    element.UIJson = Singleton<WebAppCommon>.GetInstance().ReconstructExtraData(data);
                    element.CheckMenu();
                    CurrentElement = element;

                    FSLogger.Debug("CompWebAppTile " + instanceId + "  org data : " + data);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        ~CompWebAppTile()
        {
            FSLogger.Debug("Destructor");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppTile(parent, instanceId);
        }

        /// <summary>
        /// The checks run in order: popup, missing launch data, uninstall prompt. Only when all of
        /// them pass is the selection reported to KPIManager and the app launched.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // An active Valsalin popup takes precedence over launching.
            if (Core.Util.Valsalin.ShowPopup())
            {
                return;
            }

            if (launchData == null)
            {
                FSLogger.Error("LaunchData is null");
                return;
            }

            // When this message is shown, selection stops here; the handler passed in is
            // OnUnInstallHandler.
            if (Message.ShowNeedToUninstallMessage(launchData?.stored_id, OnUnInstallHandler))
            {
                return;
            }

            KPIManager.SendSelect(this);

            // A missing stored_id falls back to the grandparent's instance ID. The value is
            // written into launchData, so later selections and ContentInfo see it too.
            if (string.IsNullOrEmpty(launchData.stored_id))
            {
                FSLogger.Debug($"launchData.stored_id is empty");
                launchData.stored_id = Parent.Parent.InstanceID;
            }
            WebAppTileLauncher launcher = new WebAppTileLauncher(launchData);

            if (!launcher.Launch())
            {
                FSLogger.Debug("Launch Failed!!!");
            }
        }

        /// <summary>
        /// Returns "title,stored_id". Any exception from the title lookup yields an empty string.
        /// </summary>
        public override string ContentInfo()
        {
            try
            {
                return FSWebApp.Title(launchData?.stored_id) + "," + launchData?.stored_id;
            }
            catch (Exception)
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

        /// <summary>
        /// Null when launchData is null; otherwise tile_id as text.
        /// </summary>
        public override string AcceleratorInfo()
        {
            return launchData?.tile_id.ToString();
        }

        public override string AcceleratorType()
        {
            return "content";
        }

        /// <summary>
        /// Uninstalls the app, removes the grandparent component from its own parent, then removes
        /// the grandparent's node through BPIFactory.
        /// </summary>
        private void OnUnInstallHandler()
        {
            FSLogger.Debug("OnUnInstallHandler");

            FSWebApp.Uninstall(launchData?.stored_id);

            this.Parent.Parent.Parent.RemoveChild(this.Parent.Parent);
            BPIFactory.GetInstance().RemoveItem(this.Parent.Parent.Node);
        }

        /// <summary>
        /// Returns null for null input or a JsonException. Other exception types propagate to the
        /// caller, where the constructor's try block catches them.
        /// </summary>
        private WebAppTileLaunchData LaunchData(string data)
        {
            if (data != null)
            {
                try
                {
                    return JsonConvert.DeserializeObject<WebAppTileLaunchData>(data);
                }
                catch (JsonException e)
                {
                    FSLogger.Error(" Json could not be deserialized: " + data);
                    FSLogger.Exception(e);
                }
            }

            return null;
        }

        /// <summary>
        /// Shapes used by CheckMenu to read the UI JSON: a title plus extra_data.Menu, which is a
        /// '|'-separated command list.
        /// </summary>
        public class MenuUrl
        {
            public string Menu;
        }

        public class MenuData
        {
            public string title;
            public MenuUrl extra_data = new MenuUrl();
        }

        private class TileElement : Element
        {
            /// <summary>
            /// Created with a null second argument; the owning tile fills in UIJson and Menu later.
            /// </summary>
            public TileElement(BPI.Entity parent) : base(parent, null) { }

            public override void Update() { }

            /// <summary>
            /// Builds a context menu only when the grandparent has one fixed instance ID. For
            /// example, "ClearAll|Remove" gives two items. Unknown commands are logged and skipped,
            /// and empty segments such as the one in "Remove||" are dropped. Menu is replaced only
            /// when at least one item was built.
            /// </summary>
            public void CheckMenu()
            {
                Component parent = Parent as Component;

                if ("org.tizen.art-app".Equals(parent?.Parent.Parent.InstanceID))
                {
                    FSLogger.Debug("################# " + UIJson);

                    MenuData data = null;

                    try
                    {
                        data = JsonConvert.DeserializeObject<MenuData>(UIJson);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }

                    // A deserialization failure leaves data null. An explicit null extra_data in
                    // the JSON overrides the field initializer.
                    if (data == null || data.extra_data == null)
                    {
                        return;
                    }

                    FSLogger.Debug(" MENU : " + data?.extra_data?.Menu);

                    if (string.IsNullOrEmpty(data.extra_data.Menu))
                    {
                        return;
                    }

                    // extra_data | MENU : "Menu": "ClearAll|Remove",
                    string[] MenuCommands = { "|" };
                    var Menus = data.extra_data.Menu.Split(MenuCommands, StringSplitOptions.RemoveEmptyEntries);

                    if (0 < Menus.Length)
                    {
                        var newMenu = new List<MenuItem>();

                        foreach (string Menu in Menus)
                        {
                            FSLogger.Debug("COMMAND:" + Menu);
                            switch (Menu)
                            {
                                case "ClearAll":
                                    newMenu.Add(new ClearAllMenuItem(parent));
                                    break;
                                case "Remove":
                                    newMenu.Add(new RemoveMenuItem(parent, data?.title));
                                    break;
                                default:
                                    FSLogger.Exception(new Exception("Unknown Command:" + Menu));
                                    break;
                            }
                        }

                        if (newMenu.Count > 0)
                        {
                            Menu = newMenu;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-shot timer started with remain_sec * 1000 milliseconds. OnTimer reruns the owning
        /// tile's UpdateTimer and returns false.
        /// </summary>
        private class Timeout : ITimer
        {
            CompWebAppTile Parent = null;

            public Timeout(CompWebAppTile parent, uint remain_sec)
            {
                FSLogger.Debug("Timeout");
                this.Parent = parent;
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(remain_sec * 1000);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            ~Timeout()
            {
            }

            /// <summary>
            /// Holds the CSTimer obtained from the platform library; assigned in the constructor.
            /// </summary>
            CSTimer updateTimer = null;

            public bool OnTimer()
            {
                FSLogger.Debug("OnTimer");
                Parent.UpdateTimer();

                return false;
            }
        }
    }
}
