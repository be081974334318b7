/*
 * Keeps an ordered row of launcher tiles, held in the control's listComponent, in step with an
 * AppLayerCache that CompAppLayerCache also reads. Adding or inserting a tile checks the tile cap,
 * creates the child through ComponentManager, runs it, places it in the list, records its id in
 * the cache and attaches its menu. It then either requests a move through BPI or refreshes the
 * tile, and registers a voice command. Removal unregisters the voice command and removes the id
 * from the cache, the tile from its parent and its node from BPI. OnMove reorders the list,
 * notifies the base class and AppListManager, then reports the old position.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.TV.Service.ContentService;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using System;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ComponentAppLayer : Component
    {
        public static readonly string CLASS_ID = "s/app.layer";

        /// <summary>
        /// The same instance is handed to CompAppLayerCache in the constructor, so its GetItems
        /// reads the ids this class adds, inserts, renames and removes.
        /// </summary>
        private AppLayerCache layerApp = new AppLayerCache();

        public ComponentAppLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new CompAppLayerControl(this, new CompAppLayerCache(layerApp));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentAppLayer(parent, instanceId);
        }

        /// <summary>
        /// from and to are indexes into listComponent, and to applies after the removal: moving
        /// index 1 to 3 in [A,B,C,D] gives [A,C,D,B].
        /// </summary>
        public override void OnMove(int from, int to)
        {
            Logger.Debug("OnMove from:" + from + " , to:" + to);
            AppListManager ansManager = new AppListManager(null);

            Component comp = m_control.listComponent[from];
            // This returns the moved tile to Normal, undoing the WaitingForUserResponse state that
            // AddComponent sets when move is true.
            comp.SetStatus(EStatus.Normal);

            int prevPosition = 0;
            string prevID = "";
            // The old position is read before the list is reordered, so the KPI report at the end
            // carries where the tile came from.
            comp.PositionIndex(out prevPosition, out prevID);

            m_control.listComponent.RemoveAt(from);
            m_control.listComponent.Insert(to, comp);

            m_control.listComponent[to].UpdateAll();

            base.OnMove(from, to);
            ansManager.MoveComponent(from, to);

            KPIManager.SendMoveLauncher(comp, prevPosition);
        }

        public override void OnRemove(Entity entity)
        {
        }

        public int LauncherTileCount() {
            return m_control.listComponent.Count;
        }

        /// <summary>
        /// Returns true, after showing a one-button popup, once the tile count has reached
        /// MAX_TILE. Callers take true as a refusal, so a row that is already full never grows.
        /// </summary>
        private bool CheckMax()
        {
            if (m_control.listComponent.Count >= AppListManager.MAX_TILE)
            {
                List<MessageBox.Button> listButton = new List<MessageBox.Button>
                {
                    new MessageBox.Button(ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.BtnOk), OnOkButtonSelected)
                };
                MessageBox mb = new MessageBox(ResourceBaseComponent.MessageBoxTitle(ResourceBaseComponent.EMessageType.TooManyItems),
                    ResourceBaseComponent.MessageBoxContent(ResourceBaseComponent.EMessageType.TooManyItems),
                    listButton,0,  MessageBox.DimType.Gray);

                mb.Show();

                return true;
            }

            return false;
        }

        private void OnOkButtonSelected()
        {
            KPIManager.SendMaxPopup();
        }

        /// <summary>
        /// Returns false when the cap is reached, when ComponentManager yields no component, or
        /// when any step throws. Exceptions are logged rather than propagated.
        /// </summary>
        public bool AddComponent(string id, bool move, object userdata)
        {
            if (CheckMax())
            {
                return false;
            }

            try
            {
                Logger.Debug("AddComponent ID:" + id);
                Component comp = Singleton<ComponentManager>.GetInstance().Instance(id, this);
                if (comp == null)
                {
                    Logger.Error(string.Format("ComponentMangaer doesn't component such as {0}", id));
                    return false;
                }

                if (move)
                {
                    comp.SetStatus(Component.EStatus.WaitingForUserResponse);
                }
            
                if (userdata != null)
                {
                    comp.SetUserData(userdata);
                }

                // Unlike InsertComponent, this runs the tile with 0 rather than an anchor
                // component, and the next line appends it at the end of the list.
                comp.Run(0);

                m_control.listComponent.Add(comp);
            
                layerApp.AddComponent(id);

                CompAppLayerControl.AttachMenu(comp);

                if (move)
                {
                    // mirroring is true only when userdata is a string equal to HOTPLUG_POSTFIX.
                    // Userdata of any other type becomes null through "as", giving false.
                    bool mirroring = Manager.Source.Globals.HOTPLUG_POSTFIX == (userdata as string);
                    BPI.GetInstance().RequestMove(comp.Node, mirroring);
                }
                else
                {
                    // Without a pending move, the tile's elements and item are refreshed at once.
                    comp.UpdateElements();
                    comp.UpdateItem();
                }
                
                Singleton<VoiceManager>.GetInstance()
                   .RegisterVoiceCommand(comp.VoiceName(), VCAction.CompSelect, comp, true);
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Places the new tile directly after the tile whose ID equals previous and returns it. It
        /// returns null when the cap is reached, when ComponentManager yields no component, or when
        /// any step throws.
        /// </summary>
        public Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            Component comp = null;

            if (CheckMax())
            {
                return null;
            }

            try
            {
                Logger.Debug("InsertComponent PreviousID:" + previous + ", ID:" + id);
                // An unknown previous gives -1, so unless the anchor advances below, the tile goes
                // to index 0.
                int index = m_control.listComponent.FindIndex(_comp => _comp.ID == previous);
                Logger.Debug(string.Format("index:{0}", index));

                PreviewManager previewManager = new PreviewManager();
                // Each tile directly after the anchor whose preview contentId is "QUAVILOR_SERVICE1"
                // pushes the insertion point one slot right and becomes the new anchor. With anchor at index 2 and one
                // such tile, the new tile goes to index 4.
                foreach (Component component in m_control.listComponent)
                {
                    string contentId = "";
                    previewManager.Get(component.InstanceID,"contentId", ref contentId);
                    Logger.Debug(string.Format("  {0}/contentId:{1}", component.InstanceID, contentId));
                    if (contentId == "QUAVILOR_SERVICE1" && m_control.listComponent.IndexOf(component) == index + 1)
                    {
                        index++;
                        previous = component.ID;
                    }
                }
                Logger.Debug(string.Format("index:{0}, {1}", index, previous));

                // This uses the possibly advanced previous, so Run, the list position and the
                // cache insertion all follow the same anchor.
                Component prevComponent = Child(previous);
                comp = Singleton<ComponentManager>.GetInstance().Instance(id, this);
            
                if (comp == null)
                {
                    // Thrown into this method's own catch, where it is logged and turned into a
                    // null return.
                    throw new System.Exception (string.Format("{0} component is not exist in ComponentManager", id));
                }

                if (userdata != null)
                {
                    comp.SetUserData(userdata);
                }

                comp.Run(prevComponent);
                m_control.listComponent.Insert(index + 1, comp);

                layerApp.InsertComponent(previous, id);

                CompAppLayerControl.AttachMenu(comp);

                if (move)
                {
                    // Unlike AddComponent, the move request here always passes false for
                    // mirroring.
                    BPI.GetInstance().RequestMove(comp.Node, false);
                }
                else
                {
                    comp.UpdateElements();
                    comp.UpdateItem();
                }

                Singleton<VoiceManager>.GetInstance()
                    .RegisterVoiceCommand(comp.VoiceName(), VCAction.CompSelect, comp, true);
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }

            return comp;
        }

        /// <summary>
        /// An unknown id leaves comp null. The voice call then receives null, RemoveChild is
        /// skipped, and the id is still removed from the cache. CheckTime spans the whole removal.
        /// </summary>
        public void RemoveComponent(string id)
        {
            using (new CheckTime(string.Format("RemoveComponent id: {0}", id)))
            {
                Component comp = Child(id);
                Singleton<VoiceManager>.GetInstance()
                    .UnregisterVoiceCommand(comp?.VoiceName(), VCAction.CompSelect, comp, true);

                layerApp.RemoveComponent(id);
                comp?.Parent.RemoveChild(comp);
                BPI.GetInstance().RemoveItem(comp?.Node);
                
            }
        }

        public void RenameComponent(string oldname, string newname)
        {
            try
            {
                Logger.Debug(string.Format("RenameComponent From:{0}, To:{1}", oldname, newname));
                // oldname is compared with the full ID. The next steps split newname and set only
                // its id part on the tile, while the cache receives the full newname.
                Component comp = m_control.listComponent.Find(it => it.ID == oldname);
                if (comp != null)
                {
                    string classid, id;
                    Component.SeperateComponentID(newname, out classid, out id);
                    comp.SetID(id);
                    layerApp.RenameComponent(oldname, newname);

                    comp.UpdateElements();
                    comp.UpdateItem();
                }
                else
                {
                    // When no tile matches, every current ID is logged to help trace the mismatch.
                    foreach (Component _comp in m_control.listComponent)
                    {
                        Logger.Debug("ID:" + _comp.ID);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Only the cache is reordered here, whereas OnMove reorders listComponent itself.
        /// </summary>
        public void MoveComponent(int from, int to)
        {
            layerApp.MoveComponent(from, to);
        }

        public List<string> Components()
        {
            return layerApp.Components();
        }

        public void ReloadSmartHub(bool force = false)
        {
            layerApp.ReloadSmartHub(force);
        }

        /// <summary>
        /// Appends one entry per tile that implements IEdenMobile and returns data, continuing
        /// positions from the list's current count. If list already holds 3 entries and the tiles
        /// are A (data), B (not IEdenMobile) and C (data), then A gets 3 and C gets 4. Skipped
        /// tiles consume no position.
        /// </summary>
        public void GetEdenMobileAllData(ref List<EdenMobileLaunchers> list) {
            int pos = list.Count;
            foreach (Component comp in m_control.listComponent) {
                Logger.Debug (string.Format ("comp.ID:{0}", comp.ID));

                IEdenMobile edenMobile = comp as IEdenMobile;
                if (edenMobile != null)
                {
                    Logger.Debug ("data is not null!");
                    EdenMobileLaunchers edenMobileData = edenMobile.EdenMobileAllData ();
                    if (edenMobileData != null) {
                        edenMobileData.position = pos++;
                        list.Add (edenMobileData);
                    } else {
                        Logger.Debug ("edenMobileData data is null!");
                    }
                }
                else
                {
                    Logger.Debug ("data is null!");
                }
            }
        }
    }
}
